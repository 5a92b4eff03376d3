/*
 * Places each of Models.map's transports on its outpost's path. Init builds lookups from object
 * names, with icons keyed by name to match a ware type and paths and path displays keyed by names
 * parsed as outpost IDs; it must run before PlaceTransports. For each transport, PlaceTransports
 * shows the path while moving or blocked, sets the icon state, and positions the icon by the share
 * of its trip.
 */
using drataVio.core;
using drataVio.models;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace drataVio.map {
    public class MapTransports : MonoBehaviour {
        public TransportIcon[] transportIcons;
        public vTween[] transportPaths;
        public GameObject[] transportPathDisplay;

        private Dictionary<string, TransportIcon> _transportIcons;
        private Dictionary<int, vTween> _transportPaths;
        private Dictionary<int, GameObject> _transportPathDisplays;

        public void Init() {
            _transportIcons = transportIcons.ToDictionary(v => v.name);
            // int.Parse throws on a name that is not a number, and ToDictionary throws on
            // duplicate keys.
            _transportPaths = transportPaths.ToDictionary(v => int.Parse(v.name));
            _transportPathDisplays = transportPathDisplay.ToDictionary(v => int.Parse(v.name));
        }

        public void PlaceTransports() {
            foreach (var t in Models.map.transports.Values) {
                // Each transport's outpostID and wareType must have a matching entry, or the
                // lookup throws.
                var path = _transportPaths[t.outpostID];
                _transportPathDisplays[t.outpostID].SetActive(t.IsMoving() || t.IsBlocked());

                var transportIcon = _transportIcons[t.wareType];
                if (t.IsBlocked())
                    transportIcon.SetBlocked();
                else if (t.IsReturn())
                    transportIcon.SetReturning();
                else
                    transportIcon.SetTransporting();

                // With no end time, the icon shows only while unloading, parked at the path's end
                // (1).
                if (!t.dtEnd.HasValue) {
                    // unloading
                    transportIcon.SetActive(t.IsUnloading());
                    if (t.IsUnloading())
                        path.PutOnPath(transportIcon.gameObject, 1);
                    continue;
                }

                float f;
                // A blocked transport freezes at the elapsed share when blocking began; otherwise
                // f is the remaining share, so a start of 0 s, an end of 100 s and now at 30 s
                // give 70/100 = 0.7.
                if (t.dtBlocked.HasValue) {
                    f = (float) ((t.dtBlocked.Value - t.dtStart.Value).TotalSeconds / (t.dtEnd.Value - t.dtStart.Value).TotalSeconds);
                } else {
                    f = (float) ((t.dtEnd.Value - App.ServerNow).TotalSeconds / (t.dtEnd.Value - t.dtStart.Value).TotalSeconds);
                }
                // An icon at exactly 0 or 1 counts as off the path and is hidden.
                transportIcon.SetActive(f > 0 && f < 1f);

                if (f <= 0 || f >= 1)
                    continue;

                // Flip so that outbound icons sit at the elapsed share and returning ones at the
                // remaining share; an outbound 0.7 remaining becomes 0.3 along the path.
                if ((!t.IsReturn() && !t.dtBlocked.HasValue) || (t.IsReturn() && t.dtBlocked.HasValue))
                        f = 1 - f;

                path.PutOnPath(transportIcon.gameObject, f);
            }
        }
    }
}
