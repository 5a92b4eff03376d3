using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.map;
using drataVio.models;
using prefabs;
using scene;
using server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J23–J27: the world map against the game server stand-in, logged in as the world's Alice
    /// (iteration 2, an amber outpost being robbed, a clan).
    /// </summary>
    public class MapTests : IDisposable
    {
        private readonly GameServer _server = new GameServer(Path.Combine(AppContext.BaseDirectory, "world.json"), 0);

        public MapTests()
        {
            _server.Start();
            App.serverUrl = _server.Url.TrimEnd('/');
            // The client's models outlive a test: this world's schedule replaces the last one's.
            if (Models.all != null) Models.all.version = 0;
        }

        public void Dispose() { _server.Dispose(); }

        /// <summary>This device becomes the world's player's (Alice's by default).</summary>
        private static void LogIn(string token = "test-token-alice")
        {
            new Login(DeviceIdentifier.Get().id, token).Run(r => {
                SocketConnection.tokenStorage = new DeviceTokenStorage();
                SocketConnection.tokenStorage.MaybeUpdate(DeviceIdentifier.Get(), r.token);
            });
            EngineHost.Frame();
        }

        /// <summary>Map parts on their own, on a fresh engine.</summary>
        private static void Alone()
        {
            EngineHost.Reset(StartTests.NewDataFolder());
            EngineHost.gameAssembly = typeof(App).Assembly;
            SocketConnection.tokenStorage = null;
            LogIn();
        }

        /// <summary>The boot scene; the start's new player gives way to Alice, and the HUD's button
        /// shows the map.</summary>
        private static MapController ShowMapAsAlice()
        {
            player.Boot.Scene(StartTests.NewDataFolder());
            EngineHost.Frames(3);
            LogIn();
            Fullscreen.Hide();
            Run("tap toggleMapButton");
            EngineHost.Wait(2);
            return Controllers.map;
        }

        private static void Run(string command)
        {
            Assert.DoesNotContain("error", player.Program.Run(command));
            EngineHost.Wait(1);
        }

        private static GameObject Find(string path) => player.Program.Find(path);

        private static string Screen() => player.Program.Run("screen");

        private static Color ColorOf(Renderer renderer)
        {
            var block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block);
            return block.GetColor("_Color");
        }

        private static T Child<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        [Fact]
        public void J24_TransportIconsFollowTheirPathsAsTheTransportTravels()
        {
            Alone();
            var transports = SceneLoader.Create<MapTransports>("transports");
            var path = Child<vTween>(transports, "1");
            path.points = new[] { Child<Transform>(path, "a"), Child<Transform>(path, "b"), Child<Transform>(path, "c") };
            path.points[1].position = new Vector3(30, 0, 0);
            path.points[2].position = new Vector3(30, 0, 30);
            var display = new GameObject("1");
            var icon = Child<TransportIcon>(transports, "amber");
            icon.icon = icon.gameObject.AddComponent<SpriteRenderer>();
            icon.transporting = new Sprite { name = "transporting" };
            transports.transportPaths = new[] { path };
            transports.transportPathDisplay = new[] { display };
            transports.transportIcons = new[] { icon };
            transports.Init();

            transports.PlaceTransports();
            Assert.False(display.activeSelf);
            Assert.False(icon.gameObject.activeSelf);

            new StartTransport(new ActionButton(null), "amber").Run();
            EngineHost.Frame();
            EngineHost.Wait(30);
            transports.PlaceTransports();
            Assert.True(display.activeSelf);
            Assert.True(icon.gameObject.activeSelf);
            Assert.Equal("transporting", icon.icon.sprite.name);
            Assert.InRange(icon.transform.position.x, 29f, 30f);
            Assert.InRange(icon.transform.position.z, 0f, 1f);
        }

        [Fact]
        public void J23_TheMapShowsTheCurrentRegionAndATappedSectorOpensItsPage()
        {
            var map = ShowMapAsAlice();
            Assert.True(map.IsActive());
            Assert.False(Controllers.town.IsActive());
            Assert.Equal(MapColors.currentRegion, ColorOf(Find("area2").GetComponent<Region>().mesh));
            Assert.Equal(MapColors.conqueredRegion, ColorOf(Find("area0").GetComponent<Region>().mesh));

            Run("tap area2");
            Assert.IsType<MapState.Iteration>(GameController.instance.current);
            Assert.True(Find("sector2.1").activeSelf);
            Assert.Contains("sectorDetails/title: \"Green Fields\"", Screen());
            Run("tap sector2.0");
            Assert.False(Window.IsVisible());
            Run("tap sector2.1");
            Assert.Contains("SectorDetailsPage/sectorName: \"Old Mill\"", Screen());
            Assert.Contains("SectorDetailsPage/units: \"8 Guard\n2 Gunner\"", Screen());
            Run("tap attackButton");
            Assert.False(Window.IsVisible());
            Assert.IsType<drataVio.town.GenericTownController.BattleStartState>(GameController.instance.current);
            GameController.instance.ViewBackInstant();
            // A harald sector's name plate shows the harald shield.
            Run("tap sector2.2");
            Run("tap attackButton");
            Assert.True(Find("UiController/_battleStart/_opponentNamePlate/logo/npcLogoPrefab/haraldShield").activeSelf);
            Assert.False(Find("UiController/_battleStart/_opponentNamePlate/logo/npcLogoPrefab/regionShield").activeSelf);
            GameController.instance.ViewBackInstant();

            // A tap beside the sectors goes back to the whole map.
            Run("tap area5");
            Assert.IsType<MapState.Default>(GameController.instance.current);
            Assert.False(Find("sector2.1").activeSelf);
            Run("tap toggleMapButton");
            Assert.True(Controllers.town.IsActive());
            Assert.False(map.IsActive());
        }

        /// <summary>
        /// Cara's quest banner takes her from the town, the map never shown, onto her region's
        /// sectors. A won battle is entered from its sector while it runs and frees the sector
        /// when it ends; the last one clears the region: SectorLiberation after the replay, the
        /// next region current, and the conquered region's outpost assigned. Its robbers come on
        /// the game's clock and rob it unless beaten; its building is upgraded.
        /// </summary>
        [Fact]
        public void J23_J25_ABattleFreesItsSectorWhenItEndsAndTheClearedRegionGivesItsOutpost()
        {
            player.Boot.Scene(StartTests.NewDataFolder());
            EngineHost.Frames(3);
            LogIn("test-token-cara");
            Fullscreen.Hide();
            Run("tap Controllers/_questTutorial/_button");
            EngineHost.Wait(2);
            Assert.IsType<MapState.Iteration>(GameController.instance.current);
            Assert.True(Find("sector1.2").activeSelf);

            Run("tap sector1.2");
            Run("tap attackButton");
            Run("tap UiController/_battleStart/_attackers/trooper/button");
            Run("select UiController/_battleStart/_unitAmountSelector/slider 10");
            Run("tap UiController/_battleStart/_unitAmountSelector/confirmButton");
            Run("tap UiController/_battleStart/_startButton");
            Run("tap UiController/_battlePlay/closeButton");
            Assert.Contains("AchievementFeedback(Clone)/header: \"Victor (1)\"", Screen());
            Run("tap App/feedback/closeButton");
            Assert.Equal(MapColors.battledSector, ColorOf(Find("sector1.2").GetComponent<Sector>().mesh));
            Run("tap sector1.2");
            Assert.IsType<drataVio.town.GenericTownController.BattlePlayState>(GameController.instance.current);
            Assert.DoesNotContain("SectorLiberation", Screen());

            // The battle's end asks the server; the liberation waits through the replay and its report.
            EngineHost.Wait(20);
            Assert.DoesNotContain("App/feedback/", Screen());
            Run("tap Fullscreen/BattleReport/closeButton");
            Assert.Contains("SectorLiberation/txtRegionName: \"Amber Coast\"", Screen());
            Run("tap Fullscreen/SectorLiberation/closeButton");
            Assert.Contains("OutpostAssignedFeedback(Clone)/text", Screen());
            Run("tap App/feedback/closeButton");
            // The freed region also completed the banner's quest: the next quests' popups come first.
            while (Screen().Contains("App/feedback/Quest"))
                Run("tap App/feedback/closeButton");
            EngineHost.Wait(1);
            Assert.Equal(MapColors.currentRegion, ColorOf(Find("area2").GetComponent<Region>().mesh));

            Run("tap area1");
            Run("tap Fullscreen/OutpostsPageController/buildings/production/costsContainer/upgradeButton");
            Assert.Contains("production/completeContainer/countdown: \"", Screen());
            EngineHost.Wait(120);
            // The freed region also completed the banner's quest, and the outposts page has its hint:
            // the next quests' popups and the hint come first.
            while (Screen().Contains("App/feedback/Quest") || Screen().Contains("App/feedback/TutorialFeedback"))
                Run("tap App/feedback/closeButton");
            Assert.Contains("OutpostRobberyFeedback(Clone)/message: \"Robbers attack", Screen());
            Assert.Equal(1, Models.town.buildings["amberProduction"].level);
            Run("tap App/feedback/closeButton");
            EngineHost.Wait(60);
            Assert.Contains("robbed: <color=#E83A2EFF>10 amber</color> lost.", Screen());
            Run("tap App/feedback/closeButton");
            EngineHost.Wait(120);
            Run("tap listButton");
            Run("tap App/feedback/closeButton");
            Run("key Escape");
            Run("tap area1");
            Assert.Contains("OutpostDetailsPage/units: \"4 Guard\"", Screen());
            Run("tap attackButton");
            Run("tap UiController/_battleStart/_attackers/trooper/button");
            Run("select UiController/_battleStart/_unitAmountSelector/slider 20");
            Run("tap UiController/_battleStart/_unitAmountSelector/confirmButton");
            Run("tap UiController/_battleStart/_startButton");
            EngineHost.Wait(20);
            Assert.Contains("defenderName: \"Amber outpost\"", Screen());
            Assert.Contains("result: \"Victory\"", Screen());
        }

        [Fact]
        public void J27_TheClanWarRegionOpensTheRegistrationPageWhereTheClanUnregisters()
        {
            ShowMapAsAlice();
            Run("tap Controllers/_map/groupWarRegion/region");
            Assert.Contains("Window/titleText: \"Clan sector\"", Screen());
            Assert.Contains("regText: \"Registered by", Screen());
            var logo = Find("Window/content/GroupWarRegistrationPage/registration/logo");
            Assert.True(logo.activeInHierarchy);
            Run("tap unregisterButton");
            Assert.Null(Models.group.groupWarRegistration);
            Assert.True(Find("Window/content/GroupWarRegistrationPage/noWarHint").activeSelf);
            Assert.False(logo.activeInHierarchy);
        }

        [Fact]
        public void J26_HappeningAndChallengeRegionsFollowTheirPhaseAndOpenTheirPages()
        {
            var map = ShowMapAsAlice();
            Assert.Equal(MapColors.happeningWarmup, ColorOf(map.happeningRegion.region.mesh));
            Assert.Equal(MapColors.happeningActive, ColorOf(map.groupHappeningRegion.region.mesh));
            var left = Models.all.happening.dtEnd - App.ServerNow;
            Assert.Contains("happeningRegion/countdownImage/countdown: \"" + left.Minutes + ":", Screen());

            // The challenge opens above iteration 20 only; the server's player has reached 21 when
            // the happening's tap completes the user's client objective and brings the user anew.
            Run("tap Controllers/_map/challengeRegion/region");
            Assert.False(Fullscreen.IsVisible());
            _server.World.players[0].user["iteration"] = 21;
            Run("tap Controllers/_map/happeningRegion/region");
            Assert.Contains("Window/titleText: \"Frontier event\"", Screen());
            Assert.True(Models.user.quests[1].objectives[0].completed);
            Window.Hide();
            Run("tap Controllers/_map/groupHappeningRegion/region");
            Assert.Contains("RankingPageController/ranking: \"1. Iron Wolves 200", Screen());
            Fullscreen.Hide();
            Assert.Equal(MapColors.challengeRegion, ColorOf(map.challengeRegion.region.mesh));
            Run("tap Controllers/_map/challengeRegion/region");
            Assert.Contains("Challenge/ranks: \"Rank 1: 10 points, award 5 coins", Screen());
            // Left alone past its start, the happening runs: the game asked the server at its date.
            EngineHost.Wait((float)left.TotalSeconds);
            Assert.Equal(MapColors.happeningActive, ColorOf(map.happeningRegion.region.mesh));
            // At their end only players and clans with points win a place; Alice (120) is first.
            Run("tap App/feedback/closeButton");
            EngineHost.Wait(110);
            Assert.DoesNotContain(_server.World.players.SelectMany(p => p.pending), e => ((string)e["$type"]).EndsWith("WinEvent") && (int)e["score"] == 0);
            for (var screen = Screen(); !screen.Contains("feedback/HappeningWinFeedback(Clone)/"); screen = Screen()) Run("tap App/feedback/closeButton");
            Assert.Contains("Your place: 1, points: <color=#01ADEFFF>120</color>.", Screen());
        }
    
        [Fact]
        public void J24_J25_OutpostRegionsAndTheTransportIconOpenTheOutpostPages()
        {
            ShowMapAsAlice();
            Run("tap area6");
            Assert.Contains("Iron Hills</color> to unlock this outpost.", Screen());
            Run("tap Dialog/yesButton");
            // The icon of a transport at rest is hidden and can't be tapped.
            Assert.Contains("is hidden", Assert.Throws<System.ArgumentException>(() => player.Program.Run("tap Controllers/_map/mapTransports/amber")).Message);
            Assert.False(Fullscreen.IsVisible());

            Run("tap area1");
            Assert.Contains("OutpostsPageController/title: \"Amber outpost\"", Screen());
            Assert.Contains("buildings/production/titleText: \"Amber pit (0/2)\"", Screen());
            Run("tap Fullscreen/OutpostsPageController/transport/startButton");
            Fullscreen.Hide();
            EngineHost.Wait(2);
            Run("tap Controllers/_map/mapTransports/amber");
            Assert.Contains("OutpostsPageController/title: \"Amber outpost\"", Screen());
            Run("tap listButton");
            Assert.Contains("content/prefab(Clone)/load: \"50 amber\"", Screen());
            Assert.Contains("on its way", Screen());
        }
    }
}
