using drataVio.map;
using drataVio.scene.ui;
using drataVio.town;
using prefabs.ui.hud;
using scene;
using scene.transitions;
using scene.ui;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J2: the first commit's transitions over the view stack with the town and map cameras (fades
    /// through one screen fader, pans over game time), and the HUD's part rules.
    /// </summary>
    public class ViewTests
    {
        private class TownView : AView
        {
            public TownCameraController cam;
            protected override void DoInit() { }
            public override ACameraController GetCamera() { return cam; }
        }

        private class MapView : AView
        {
            public MapCameraController cam;
            protected override void DoInit() { }
            public override ACameraController GetCamera() { return cam; }
        }

        /// <summary>
        /// Does to the town camera what the town's defence state does.
        /// </summary>
        private class State : AViewState
        {
            private static readonly string[] VISIT = { "ignoreDuringVisit", "ignoreDuringVisitAndIntro" };

            public State(AView view, CameraState cameraState) : base(view, cameraState) { }

            protected override void DoEnter(IViewState origin)
            {
                if (cameraState != TownCameraController.STATE_BATTLE_DEFENSE) return;
                var cam = (TownCameraController) view.GetCamera();
                cam.Invoke("EnableHandheldCam", 1f / (float) cameraState.animationSpeed);
                cam.IgnoreLayers(VISIT);
            }

            protected override void DoLeave(IViewState target)
            {
                if (cameraState != TownCameraController.STATE_BATTLE_DEFENSE) return;
                var cam = (TownCameraController) view.GetCamera();
                cam.UnignoreLayers(VISIT);
                cam.camera.GetComponent<HandHeldCam>().enabled = false;
            }
        }

        [Fact]
        public void TransitionsFadeAndPanTheTownAndMapCameras()
        {
            StartTests.Boot();
            var town = SceneLoader.Create<TownView>("town");
            var map = SceneLoader.Create<MapView>("map");
            var fader = SceneLoader.Create<ScreenFader>("fader");
            fader.gameObject.SetActive(false);
            town.cam.fader = map.cam.fader = fader;
            town.cam.camera.gameObject.AddComponent<HandHeldCam>().enabled = false;
            map.SetActive(false);
            GameController.instance.StartWith(new State(town, TownCameraController.STATE_DEFAULT));
            Assert.Equal(TownCameraController.STATE_DEFAULT.position, town.cam.transform.position);

            // Fade out the town, enter the map, fade in while panning to the whole map (1 s).
            Transitions.FadeAndPanTo(new State(map, MapCameraStates.DEFAULT));
            Assert.True(fader.gameObject.activeSelf);
            EngineHost.Wait(0.6f);
            Assert.False(town.IsActive());
            Assert.True(map.IsActive());
            Assert.True(fader.gameObject.activeSelf);
            Assert.NotEqual(MapCameraStates.DEFAULT.position, map.cam.transform.position);
            EngineHost.Wait(1.1f);
            Assert.Equal(MapCameraStates.DEFAULT.position, map.cam.transform.position);
            Assert.Equal(MapCameraStates.DEFAULT.zoom, map.cam.camera.fieldOfView);
            Assert.False(fader.gameObject.activeSelf);

            // Pan to a region and back to the town with a fade.
            Transitions.PanReplace(new State(map, MapCameraStates.REGION_ZOOM[3]));
            EngineHost.Wait(0.6f);
            Assert.Equal(MapCameraStates.REGION_ZOOM[3].position, map.cam.transform.position);
            Transitions.Back(Transitions.FADE);
            EngineHost.Wait(1.2f);
            Assert.True(town.IsActive());
            Assert.False(map.IsActive());
            Assert.False(fader.gameObject.activeSelf);

            // The defence pan takes 2 s; the hand-held sway starts when it is over, the visit layers are hidden.
            var defense = TownCameraController.STATE_BATTLE_DEFENSE;
            Transitions.PanTo(new State(town, defense));
            var handHeld = town.cam.camera.GetComponent<HandHeldCam>();
            var visitLayer = 1 << LayerMask.NameToLayer("ignoreDuringVisit");
            Assert.Equal(0, town.cam.camera.cullingMask & visitLayer);
            EngineHost.Wait(1f);
            var z = town.cam.transform.position.z;
            Assert.InRange(z, TownCameraController.STATE_DEFAULT.position.z + 1, defense.position.z - 1);
            Assert.False(handHeld.enabled);
            EngineHost.Wait(1.1f);
            Assert.Equal(defense.position, town.cam.transform.position);
            Assert.True(handHeld.enabled);

            Transitions.BackInstant();
            Assert.Equal(TownCameraController.STATE_DEFAULT.position, town.cam.transform.position);
            Assert.Equal(visitLayer, town.cam.camera.cullingMask & visitLayer);
            Assert.False(handHeld.enabled);
        }

        [Fact]
        public void MainHudShowsTheWidgetsOfItsParts()
        {
            StartTests.Boot();
            var hud = SceneLoader.Create<MainHUD>("hud");
            bool[] Shown() => new[] {
                hud.resources.gameObject.activeSelf, hud.wares.gameObject.activeSelf, hud.sidebar.gameObject.activeSelf,
                hud.steady.gameObject.activeSelf, hud.gwCountdown.gameObject.activeSelf, hud.gwStandings.gameObject.activeSelf
            };

            hud.Show(MainHUD.STANDARD_VIEW);
            Assert.Equal(new[] { true, true, true, true, false, false }, Shown());

            // RESOURCES carries the SIDEBAR bit, so the sidebar alone brings the resources with it.
            hud.Show(HUDPart.SIDEBAR);
            Assert.Equal(new[] { true, false, true, false, false, false }, Shown());

            hud.Show(HUDPart.GW_COUNTDOWN | HUDPart.GW_STANDINGS | HUDPart.LEVEL);
            Assert.Equal(new[] { false, false, false, false, true, true }, Shown());
            Assert.Equal(HUDPart.GW_COUNTDOWN | HUDPart.GW_STANDINGS | HUDPart.LEVEL, hud.current);

            // The map toggle shows where it leads; a window opening puts that image back.
            hud.steady.SetToggleMapButtonImage(ToggleMapButtonTarget.TOWN);
            hud.steady.toggleMapButton.sprite = null;
            hud.steady.SetOldSprite();
            Assert.Same(hud.steady.townSprite, hud.steady.toggleMapButton.sprite);
        }
    }
}
