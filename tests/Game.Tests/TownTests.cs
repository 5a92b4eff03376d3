/*
 * Plays the town scene end to end. Each test starts its own GameServer from world.json, can alter
 * the world first, and boots the player into a fresh data folder, then taps, types and waits
 * through player.Program and EngineHost. It checks Models, named scene objects and the text dump
 * that Run("screen") returns. The tests cover building pages and upgrades, a second job and coin
 * completion in the build menu, ware collection, transports with their unloading, losses and
 * blocking, and walking citizens. They also cover timed construction, the ship's horn and camera
 * shake, seasonal event pages and the training page. Every test disposes its server with using.
 */
using System;
using System.IO;
using System.Linq;
using drataVio.models;
using prefabs;
using scene;
using server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J12/J13: the town shown at start, a building's page, its upgrade through the server; the
    /// upgrade rules.
    /// </summary>
    public class TownTests
    {
        /// <summary>A new player's town, or with a token the town of the world's player on a device that was theirs.</summary>
        private static GameServer StartTown(Action<ServerWorld> setUp = null, string token = null)
        {
            // Each test has its own server, so changes to its world stay within that test.
            var server = new GameServer(Path.Combine(AppContext.BaseDirectory, "world.json"), 0);
            // setUp runs before Start, so world changes such as extra buildings for new players
            // are in place before the first request.
            setUp?.Invoke(server.World);
            server.Start();
            drataVio.App.serverUrl = server.Url.TrimEnd('/');
            var data = StartTests.NewDataFolder();
            // With a token, prefs are written before boot naming device "d" as holder of that
            // token, so the game logs in as the world player who owns it rather than creating a
            // new one.
            if (token != null)
                File.WriteAllText(Path.Combine(data, "playerprefs.json"), "{\"deviceID\":\"d\",\"token\":\"" + token + "\",\"tokenDevice\":\"d\"}");
            player.Boot.Scene(data);
            // Three frames let the boot requests complete before the test acts.
            EngineHost.Frames(3);
            return server;
        }

        private static string Run(string command) => player.Program.Run(command);

        [Fact]
        public void TappedBuildingOpensItsPageAndTheUpgradeTakesTheMoney()
        {
            using var server = StartTown();
            Assert.True(Controllers.town.IsActive());
            // A new player starts with 500 of 1,000 money.
            Assert.Equal("500 / 1,000", player.Program.Find("UiController/_headUpDisplay/main/resources/money").GetComponent<UnityEngine.UI.Text>().text);

            player.Program.Run("tap farmer");
            Assert.Equal("Farm", player.Program.Find("Window/titleText").GetComponent<UnityEngine.UI.Text>().text);
            var page = player.Program.Find("Window/content/BuildingUpgradePage").GetComponent<BuildingUpgradePage>();
            Assert.Equal("Lvl. 1 / 3", page.levelText.text);

            player.Program.Run("tap Window/content/BuildingUpgradePage/upgradeButton/button");
            // The upgrade's cost is taken at once, without a frame: 500 − 150 = 350; GetNext then
            // returns the running job.
            Assert.Equal(350, Models.town.wares.money);
            Assert.NotNull(Models.town.buildings["farmer"].GetNext());
            // The running job can be finished for coins, here 1.
            Assert.Equal("Finish now, coins: 1", page.upgradeButton.label.text);
            // Closed, the page hands the building back to the town, which shows its construction.
            Window.Hide();
            Assert.True(Controllers.town.buildingControllers.First(b => b.name == "farmer").Signs.progressSign.gameObject.activeSelf);
        }

        [Fact]
        public void TheBuildMenuBuysASecondJobAndFinishesAJobForCoins()
        {
            using var server = StartTown();
            // Once the new player has taken the name the page offers, the rows, all named alike, are
            // tapped by their place: the town hall first, the farm tenth.
            player.Program.Run("tap _usernameSubmit");
            player.Program.Run("tap acceptButton");
            const string row = "tap UiController/_headUpDisplay/main/buildMenu/content/prefab(Clone)#";
            // Row 10 is the farm; its upgrade leaves 350, the same as on the farm's own page.
            player.Program.Run(row + "10/upgradeButton");
            EngineHost.Frames(2);
            Assert.Equal(350, Models.town.wares.money);

            // A second job while the farm's runs costs the job coins, asked for first.
            player.Program.Run(row + "1/upgradeButton");
            // The coin price for the second job is asked for in a dialog before anything is spent.
            Assert.Equal("Start another job\nBuy for 10 coins?", player.Program.Find("Dialog/messageText").GetComponent<UnityEngine.UI.Text>().text);
            player.Program.Run("tap Dialog/yesButton");
            Assert.Equal(10, Models.user.coin);
            // Yes pays 10 coins for the job plus the town hall's money cost: 350 − 300 = 50.
            Assert.Equal(50, Models.town.wares.money);

            player.Program.Run(row + "1/completeButton");
            player.Program.Run("tap Dialog/yesButton");
            // Finishing the town hall's job for coins costs 1 coin (10 → 9) and raises it to level
            // 2.
            Assert.Equal(9, Models.user.coin);
            Assert.Equal(2, Models.town.buildings["main"].level);
            // Run("screen") returns a text dump of scene objects and their texts, which the tests
            // search with Contains.
            Assert.Contains("prefab(Clone)/levelText: \"2 | 4\"", player.Program.Run("screen"));
        }

        [Fact]
        public void WaresAreCollectedAtTheBuildingsSignAndOnTheMoneyPage()
        {
            using var server = StartTown();
            // The farm starts out holding 80 money to collect.
            Assert.Equal(80, Models.town.buildings["farmer"].wares);
            player.Program.Run("tap Controllers/_town/farmer/BuildingSigns(Clone)/resourceSign");
            // Collecting at the sign adds it, 500 + 80 = 580, flies "+80" on the HUD and hides the
            // sign.
            Assert.Equal(580, Models.town.wares.money);
            Assert.Equal("+80", player.Program.Find("UiController/_headUpDisplay/main/transferWares/money/flyerText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.False(player.Program.Find("Controllers/_town/farmer/BuildingSigns(Clone)/resourceSign").activeSelf);

            // The money page moves what production buildings hold; with nothing held its button
            // does nothing.
            Models.town.buildings["farmer"].wares = 0;
            Window.Show<MoneyPage>();
            player.Program.Run("tap Window/content/MoneyPage/fetchAllButton");
            Assert.Equal(580, Models.town.wares.money);
            // With nothing to fetch, no dialog opens.
            Assert.False(Dialog.IsVisible());
        }

        [Fact]
        public void AnArrivedTransportIsUnloadedAtItsStoreAsFarAsTheStorageHasRoom()
        {
            // New players get an amber store at level 1 and an amber transport holding 150 amber,
            // with no trip times set.
            using var server = StartTown(w =>
            {
                w.newPlayer["town"]["buildings"]["amber"] = 1;
                w.newPlayer["map"]["transports"]["amber"] = new Newtonsoft.Json.Linq.JObject
                {
                    ["outpostID"] = 1, ["wareType"] = "amber", ["amount"] = 150, ["returning"] = false,
                    ["dtStart"] = null, ["dtEnd"] = null, ["dtBlocked"] = null,
                };
            });
            const string sign = "tap Controllers/_town/amber/BuildingSigns(Clone)/resourceSign";
            // Substring(4) drops "tap " and leaves the object path.
            Assert.True(player.Program.Find(sign.Substring(4)).activeSelf);

            player.Program.Run(sign);
            EngineHost.Frames(2);
            // The store takes 100, so 50 of the 150 stay on the transport, and a dialog explains
            // the split.
            Assert.Equal(100, Models.town.wares.amber);
            Assert.Equal(50, Models.map.transports["amber"].amount);
            Assert.Equal("100 of 150 amber fitted into your storage; the rest stays on the transport.",
                player.Program.Find("Dialog/messageText").GetComponent<UnityEngine.UI.Text>().text);
            player.Program.Run("tap Dialog/yesButton");

            // Full now: the warning comes without asking the server.
            player.Program.Run(sign);
            Assert.Equal("Storage full", player.Program.Find("Dialog/titleText").GetComponent<UnityEngine.UI.Text>().text);
            // The refused unload leaves the transport's 50 in place.
            Assert.Equal(50, Models.map.transports["amber"].amount);
        }

        [Fact]
        public void CitizensComeFromTheirSpawnPointAndLeaveAtTheDespawner()
        {
            using var server = StartTown();
            var container = Controllers.town.environment.citizens.citizenContainer;
            Assert.Equal(0, container.childCount);
            EngineHost.Wait(4.5f);
            // No citizens at the start, and one by 4.5 s.
            Assert.Equal(1, container.childCount);
            // Spawned 2 to 4 s in, walking 1.5 units a second toward the way point at 5.
            var walker = container.GetChild(0);
            // By now it has walked between 0.5 and 2.5 s, that is 0.75 to 3.75 units at 1.5 a
            // second; the asserted range allows a little more.
            Assert.InRange(walker.position.x, 0.5f, 3.8f);
            EngineHost.Wait(7f);
            // After 7 s more it has been destroyed at the despawner; Unity's == reports a
            // destroyed object as null.
            Assert.True(walker == null);
        }

        [Fact]
        public void MayUpgradeGivesItsReasonsInOrder()
        {
            using var server = StartTown();
            var town = Models.town;
            Assert.Equal(Town.FailureReason.None, town.MayUpgrade(town.buildings["farmer"]));
            // Each building fails for one reason in turn: the hideout's requirements and amber's
            // outpost.
            Assert.Equal(Town.FailureReason.Requirements, town.MayUpgrade(town.buildings["hideout"]));
            Assert.Equal(Town.FailureReason.Outpost, town.MayUpgrade(town.buildings["amber"]));
            // Energy is raised to its config's max level to produce MaxLevel.
            town.buildings["energy"].level = town.buildings["energy"].GetCon().maxLevel;
            Assert.Equal(Town.FailureReason.MaxLevel, town.MayUpgrade(town.buildings["energy"]));

            player.Program.Run("tap farmer");
            player.Program.Run("tap Window/content/BuildingUpgradePage/upgradeButton/button");
            // A job running on the building itself gives Upgrading.
            Assert.Equal(Town.FailureReason.Upgrading, town.MayUpgrade(Models.town.buildings["farmer"]));
            // A second building job costs the game's job coins, so it is no coinless upgrade.
            Assert.False(Models.town.IsCoinlessUpgrade(Models.town.buildings["baker"]));
        }

        [Fact]
        public void ANewBarracksIsBuiltWithItsTimerAndStandsWhenItsTimeIsUp()
        {
            using var server = StartTown();
            Run("tap barracks");
            Run("tap Window/content/BuildingUpgradePage/upgradeButton/button");
            Run("tap Window/closeButton");
            EngineHost.Wait(10);
            // At 10 s into the job the sign shows 33%, so the job takes about 30 s.
            Assert.Contains("Controllers/_town/barracks/BuildingSigns(Clone)/progressSign/progressText: \"33%\"", Run("screen"));
            // At least one construction stage object is visible during the job.
            Assert.Contains(Controllers.town.buildingControllers.First(b => b.name == "barracks").GetComponent<town.building.BuildingConstructionHandler>().stages, s => s.gameObject.activeSelf);

            // Nothing is tapped: the game asks the server when the job ends.
            EngineHost.Wait(21);
            // At 31 s the job has ended and the game's own request has raised the barracks to
            // level 1, so its progress sign is gone.
            Assert.Equal(1, Models.town.buildings["barracks"].level);
            Assert.DoesNotContain("barracks/BuildingSigns(Clone)/progressSign", Run("screen"));
        }

        [Fact]
        public void ATransportStartedOnTheOutpostsPageArrivesAndIsUnloadedAtItsStore()
        {
            // The token logs in an existing world player who has an outpost on area1.
            using var server = StartTown(token: "test-token-alice");
            Run("tap toggleMapButton");
            // Two seconds for the map to open.
            EngineHost.Wait(2);
            Run("tap area1");
            // The outpost page offers 50 amber to load.
            Assert.Contains("OutpostsPageController/transport/load: \"50 amber\"", Run("screen"));
            Run("tap Fullscreen/OutpostsPageController/transport/startButton");
            Assert.True(Models.map.transports["amber"].IsMoving());
            // Starting sets the transport moving and disables the start button.
            Assert.Contains("transport/startButton: button (disabled)", Run("screen"));
            Run("tap listButton");
            Assert.Contains("on its way", Run("screen"));
            EngineHost.Wait(2);
            Assert.True(player.Program.Find("Controllers/_map/mapTransports/amber").activeSelf);

            // Escape leaves the map, and 60 s lets the transport arrive.
            Run("key Escape");
            EngineHost.Wait(60);
            Run("tap toggleMapButton");
            EngineHost.Wait(2);
            Run("tap Controllers/_town/amber/BuildingSigns(Clone)/resourceSign");
            // Unloaded at the store: the starting 10 plus the 50 carried give 60, and the
            // transport holds 0.
            Assert.Equal(60, Models.town.wares.amber);
            Assert.Equal(0, Models.map.transports["amber"].amount);
        }

        /// <summary>Halfway along, a patrol stops Alice's second amber transport and a raid her third, each taking their
        /// share; robbers coming to the outpost block her fourth where it is.</summary>
        [Fact]
        public void ThePoliceStopTheSecondAndThirdTransportAndRobbersBlockOneUnderWay()
        {
            // The same player as in the test above, with the amber building set to level 2.
            using var server = StartTown(w => w.SetLevel(w.players[0].town, "amber", 2), "test-token-alice");
            // Each popup's texts, closing it.
            string Popups()
            {
                EngineHost.Frames(2);
                var texts = "";
                // Reads and closes popups while feedback stays active; the 1000-character cap ends
                // the loop if a popup never closes.
                for (var f = drataVio.App.instance.feedback; f.gameObject.activeInHierarchy && texts.Length < 1000; EngineHost.Frames(1))
                {
                    texts += string.Join(" ", f.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text)) + "\n";
                    Run("tap App/feedback/closeButton");
                }
                return texts;
            }
            // Opens the map, starts a transport from area1, clears the popups from the start,
            // waits trip seconds and opens the list.
            void Send(float trip)
            {
                Run("tap toggleMapButton");
                EngineHost.Wait(2);
                Run("tap area1");
                Run("tap Fullscreen/OutpostsPageController/transport/startButton");
                Popups();
                EngineHost.Wait(trip);
                Run("tap listButton");
            }
            // Waits 30 s more for the arrival, leaves the map and taps the store's sign.
            void Unload()
            {
                EngineHost.Wait(30);
                Run("key Escape");
                Run("tap toggleMapButton");
                EngineHost.Wait(2);
                Run("tap Controllers/_town/amber/BuildingSigns(Clone)/resourceSign");
            }
            Send(61);
            // The first trip meets nobody, so no popups.
            Assert.Equal("", Popups());
            Unload();
            // The second and third trips look at popups after 31 s, halfway along, where the
            // patrol and the raid strike.
            Send(31);
            Assert.Contains("A patrol stopped your transport: <color=#E83A2EFF>5 amber</color> lost.", Popups());
            Assert.Contains("stopped by a patrol", Run("screen"));
            Unload();
            Send(31);
            Assert.Contains("A raid hit your transport: <color=#E83A2EFF>10 amber</color> lost.", Popups());
            Unload();
            // Stored amber: 10 at start, the full 50, then 45 after the patrol's 5 and 40 after
            // the raid's 10.
            Assert.Equal(10 + 50 + 45 + 40, Models.town.wares.amber);
            // A robbery time 5 s ahead in the server's world makes robbers reach the fourth
            // transport during its trip and leave it blocked.
            server.World.players[0].map["transports"]["amber"]["dtRobbery"] = drataVio.App.ServerNow.AddSeconds(5);
            Send(5);
            Assert.Contains("Robbers attack your", Popups());
            Assert.True(Models.map.transports["amber"].IsBlocked());
        }

        [Fact]
        public void TheTrainingGroundFightersAndThePortShipLiveInTown()
        {
            using var server = StartTown(token: "test-token-alice");
            var camera = Controllers.town.cameraController.camera.transform;
            var horn = player.Program.Find("Controllers/_town/environment/portship/sfx").GetComponent<AudioSource>();
            // The ship's arrival sounds its horn and shakes the camera.
            for (int i = 0; i < 90 && !horn.isPlaying; i++) EngineHost.Frame();
            // The noise is centred, so a single frame may sit at the camera's rest: a few are looked at.
            var shaken = false;
            for (int i = 0; i < 3; i++) { EngineHost.Frame(); shaken |= camera.localPosition != Vector3.zero; }
            Assert.Contains("Controllers/_town/environment/portship/sfx: sound playing", Run("screen"));
            Assert.True(shaken);
            // Turned off during a shake and on again, the camera still shakes at the next call.
            var shaker = camera.GetComponent<CameraShaker>();
            shaker.Shake(0.5f, 1f);
            camera.gameObject.SetActive(false);
            // Deactivating the camera mid-shake and activating it again is the case checked here.
            camera.gameObject.SetActive(true);
            EngineHost.Wait(2);
            // After 2 s the first shake is over, so this position is the rest the next shake is
            // compared against.
            var rest = camera.localPosition;
            shaker.Shake(0.5f, 1f);
            shaken = false;
            for (int i = 0; i < 3; i++) { EngineHost.Frame(); shaken |= camera.localPosition != rest; }
            Assert.True(shaken);
            EngineHost.Wait(13);
            // 13 s more until a fighter appears at the training ground.
            Assert.NotNull(player.Program.Find("Controllers/_town/environment/citizens/tgfc/fighters/fighter(Clone)"));
        }

        [Fact]
        public void EachEventObjectOpensItsPageWhoseRewardIsPaidOnce()
        {
            // Halloween's boss is gone, so its object is too.
            using var server = StartTown(w => ((Newtonsoft.Json.Linq.JObject)w.seasons["halloweenEvent"]).Remove("boss"));
            // The touch reaches the town once the name page is gone.
            Run("type _input Bjorn");
            Run("tap _usernameSubmit");
            Run("tap acceptButton");
            // With the boss removed from the season, its object is hidden.
            Assert.False(player.Program.Find("halloweenBoss").activeSelf);
            Run("tap easterBoss");
            EngineHost.Frames(2);
            // The Easter boss page shows the units, progress and money from the world's season
            // data.
            Assert.Contains("EasterBossDetailsPage/txtUnitNum: \"150\"", Run("screen"));
            Assert.Contains("EasterBossDetailsPage/progressText: \"40%\"", Run("screen"));
            Assert.Contains("EasterBossDetailsPage/money/textNum: \"400\"", Run("screen"));
            Run("tap Window/closeButton");
            Run("tap xmasEvent");
            EngineHost.Frames(2);
            Assert.Equal("Christmas", player.Program.Find("Window/titleText").GetComponent<UnityEngine.UI.Text>().text);
            Run("tap Window/closeButton");
            Run("tap halloweenEvent");
            EngineHost.Frames(2);
            Assert.Equal("Halloween", player.Program.Find("Window/titleText").GetComponent<UnityEngine.UI.Text>().text);
            Run("tap Window/closeButton");
            Run("tap easterEvent");
            EngineHost.Frames(2);
            Assert.Contains("EasterEventPage/progressText: \"20 / 20\"", Run("screen"));
            Run("tap claimReward");
            // Claiming pays 5 coins, 20 → 25, and shows the reward feedback.
            Assert.Equal(25, Models.user.coin);
            Assert.Contains("EasterRewardFeedback(Clone)/text: \"Your Easter reward: 5 coins!\"", Run("screen"));
            Run("tap App/feedback/closeButton");
            Run("tap claimReward");
            Assert.Contains("Dialog/messageText: \"You already claimed this reward.\"", Run("screen"));
            // A second claim is refused by the server with a dialog, and the coins stay at 25.
            Assert.Equal(25, Models.user.coin);
        }

        [Fact]
        public void TheTrainingPageSavesATrainingAndShowsTheServersError()
        {
            // The token logs in an existing world player whose training ground is at level 1.
            using var server = StartTown(token: "test-token-bob");
            // The quest tutorial's button opens the training page.
            Run("tap Controllers/_questTutorial/_button");
            Run("select Fullscreen/Training/content/trooper/unit/power 3");
            Run("select Fullscreen/Training/content/trooper/unit/health 2");
            Run("tap Fullscreen/Training/saveButton");
            // The saved values are in Models right after the tap.
            Assert.Equal(3, Models.town.training["trooper"].power);
            Assert.Equal(2, Models.town.training["trooper"].health);

            // The training grounds at level 1 allow 5 points a unit.
            Run("select Fullscreen/Training/content/engineer/unit/power 6");
            Run("tap Fullscreen/Training/saveButton");
            Assert.Contains("Dialog/messageText: \"Training too high.\"", Run("screen"));
            // Six is over the limit, so the server's error is shown and the engineer's power stays
            // 0.
            Assert.Equal(0, Models.town.training["engineer"].power);
        }
    }
}
