using scene;
using UnityEngine;

namespace drataVio.map {
    /// <summary>
    /// Where the map camera stands: the whole map, or zoomed onto one region (indexed by region ID,
    /// which is the iteration it belongs to).
    /// </summary>
    public static class MapCameraStates {
        private const int REGIONS = 21;

        public static readonly CameraState DEFAULT = new CameraState {
            position = new Vector3(0, 100, 0), rotation = new Vector3(90, 0, 0), zoom = 60
        };

        public static readonly CameraState[] REGION_ZOOM = RegionZooms();

        /// <summary>
        /// The group war region lies beyond the last row of regions.
        /// </summary>
        public static readonly CameraState GROUP_WAR = new CameraState {
            position = new Vector3(0, 60, 120), rotation = new Vector3(90, 0, 0), zoom = 30, animationSpeed = 2
        };

        /// <summary>
        /// Regions lie in rows of five across the map.
        /// </summary>
        private static CameraState[] RegionZooms() {
            var zooms = new CameraState[REGIONS];
            for (int i = 0; i < REGIONS; i++) {
                zooms[i] = new CameraState {
                    position = new Vector3(i % 5 * 40 - 80, 60, i / 5 * 40 - 80), rotation = new Vector3(90, 0, 0), zoom = 30, animationSpeed = 2
                };
            }
            return zooms;
        }
    }
}
