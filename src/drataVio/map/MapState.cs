/*
 * Map view states, each pairing the map controller with a camera state handed to AViewState.
 * Entering any state shows the main and map HUD and points the toggle button at the town.
 * Iteration and GroupWar also show their region details on enter and hide them on leave, while the
 * base leave does nothing.
 */
using prefabs.ui.hud;
using scene;
using scene.ui;

namespace drataVio.map {
    /// <summary>
    /// States of the map view: the whole map, one region's sectors (the current iteration's), or
    /// the group war's sectors. Leaving a zoomed state hides its sectors again.
    /// </summary>
    public abstract class MapState : AViewState {
        protected readonly MapController map;

        protected MapState(CameraState cameraState) : base(Controllers.map, cameraState) {
            map = Controllers.map;
        }

        protected override void DoEnter(IViewState origin) {
            UiController.headUpDisplay.Show(HUDView.MAIN | HUDView.MAP);
            UiController.headUpDisplay.SetToggleMapButton(ToggleMapButtonTarget.TOWN);
        }

        protected override void DoLeave(IViewState target) { }

        public sealed class Default : MapState {
            public Default() : base(MapCameraStates.DEFAULT) { }
        }

        public sealed class Iteration : MapState {
            /// <summary>
            /// The camera state comes from the region itself, so each region zooms to its own view.
            /// </summary>
            public Iteration(RegionController region) : base(region.GetZoomState()) { }

            protected override void DoEnter(IViewState origin) {
                base.DoEnter(origin);
                map.ShowIterationRegionDetails();
            }

            /// <summary>
            /// Base is not called here because its DoLeave is empty; the HUD set on enter is left
            /// as it is.
            /// </summary>
            protected override void DoLeave(IViewState target) {
                map.HideIterationRegionDetails();
            }
        }

        public sealed class GroupWar : MapState {
            public GroupWar() : base(MapCameraStates.GROUP_WAR) { }

            protected override void DoEnter(IViewState origin) {
                base.DoEnter(origin);
                map.ShowGroupWarRegionDetails();
            }

            protected override void DoLeave(IViewState target) {
                map.HideGroupWarRegionDetails();
            }
        }
    }
}
