using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using battle;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.town;
using prefabs;
using scene;
using scene.transitions;
using server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J18–J20: the attack set-up, the playback of the battle and the town's defence, logged in as
    /// the world's Alice (30 troopers, 10 engineers; a defence of 10 trooper2 and 5 gunners) against
    /// the server stand-in.
    /// </summary>
    public class BattleTests : IDisposable
    {
        private readonly GameServer _server = new GameServer(Path.Combine(AppContext.BaseDirectory, "world.json"), 0);
        private readonly List<string> _errors = new List<string>();

        public BattleTests()
        {
            _server.Start();
            drataVio.App.serverUrl = _server.Url.TrimEnd('/');
            EngineHost.Logged += OnLogged;
            Boot("test-token-alice");
        }

        /// <summary>The start on a device that keeps the given player's token.</summary>
        private static void Boot(string token)
        {
            var data = StartTests.NewDataFolder();
            EngineHost.Reset(data);
            new DeviceTokenStorage().MaybeUpdate(DeviceIdentifier.Get(), token);
            player.Boot.Scene(data);
            EngineHost.Frames(3);
        }

        public void Dispose()
        {
            EngineHost.Logged -= OnLogged;
            _server.Dispose();
        }

        private void OnLogged(LogType type, string text)
        {
            if (type == LogType.Error || type == LogType.Exception) _errors.Add(text);
        }

        private static BattleTargetModel OldMill() =>
            new BattleTargetModel(1, new NpcProfile { name = "Old Mill", faction = "regional", region = 2 },
                new Dictionary<string, int> { ["trooper2"] = 8, ["gunner"] = 2 },
                new Dictionary<string, int> { ["trooper2"] = 0, ["gunner"] = 1 }, "");

        private static T Hud<T>(string path) where T : Component => player.Program.Find(path).GetComponent<T>();

        /// <summary>Opens the set-up for Old Mill and assigns the given number of units of a type through its selector.</summary>
        private static void SetUp(params (string type, int num)[] units)
        {
            Transitions.FadeTo(Controllers.battle.GetBattleStart(OldMill()));
            EngineHost.Wait(1.5f);
            foreach (var (type, num) in units)
            {
                player.Program.Run("tap UiController/_battleStart/_attackers/" + type + "/button");
                Hud<Slider>("UiController/_battleStart/_unitAmountSelector/slider").value = num;
                player.Program.Run("tap UiController/_battleStart/_unitAmountSelector/confirmButton");
            }
        }

        private static bool StartButtonShown() =>
            player.Program.Find("UiController/_battleStart/_startButton").activeInHierarchy;

        [Fact]
        public void SetUpPlacesTheDefendersAndStartsTheBattleWithTheAssignedUnits()
        {
            // The picker allows every battle unit of the town (40) of one type, more than its 30 troopers.
            SetUp(("trooper", 40));
            var npc = Controllers.battle.npcBattle;
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
            Assert.True(npc.battleStart.gameObject.activeSelf);
            Assert.Equal(new[] { "gunner", "trooper2" }, npc.defenseUnits.Select(u => u.model.type).OrderBy(t => t));
            Assert.Equal(40, npc.battleStart.GetAssignedUnitsCount());
            // A unit's type value, which seeds its replay's animations, is its place in its class.
            Assert.Equal(new[] { 1, 1 }, new[] { "engineer", "gunner" }.Select(t => Models.con.units[t].GetTypeValue()));
            Assert.True(StartButtonShown());

            player.Program.Run("tap UiController/_battleStart/_startButton");
            EngineHost.Frames(2);
            Assert.True(npc.battlePlay.gameObject.activeSelf);
            Assert.False(npc.battleStart.gameObject.activeSelf);
            // 40 troopers (strength 40 x (10 + 6 x 4) = 1360) beat 8 trooper2 and 2 gunners (330) and lose 10.
            Assert.Equal(20, Models.town.units["trooper"]);
            Assert.Equal(10, Models.town.units["engineer"]);
            Assert.Empty(_errors);
        }

        [Fact]
        public void SetUpRefusesAnEmptyArmyAndShowsTheErrorsForTooManyUnits()
        {
            SetUp();
            Assert.False(StartButtonShown());
            Controllers.battle.npcBattle.battleStart.StartBattle(Hud<Button>("UiController/_battleStart/_startButton"));
            EngineHost.Frames(2);
            Assert.False(Dialog.IsVisible());
            Assert.True(Controllers.battle.npcBattle.battleStart.gameObject.activeSelf);
            player.Program.Run("tap UiController/_battleStart/_closeButton");
            Assert.True(Controllers.town.IsActive());

            // The server checks the class's total too: a town shown with more troopers than it has is refused.
            Models.town.units["trooper"] = 40;
            SetUp(("trooper", 50));
            player.Program.Run("tap UiController/_battleStart/_startButton");
            EngineHost.Frames(2);
            Assert.True(Dialog.IsVisible());
            Assert.Equal(Models.i18n.Get("errUnitsExceedingMax"), Hud<Text>("Dialog/messageText").text);
            Assert.False(Controllers.battle.npcBattle.battleStart.gameObject.activeSelf);
            player.Program.Run("tap Dialog/yesButton");

            // Units lost meanwhile: the set-up's own check.
            SetUp(("trooper", 30));
            Models.town.units["trooper"] = 10;
            player.Program.Run("tap UiController/_battleStart/_startButton");
            Assert.True(Dialog.IsVisible());
            Assert.True(Controllers.battle.npcBattle.battleStart.gameObject.activeSelf);
        }
            [Fact]
        public void PlaybackReplaysTheTurnsToTheReportAndAFinishedBattleReplaysBack()
        {
            SetUp(("trooper", 20));
            player.Program.Run("tap UiController/_battleStart/_startButton");
            EngineHost.Frames(2);
            var npc = Controllers.battle.npcBattle;
            var battleID = Models.map.activeBattles[1].battleID;
            var dtEnd = Models.map.activeBattles[1].dtEnd;
            var defenders = npc.defenseUnits.ToList();
            var plate = Hud<BattlePartyOverlayController>("UiController/_battlePlay/opponentNameplate");
            Assert.Equal("10", plate.start.text);
            // At the battle's end the game asks the server, whose report offers the skip during the replay.
            Assert.False(player.Program.Find("UiController/_battlePlay/skipButton").activeInHierarchy);
            EngineHost.Wait(6);
            Assert.True(player.Program.Find("UiController/_battlePlay/skipButton").activeInHierarchy);

            EngineHost.Wait(24);
            Assert.All(defenders, d => Assert.Equal(0, d.model.amount));
            Assert.Equal("10", plate.losses.text);
            Assert.True(Fullscreen.IsShowing<BattleReport>());
            var report = Hud<BattleReport>("Fullscreen/BattleReport");
            Assert.Equal(Models.i18n.Get("battleReport.victory"), report.result.text);
            Assert.Equal("10", report.attackerLosses.text);
            Assert.False(npc.IsActive());
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));

            // The finished battle, opened again, replays and goes back where it was opened. The
            // server keeps real time, so the test waits for the battle's end on that clock.
            Fullscreen.Hide();
            System.Threading.Thread.Sleep(TimeSpan.FromTicks(Math.Max(0, (dtEnd - DateTime.UtcNow).Ticks)));
            Controllers.battle.ShowBattlePlay(battleID);
            EngineHost.Wait(1);
            Assert.True(npc.battlePlay.gameObject.activeSelf);
            EngineHost.Wait(40);
            Assert.False(npc.IsActive());
            Assert.False(Fullscreen.IsShowing<BattleReport>());
            Assert.True(Controllers.town.IsActive());
        }

        [Fact]
        public void BattlePlayGoesToTheSceneOfItsSector()
        {
            var battles = Controllers.battle;
            GetBattleInfo.Result Battle(int sectorID) => new GetBattleInfo.Result { sectorID = sectorID };
            IView View(int sectorID) => battles.GetBattlePlay(Battle(sectorID)).GetView();
            var generic = battles.npcBattle.view;
            Assert.Same(generic, View(1000));
            Assert.Same(generic, View(200));
            Assert.Same(Controllers.town, View(501));
            Assert.Same(Controllers.town, View(500));
            Assert.Same(generic, View(5));
            Assert.Same(generic, View(701));
            Assert.Throws<InvalidOperationException>(() => battles.GetBattlePlay(Battle(300)));
            Assert.Throws<InvalidOperationException>(() => battles.GetBattlePlay(Battle(650)));
        }
        [Fact]
        public void DefenceShowsTheSavedLineUpAndSavesAChangedOne()
        {
            scene.ui.UiController.headUpDisplay.ShowDefense();
            EngineHost.Wait(2);
            var town = Controllers.town.battleController;
            Assert.Equal(new[] { "gunner:5", "trooper2:10" }, town.defenseUnits.Select(u => u.model.type + ":" + u.model.amount).OrderBy(t => t));
            var plate = Hud<BattlePartyOverlayController>("UiController/_battleDefense/myNamePlate");
            Assert.Equal(new[] { "25", "15", "10" }, new[] { plate.start.text, plate.losses.text, plate.current.text });
            var saved = player.Program.Find("UiController/_battleDefense/saveStateImage");
            Assert.True(saved.activeSelf);

            player.Program.Run("tap UiController/_battleDefense/defenders/trooper2/button");
            Hud<Slider>("UiController/_battleDefense/unitAmountSelector/slider").value = 20;
            player.Program.Run("tap UiController/_battleDefense/unitAmountSelector/confirmButton");
            Assert.Equal("0", plate.current.text);
            Assert.False(saved.activeSelf);

            player.Program.Run("tap UiController/_battleDefense/saveButton");
            EngineHost.Frames(2);
            Assert.Equal(20, Models.town.defense.units["trooper2"]);
            Assert.Equal(1, Models.town.defense.positions["gunner"]);
            Assert.True(saved.activeSelf);
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        /// <summary>As the world's Bob: 5 troopers in barracks for 20, a troop refill item, no coins.</summary>
        [Fact]
        public void RefillUsesTheUnitsItemAndFillsTheBarracks()
        {
            Boot("test-token-bob");
            SetUp();
            Assert.Equal("+15", Hud<Text>("UiController/_battleStart/_refillButton/_recruitsNum").text);
            Assert.True(player.Program.Find("UiController/_battleStart/_refillButton/_inventoryImg").activeSelf);
            var overlay = GameController.instance.animatedOverlay.gameObject;
            Assert.False(overlay.activeSelf);

            player.Program.Run("tap UiController/_battleStart/_refillButton");
            EngineHost.Frames(2);
            Assert.Equal(20, Models.town.units["trooper"]);
            Assert.Equal(0, Models.user.inventory.items[0].charges);
            Assert.False(player.Program.Find("UiController/_battleStart/_refillButton").activeSelf);
            Assert.False(player.Program.Find("UiController/_battleStart/_refillButton/_recruitsNum").activeInHierarchy);
            // The item shows on the overlay, then flies to its target and the overlay closes.
            Assert.True(overlay.activeSelf);
            EngineHost.Wait(4);
            Assert.False(overlay.activeSelf);
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        /// <summary>Bob's refill again: a tap on the overlay while the item flies closes it, and the item's target with it.</summary>
        [Fact]
        public void ATapOnTheOverlayDuringTheFlightHidesTheTarget()
        {
            Boot("test-token-bob");
            SetUp();
            player.Program.Run("tap UiController/_battleStart/_refillButton");
            EngineHost.Frames(2);
            EngineHost.Wait(2.45f);
            var target = player.Program.Find("GameController/animatedOverlay/targets/offense");
            Assert.True(target.activeSelf);
            player.Program.Run("tap GameController/animatedOverlay");
            EngineHost.Frame();
            Assert.False(GameController.instance.animatedOverlay.gameObject.activeSelf);
            Assert.False(target.activeSelf);
        }
            [Fact]
        public void UnitHelpOpensTheGuideWhoseStepsPlayTheirFights()
        {
            SetUp();
            player.Program.Run("tap UiController/_battleStart/_attackers/engineer/button");
            player.Program.Run("tap UiController/_battleStart/_unitAmountSelector/helpButton");
            Assert.True(Fullscreen.IsShowing<prefabs.battleGuide.BattleGuide>());
            var text = Hud<Text>("Fullscreen/BattleGuide/content2D/text");
            Assert.Equal(Models.i18n.Get("battleGuide.engineer.text1"), text.text);
            Assert.False(player.Program.Find("Fullscreen/BattleGuide/content2D/backButton").activeSelf);

            // A fight step: both sides stand in the guide's area and the losses count down.
            EngineHost.Wait(8);
            Assert.Equal(2, Controllers.battleGuideArea.GetComponentsInChildren<prefabs.battleGuide.BattleGuideUnit>().Length);
            player.Program.Run("tap Fullscreen/BattleGuide/content2D/enterButton");
            player.Program.Run("tap Fullscreen/BattleGuide/content2D/enterButton");
            Assert.Equal(Models.i18n.Get("battleGuide.engineer.text3"), text.text);
            Assert.True(player.Program.Find("Fullscreen/BattleGuide/content2D/guideScreens/engineer3").activeSelf);
            Assert.False(player.Program.Find("Fullscreen/BattleGuide/content2D/enterButton").activeSelf);
            // Leaving a fight step cancels its timers: part of the flow, nothing logged.
            Assert.Empty(_errors);
        }
        [Fact]
        public void BoosterWithoutChargesIsBoughtThroughItsPopupAndGoesIntoTheBattle()
        {
            SetUp(("trooper", 20));
            const string bar = "UiController/_battleStart/_booster/";
            player.Program.Run("tap " + bar + "health/button");
            Assert.True(player.Program.Find(bar + "popup").activeSelf);
            Hud<Slider>(bar + "popup/slider").value = 2;
            player.Program.Run("tap " + bar + "popup/btnSubmit");
            EngineHost.Frames(2);
            Assert.Equal(40, Models.user.coin);
            Assert.Equal(2, Models.user.boosters["health"]);
            Assert.False(player.Program.Find(bar + "popup").activeSelf);

            player.Program.Run("tap " + bar + "health/button");
            player.Program.Run("tap " + bar + "power/button");
            Assert.Equal(new[] { "power", "health" }, Hud<BoosterController>("UiController/_battleStart/_booster").GetActiveBoosters());
            player.Program.Run("tap UiController/_battleStart/_startButton");
            EngineHost.Frames(2);
            Assert.Equal(1, Models.user.boosters["health"]);
            Assert.Equal(0, Models.user.boosters["power"]);
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        /// <summary>A new player's empty defence: a type is assigned through its selector, saved, and the view left by its close button.</summary>
        [Fact]
        public void AnEmptyDefenceIsAssignedSavedAndLeft()
        {
            Boot("test-token-new");
            player.Program.Run("tap _usernameSubmit");
            player.Program.Run("tap acceptButton");
            player.Program.Run("tap UiController/_headUpDisplay/main/sidebar/defenseButton");
            EngineHost.Wait(2);
            Assert.True(Hud<Slider>("UiController/_battleDefense/defenders/trooper2/slider").interactable);
            player.Program.Run("tap UiController/_battleDefense/defenders/trooper2/button");
            Hud<Slider>("UiController/_battleDefense/unitAmountSelector/slider").value = 4;
            player.Program.Run("tap UiController/_battleDefense/unitAmountSelector/confirmButton");
            player.Program.Run("tap UiController/_battleDefense/saveButton");
            EngineHost.Frames(2);
            Assert.Equal(4, Models.town.defense.units["trooper2"]);
            Assert.True(player.Program.Find("UiController/_battleDefense/saveStateImage").activeSelf);

            player.Program.Run("tap UiController/_battleDefense/closeButton");
            EngineHost.Wait(1);
            Assert.False(player.Program.Find("UiController/_battleDefense").activeInHierarchy);
            Assert.IsType<TownController.DefaultState>(GameController.instance.current);
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        /// <summary>10 troopers (340) just beat Old Mill (330): the loss share rounded up would take all ten.</summary>
        [Fact]
        public void AWinnerKeepsAUnitAndItsReplayEndsCleanly()
        {
            SetUp(("trooper", 10));
            player.Program.Run("tap UiController/_battleStart/_startButton");
            EngineHost.Wait(40);
            Assert.Equal(21, Models.town.units["trooper"]);
            Assert.Equal(Models.i18n.Get("battleReport.victory"), Hud<Text>("Fullscreen/BattleReport/result").text);
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        /// <summary>A battle left before its end: its report comes with the next answer as a popup, and the
        /// battle reports notification opens the page, whose row opens the report.</summary>
        [Fact]
        public void AnEndedBattleSendsItsReportPopupAndTheNotificationListsIt()
        {
            SetUp(("trooper", 20));
            player.Program.Run("tap UiController/_battleStart/_startButton");
            EngineHost.Wait(3);
            var battleID = Models.map.activeBattles[1].battleID;
            player.Program.Run("tap UiController/_battlePlay/closeButton");
            player.Program.Run("tap App/feedback/closeButton");
            EngineHost.Wait(30);

            player.Program.Run("push battleReports");
            EngineHost.Wait(1);
            var screen = player.Program.Run("screen");
            Assert.Contains("App/feedback/BattleReportFeedback(Clone)/report/opponent: \"Old Mill\"", screen);
            Assert.Contains("Fullscreen/BattleReportsPageController/list/" + battleID + "/result: \"Attacked: Victory\"", screen);
            player.Program.Run("tap App/feedback/closeButton");
            player.Program.Run("tap Fullscreen/BattleReportsPageController/list/" + battleID + "/detailsButton");
            EngineHost.Wait(1);
            Assert.True(Fullscreen.IsShowing<BattleReport>());
            player.Program.Run("tap Fullscreen/BattleReport/closeButton");
            Assert.False(Fullscreen.IsShowing<BattleReport>());
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        /// <summary>Alice's quest banner opens her duel, and she attacks with 20 troopers and wins.</summary>
        private static void Duel()
        {
            // The port ship's horn shakes the town camera, which a battle in the town switches off: it sounds first.
            EngineHost.Wait(3);
            player.Program.Run("tap Controllers/_questTutorial/_button");
            EngineHost.Frames(2);
            Assert.Contains("Window/titleText: \"Duel\"", player.Program.Run("screen"));
            player.Program.Run("tap Window/content/PvPDetailsPage/attackButton");
            EngineHost.Wait(1.5f);
            player.Program.Run("tap UiController/_battleStart/_attackers/trooper/button");
            Hud<Slider>("UiController/_battleStart/_unitAmountSelector/slider").value = 20;
            player.Program.Run("tap UiController/_battleStart/_unitAmountSelector/confirmButton");
            player.Program.Run("tap UiController/_battleStart/_startButton");
            EngineHost.Frames(2);
            Assert.True(Controllers.town.battleController.battlePlay.gameObject.activeSelf);
        }

        /// <summary>The won duel completes the banner's objective "Win a duel" when it ends: the quest's next one comes
        /// with its popup, and the banner asks to collect the reward.</summary>
        [Fact]
        public void AWonDuelCompletesTheBannersQuestAndTheNextQuestComes()
        {
            Duel();
            EngineHost.Wait(35);
            // The popups wait until the report is closed.
            Assert.False(drataVio.App.instance.feedback.gameObject.activeInHierarchy);
            player.Program.Run("tap Fullscreen/BattleReport/closeButton");
            var popups = new List<string>();
            for (var f = drataVio.App.instance.feedback; f.gameObject.activeInHierarchy && popups.Count < 10; EngineHost.Frames(1))
            {
                popups.Add(string.Join(" ", f.GetComponentsInChildren<Text>().Select(t => t.text)));
                player.Program.Tap(f.closeButton.gameObject);
            }
            Assert.Contains(popups, p => p.Contains("Explore the map"));
            Assert.Equal(Models.i18n.Get("get_your_quest_reward"), Hud<Text>("Controllers/_questTutorial/_objective").text);
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }

        /// <summary>Alice's quest banner finds her duel opponent Cara (nearest in rank) and attacks her town; Cara, at her next
        /// start, gets the under-attack popup, which opens the battle; the next popup waits.</summary>
        [Fact]
        public void TheDuelAttacksAnotherPlayersTownWhoSeesTheUnderAttackPopup()
        {
            Duel();
            // Cara comes once the battle is over, so its report's popup is queued behind.
            EngineHost.Wait(60);

            Boot("test-token-cara");
            EngineHost.Wait(3);
            Assert.Contains("UnderAttackFeedback(Clone)/text: \"Cara, your town is under attack!\"", player.Program.Run("screen"));
            player.Program.Run("tap App/feedback/UnderAttackFeedback(Clone)/showButton");
            EngineHost.Wait(2);
            Assert.True(Controllers.town.battleController.battlePlay.gameObject.activeSelf);
            Assert.Equal("Alice", Hud<Text>("UiController/_battlePlay/myNamePlate/username").text);
            // The popup next in the queue waits until the battle is left.
            Assert.DoesNotContain("App/feedback/", player.Program.Run("screen"));
            Assert.True(_errors.Count == 0, string.Join("\n", _errors));
        }
}
}
