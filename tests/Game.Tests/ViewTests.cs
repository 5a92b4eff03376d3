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
        private static void Tap(string path) => Assert.DoesNotContain("error", player.Program.Run("tap " + path));

        [Fact]
        public void TheMapButtonFadesBetweenTownAndMapAndTheDefenceButtonPansTheTownCamera()
        {
            StartTests.Boot();
            // The name page covers the town until a name is set and the terms accepted.
            player.Program.Run("type _input Bjorn");
            Tap("_usernameSubmit");
            Tap("acceptButton");
            EngineHost.Frames(30);
            var town = Controllers.town;
            var map = Controllers.map;
            var fader = town.cameraController.fader;
            Assert.IsType<TownController.DefaultState>(GameController.instance.current);
            Assert.Equal(TownCameraController.STATE_DEFAULT.position, town.cameraController.transform.position);

            // Fade out the town, enter the map, fade in on the whole map.
            Tap("toggleMapButton");
            Assert.True(fader.gameObject.activeSelf);
            Assert.True(town.IsActive());
            EngineHost.Wait(0.6f);
            Assert.False(town.IsActive());
            Assert.True(map.IsActive());
            EngineHost.Wait(1.1f);
            Assert.IsType<MapState.Default>(GameController.instance.current);
            Assert.Equal(MapCameraStates.DEFAULT.position, map.camera.transform.position);
            Assert.Equal(MapCameraStates.DEFAULT.zoom, map.camera.camera.fieldOfView);
            Assert.False(fader.gameObject.activeSelf);

            // And back to the town with a fade.
            Tap("toggleMapButton");
            EngineHost.Wait(1.2f);
            Assert.IsType<TownController.DefaultState>(GameController.instance.current);
            Assert.True(town.IsActive());
            Assert.False(map.IsActive());
            Assert.False(fader.gameObject.activeSelf);

            // The defence pan takes 2 s; the hand-held sway starts when it is over, the visit layers are hidden.
            var defense = TownCameraController.STATE_BATTLE_DEFENSE;
            Tap("defenseButton");
            var handHeld = town.cameraController.camera.GetComponent<HandHeldCam>();
            var visitLayer = 1 << LayerMask.NameToLayer("ignoreDuringVisit");
            Assert.Equal(0, town.cameraController.camera.cullingMask & visitLayer);
            EngineHost.Wait(1f);
            var z = town.cameraController.transform.position.z;
            Assert.InRange(z, TownCameraController.STATE_DEFAULT.position.z + 1, defense.position.z - 1);
            Assert.False(handHeld.enabled);
            EngineHost.Wait(1.1f);
            Assert.Equal(defense.position, town.cameraController.transform.position);
            Assert.True(handHeld.enabled);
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
