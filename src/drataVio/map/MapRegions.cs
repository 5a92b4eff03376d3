/*
 * Finds the region whose ID equals the user's iteration and colors all regions by it: that one as
 * current, lower IDs as conquered, higher ones as default. Refresh recomputes this only when the
 * iteration differs from the current region's ID, and reports whether it did. ShowCurrentSectors
 * and HideCurrentSectors then open or close that region's sectors together with the sector details
 * panel.
 */
using drataVio.core;
using drataVio.models;
using prefabs;
using UnityEngine;

namespace drataVio.map {
    public class MapRegions : MonoBehaviour {
        public RegionController[] regions;
        public SectorDetails sectorDetails;

        public RegionController CurrentRegion { get; private set; }

        public bool Refresh() {
            // -1 stands for no current region; when the iteration is past every region ID, the
            // comparison never matches and Refresh recolors on each call.
            var currentIteration = CurrentRegion ? CurrentRegion.regionID : -1;
            var newIteration = Models.user.iteration;
            if (currentIteration == newIteration)
                return false;

            Debug.Log("UpdateRegions() - " + currentIteration + " -> " + newIteration);

            // Close the old region's sectors before the reference to it is dropped.
            if (CurrentRegion)
                CurrentRegion.HideSectors();

            // Stays null if no region ID equals the iteration.
            CurrentRegion = null;
            foreach (var region in regions) {
                if (region.regionID == newIteration) {
                    region.SetColor(MapColors.currentRegion);
                    CurrentRegion = region;
                } else if (region.regionID < newIteration) {
                    region.SetColor(MapColors.conqueredRegion);
                } else {
                    region.SetColor(MapColors.defaultRegion);
                }
            }

            return true;
        }

        public bool ShowCurrentSectors() {
            // Returns false with no current region, which keeps the caller's shown flag false.
            if (!CurrentRegion)
                return false;

            CurrentRegion.ShowSectors();

            // The loot table is indexed by the region's ID, the iteration it was current for, so a
            // region not yet refreshed shows its own loot.
            var reward = Models.con.townMapLoot[CurrentRegion.regionID];
            sectorDetails.SetRegion(CurrentRegion.regionID, reward);
            sectorDetails.SetActive(true);
            return true;
        }

        public bool HideCurrentSectors() {
            if (!CurrentRegion) {
                // Logs and reports false when there is no current region to hide.
                Debug.LogError("Hide() _iterationRegion not set - iteration = " + Models.user.iteration);
                return false;
            }

            CurrentRegion.HideSectors();
            sectorDetails.SetActive(false);
            return true;
        }
    }
}
