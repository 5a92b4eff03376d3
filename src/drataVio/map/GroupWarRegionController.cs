/*
 * Draws the group war region either as one colored mesh or as its separate sectors, coloring those
 * from Models.group.groupWar. ShowSectors colors the sectors and hides the region mesh,
 * HideSectors undoes that, and GetSectorIndex maps a touched transform back to a sector index.
 */
using drataVio.core;
using drataVio.models.profiles;
using drataVio.models;
using System;
using UnityEngine;

namespace drataVio.map {
    public class GroupWarRegionController : ARegionController {
        public Sector[] sectors;

        private void Awake() {
            region.SetColor(MapColors.groupWarRegion);
        }

        public void ShowSectors() {
            UpdateSectors();
            region.SetActive(false);
        }

        public void UpdateSectors() {
            // With no group or no war, the sectors keep whatever state they already had.
            if (!Models.user.hasGroup || Models.group.groupWar == null)
                return;

            // Scene sectors and war sectors are paired by index, so the war needs at least as many
            // sectors as this array.
            for (int sectorIndex = 0; sectorIndex < sectors.Length; sectorIndex++) {
                var sector = sectors[sectorIndex];
                var gameSector = Models.group.groupWar.sectors[sectorIndex];
                sector.SetActive(true);

                // The cast gives null for a missing owner or one that is not an IUserProfile, and
                // either case is drawn as free.
                var profile = gameSector.owner as IUserProfile;
                // A set battle end time outranks ownership, so a battled sector gets the battle
                // color whoever owns it.
                if (gameSector.dtBattleEnd != null) {
                    sector.SetColor(MapColors.battledSector);
                } else if (profile == null) {
                    sector.SetColor(MapColors.freeSector);
                } else if (profile.IsMyUser()) {
                    sector.SetColor(MapColors.conqueredByMe);
                } else if (profile.group.groupID == Models.group.groupID) {
                    sector.SetColor(MapColors.conqueredByGroup);
                } else {
                    sector.SetColor(MapColors.conqueredByOpponent);
                }
            }
        }

        public int GetSectorIndex(Transform tx) {
            // Returns -1 when the transform is none of these sectors.
            return Array.FindIndex(sectors, sector => sector.transform == tx);
        }

        public void HideSectors() {
            region.SetActive(true);
            foreach (var sector in sectors) {
                sector.SetActive(false);
            }
        }
    }
}
