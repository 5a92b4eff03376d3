/*
 * Iteration region that can swap its whole mesh for its separate sectors. ShowSectors colors each
 * scene sector from Models.map.sectors by position and hides the region mesh; HideSectors reverses
 * that, and GetSectorIndex maps a touched transform to that position.
 */
using System;
using models;
using scene;
using drataVio.core;
using drataVio.models;
using UnityEngine;

namespace drataVio.map {
    public class RegionController : ARegionController {
        public Sector[] sectors;

        public CameraState GetZoomState() {
            // The camera zoom preset is looked up by the region ID.
            return MapCameraStates.REGION_ZOOM[regionID];
        }

        public void SetColor(Color color) {
            region.SetColor(color);
        }

        public void ShowSectors() {
            UpdateSectors();
            region.SetActive(false);
        }

        public void UpdateSectors() {
            for (int sectorIndex = 0; sectorIndex < sectors.Length; sectorIndex++) {
                var sector = sectors[sectorIndex];
                // Scene sectors pair with Models.map.sectors by position, so the model needs at
                // least this many sectors.
                var gameSector = Models.map.sectors[sectorIndex];
                sector.SetActive(true);
                // A running battle outranks liberation, so a liberated sector under attack still
                // shows the battle color.
                if (gameSector.IsBattleActive()) {
                    sector.SetColor(MapColors.battledSector);
                } else if (gameSector.isLiberated) {
                    sector.SetColor(MapColors.conqueredSector);
                } else {
                    sector.SetColor(MapColors.freeSector);
                }
            }
        }

        public int GetSectorIndex(Transform tx) {
            // Returns -1 when the transform is none of this region's sectors.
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
