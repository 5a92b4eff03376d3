/*
 * Passes outpost updates on to each outpost region: AdjustIcons looks up each outpost's sector by
 * region ID, and SetIconsActive shows or hides all of their icon groups.
 */
using models;
using drataVio.models;
using UnityEngine;

namespace drataVio.map {
    public class MapOutposts : MonoBehaviour {
        public OutpostRegionController[] outposts;

        public void AdjustIcons() {
            foreach (var outpost in outposts) {
                // Null when the region has no outpost sector; the outpost then shows its ware
                // icon.
                var outpostSector = Models.map.OutpostSectorOrDefault(outpost.regionID);
                outpost.AdjustIcons(outpostSector);
            }
        }

        public void SetIconsActive(bool active) {
            foreach (var outpost in outposts) {
                outpost.SetIconsActive(active);
            }
        }
    }
}
