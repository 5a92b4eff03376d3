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
        }

        public void Dispose() { _server.Dispose(); }

        /// <summary>This device becomes Alice's.</summary>
        private static void LogInAsAlice()
        {
            new Login(DeviceIdentifier.Get().id, "test-token-alice").Run(r => {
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
            LogInAsAlice();
        }

        /// <summary>The boot scene; the start's new player gives way to Alice, and the HUD's button
        /// shows the map.</summary>
        private static MapController ShowMapAsAlice()
        {
            player.Boot.Scene(StartTests.NewDataFolder());
            EngineHost.Frames(3);
            LogInAsAlice();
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

        /// <summary>A region with its mesh and the given number of sectors.</summary>
        private static T Region<T>(Component parent, int regionID, int sectors) where T : RegionController
        {
            var region = Child<T>(parent, "region" + regionID);
            region.regionID = regionID;
            region.region = Child<Region>(region, "mesh");
            region.region.mesh = region.region.gameObject.AddComponent<MeshRenderer>();
            region.sectors = Enumerable.Range(0, sectors).Select(i => {
                var sector = Child<Sector>(region, "sector" + i);
                sector.mesh = sector.gameObject.AddComponent<MeshRenderer>();
                sector.tag = "sector";
                return sector;
            }).ToArray();
            return region;
        }

        [Fact]
        public void J23_RegionsAndSectorsAreColouredFromTheMapModel()
        {
            Alone();
            var mapRegions = SceneLoader.Create<MapRegions>("regions");
            mapRegions.regions = new[] { Region<RegionController>(mapRegions, 1, 0), Region<RegionController>(mapRegions, 2, 3), Region<RegionController>(mapRegions, 3, 0) };

            Assert.True(mapRegions.Refresh());
            Assert.False(mapRegions.Refresh());
            Assert.Equal(2, mapRegions.CurrentRegion.regionID);
            Assert.Equal(new[] { MapColors.conqueredRegion, MapColors.currentRegion, MapColors.defaultRegion },
                mapRegions.regions.Select(r => ColorOf(r.region.mesh)));

            Models.map.activeBattles[1] = new Map.ActiveBattle { battleID = 7, sectorID = 1 };
            Assert.True(mapRegions.ShowCurrentSectors());
            Assert.Equal(new[] { MapColors.conqueredSector, MapColors.battledSector, MapColors.freeSector },
                mapRegions.CurrentRegion.sectors.Select(s => ColorOf(s.mesh)));
            Assert.False(mapRegions.CurrentRegion.region.gameObject.activeSelf);
            Assert.Equal("Green Fields", mapRegions.sectorDetails.title.text);
            Assert.Equal("120 money, 5 amber", mapRegions.sectorDetails.loot.text);
            Assert.Equal(1, mapRegions.CurrentRegion.GetSectorIndex(mapRegions.CurrentRegion.sectors[1].transform));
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

        /// <summary>
        /// A blocked transport stands at its blocked share of the trip; a returning one travels the
        /// path backwards; an arrived one with a load waits at the path's end.
        /// </summary>
        [Fact]
        public void TransportPlacesFollowBlockingAndDirection()
        {
            Alone();
            var transports = SceneLoader.Create<MapTransports>("transports");
            var path = Child<vTween>(transports, "1");
            path.points = new[] { Child<Transform>(path, "a"), Child<Transform>(path, "b") };
            path.points[1].position = new Vector3(100, 0, 0);
            var icon = Child<TransportIcon>(transports, "amber");
            icon.icon = icon.gameObject.AddComponent<SpriteRenderer>();
            transports.transportPaths = new[] { path };
            transports.transportPathDisplay = new[] { new GameObject("1") };
            transports.transportIcons = new[] { icon };
            transports.Init();
            var t = Models.map.transports["amber"];
            var now = App.ServerNow;

            t.dtStart = now.AddSeconds(-90);
            t.dtEnd = now.AddSeconds(30);
            t.dtBlocked = now.AddSeconds(-60);
            foreach (var (returning, x) in new[] { (false, 25f), (true, 75f) })
            {
                t.returning = returning;
                transports.PlaceTransports();
                Assert.Equal(x, icon.transform.position.x, 1);
            }

            t.dtBlocked = null;
            transports.PlaceTransports();
            Assert.Equal(25f, icon.transform.position.x, 1);
            t.returning = false;
            transports.PlaceTransports();
            Assert.Equal(75f, icon.transform.position.x, 1);

            t.dtStart = t.dtEnd = null;
            t.amount = 10;
            transports.PlaceTransports();
            Assert.True(icon.gameObject.activeSelf);
            Assert.Equal(100f, icon.transform.position.x, 1);
        }

        [Fact]
        public void J25_OutpostRegionsShowTheRobberyCountdownOrTheirWare()
        {
            Alone();
            var outposts = SceneLoader.Create<MapOutposts>("outposts");
            outposts.outposts = new[] { Region<OutpostRegionController>(outposts, 1, 0), Region<OutpostRegionController>(outposts, 6, 0) };
            foreach (var o in outposts.outposts)
                SceneLoader.Wire(o);

            outposts.AdjustIcons();
            var robbed = outposts.outposts[0];
            Assert.True(robbed.robberyCountdown.gameObject.activeSelf);
            Assert.False(robbed.wareIcon.gameObject.activeSelf);
            var left = Models.map.outposts[1].dtEnd - App.ServerNow;
            Assert.Equal(Utilities.FormatTime(left.TotalSeconds), robbed.robberyCountdown.countdown.text);
            Assert.False(outposts.outposts[1].robberyCountdown.gameObject.activeSelf);
            Assert.True(outposts.outposts[1].wareIcon.gameObject.activeSelf);

            outposts.SetIconsActive(false);
            Assert.False(robbed.iconsContainer.activeSelf);
            Assert.Equal(1, Models.map.TransportOrDefault(1).outpostID);
            Assert.Equal("amber", Models.map.GetFirstAssignedOutpostType());
            Assert.Equal("iron", Models.map.GetFirstUnassignedOutpostType());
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

            // A sector under attack shows as battled and opens its running battle.
            new StartBattle(new ActionButton(null), 1, new Dictionary<string, int> { ["trooper"] = 1 }, new Dictionary<string, int> { ["trooper"] = 0 },
                new string[0], 0, 0).Run();
            EngineHost.Frame();
            Assert.Equal(MapColors.battledSector, ColorOf(Find("sector2.1").GetComponent<Sector>().mesh));
            Run("tap sector2.1");
            Assert.IsType<drataVio.town.GenericTownController.BattlePlayState>(GameController.instance.current);
            GameController.instance.ViewBackInstant();
            Assert.IsType<MapState.Iteration>(GameController.instance.current);

            // A tap beside the sectors goes back to the whole map; the debug slider moves the
            // current region on.
            Run("tap area5");
            Assert.IsType<MapState.Default>(GameController.instance.current);
            Assert.False(Find("sector2.1").activeSelf);
            var slider = SceneLoader.Create<Slider>("iteration");
            slider.maxValue = 30;
            slider.value = 3;
            map.DBG_SetUserIteration(slider);
            Assert.Equal(MapColors.conqueredRegion, ColorOf(Find("area2").GetComponent<Region>().mesh));
            Assert.Equal(MapColors.currentRegion, ColorOf(Find("area3").GetComponent<Region>().mesh));

            Run("tap toggleMapButton");
            Assert.True(Controllers.town.IsActive());
            Assert.False(map.IsActive());

            // The quest's way to the current region: from the town straight onto its sectors.
            EngineHost.Wait(1);
            map.ShowIterationRegion();
            EngineHost.Wait(2);
            Assert.IsType<MapState.Iteration>(GameController.instance.current);
            Assert.True(map.IsActive());
            Assert.False(Controllers.town.IsActive());
            Assert.True(Find("sector3.0").activeSelf);
        }
    
        [Fact]
        public void J27_TheClanWarRegionOpensTheRegistrationOrTheWarsSectors()
        {
            ShowMapAsAlice();
            Run("tap Controllers/_map/groupWarRegion/region");
            Assert.Contains("Window/titleText: \"Clan sector\"", Screen());
            Assert.Contains("regText: \"Registered by", Screen());
            Run("tap unregisterButton");
            Assert.Null(Models.group.groupWarRegistration);
            Assert.True(Find("Window/content/GroupWarRegistrationPage/noWarHint").activeSelf);
            // Two members are too few to register.
            Find("Window/content/GroupWarRegistrationPage").GetComponent<GroupWarRegistrationPage>().OnRegisterClick();
            Assert.Contains("Your clan needs at least 3 members.", Screen());
            Run("tap Dialog/yesButton");
            Window.Hide();

            var opponent = new UserProfile { userID = 9, name = "Olaf", group = new GroupProfile { groupID = 2 } };
            var bob = new UserProfile { userID = 2, name = "Bob", group = new GroupProfile { groupID = 1 } };
            Models.group.groupWar = new Group.GroupWar { sectors = new[] {
                new Group.GroupWar.Sector { sectorID = 200, owner = new UserProfile { userID = 1, name = "Alice" } },
                new Group.GroupWar.Sector { sectorID = 201, owner = bob },
                new Group.GroupWar.Sector { sectorID = 202, owner = opponent, points = 40, units = new Dictionary<string, int> { ["gunner"] = 3 } },
                new Group.GroupWar.Sector { sectorID = 203 },
                new Group.GroupWar.Sector { sectorID = 204, owner = opponent, dtBattleEnd = App.ServerNow.AddMinutes(5) } } };
            Run("tap Controllers/_map/groupWarRegion/region");
            Assert.IsType<MapState.GroupWar>(GameController.instance.current);
            Assert.Equal(new[] { MapColors.conqueredByMe, MapColors.conqueredByGroup, MapColors.conqueredByOpponent, MapColors.freeSector, MapColors.battledSector },
                Controllers.map.groupWarRegion.sectors.Select(x => ColorOf(x.mesh)));
            Run("tap groupWarSector2");
            Assert.Contains("GroupWarSectorDetailsPage/owner: \"Olaf\"", Screen());
            Assert.Contains("GroupWarSectorDetailsPage/units: \"3 Gunner\"", Screen());
            Window.Hide();

            // Someone else's running battle can't be entered.
            Models.map.activeBattles[204] = new Map.ActiveBattle { battleID = 5, sectorID = 204 };
            Run("tap groupWarSector4");
            Assert.Contains("Dialog/messageText: \"This sector is under attack.\"", Screen());
            Assert.False(Window.IsVisible());
        }
    
        [Fact]
        public void J26_HappeningAndChallengeRegionsFollowTheirPhaseAndOpenTheirPages()
        {
            var map = ShowMapAsAlice();
            Assert.Equal(MapColors.happeningWarmup, ColorOf(map.happeningRegion.region.mesh));
            Assert.Equal(MapColors.happeningActive, ColorOf(map.groupHappeningRegion.region.mesh));
            var left = Models.all.happening.dtEnd - App.ServerNow;
            Assert.Contains("happeningRegion/countdown: \"" + left.Days + "d ", Screen());

            // The tap also completes the user's client objective on the server.
            Run("tap Controllers/_map/happeningRegion/region");
            Assert.Contains("Window/titleText: \"Frontier event\"", Screen());
            Assert.True(Models.user.quests[1].objectives[0].completed);
            Window.Hide();
            Run("tap Controllers/_map/groupHappeningRegion/region");
            Assert.Contains("RankingPageController/ranking: \"1. Iron Wolves 200\"", Screen());
            Fullscreen.Hide();

            // The challenge opens above iteration 20 only.
            Run("tap Controllers/_map/challengeRegion/region");
            Assert.False(Fullscreen.IsVisible());
            var slider = SceneLoader.Create<Slider>("iteration");
            slider.maxValue = 30;
            slider.value = 21;
            map.DBG_SetUserIteration(slider);
            Assert.Equal(MapColors.challengeRegion, ColorOf(map.challengeRegion.region.mesh));
            Run("tap Controllers/_map/challengeRegion/region");
            Assert.Contains("Challenge/ranks: \"Rank 1: 10 points, award 5 coins", Screen());
        }
    
        [Fact]
        public void J24_J25_OutpostRegionsAndTheTransportIconOpenTheOutpostPages()
        {
            ShowMapAsAlice();
            Run("tap area1");
            Assert.Contains("Window/titleText: \"Amber outpost\"", Screen());
            Assert.Contains("OutpostDetailsPage/units: \"6 Guard\"", Screen());
            Window.Hide();
            Run("tap area6");
            Assert.Contains("Iron Hills</color> to unlock this outpost.", Screen());
            Run("tap Dialog/yesButton");

            new StartTransport(new ActionButton(null), "amber").Run();
            Run("tap Controllers/_map/mapTransports/amber");
            Assert.Contains("OutpostsPageController/title: \"Amber outpost\"", Screen());
            Assert.Contains("buildings/production/titleText: \"Amber pit (0/2)\"", Screen());
            Run("tap listButton");
            Assert.Contains("content/prefab(Clone)/load: \"50 amber\"", Screen());
            Assert.Contains("on its way", Screen());
            // An outpost not yet assigned shows how to get it.
            Fullscreen.Show<OutpostsPageController>(p => p.SetType("iron"));
            Assert.Contains("hint/hintText: \"Conquer <color=#01ADEFFF>Iron Hills</color> to get this outpost.\"", Screen());
        }
    }
}
