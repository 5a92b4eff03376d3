/*
 * Tests the profile, avatar and ranking pages and the achievement and avatar rules behind them.
 * Each test gets its own GameServer, boots a fresh client, names the player through ModifyUser and
 * hides the fullscreen page so the HUD is reachable. Tests change the server's World records
 * directly (achievements, coins, the hall-of-fame schedule, rank points), then drive the UI or
 * client actions and check both Models and the server record.
 */
using System;
using System.IO;
using System.Linq;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using Newtonsoft.Json.Linq;
using prefabs;
using server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J31–J33: the player's profile (achievements, avatar) and the rankings, opened from the HUD
    /// avatar, each test against its own server stand-in.
    /// </summary>
    public class ProfileTests : IDisposable
    {
        private readonly GameServer _server = new GameServer(Path.Combine(AppContext.BaseDirectory, "world.json"), 0);

        public ProfileTests()
        {
            _server.Start();
            drataVio.App.serverUrl = _server.Url.TrimEnd('/');
            // A fresh data folder, so the client starts as a new device.
            player.Boot.Scene(StartTests.NewDataFolder());
            EngineHost.Frames(2);
            new ModifyUser(null, "name", "Bjorn").Run();
            EngineHost.Frames(2);
            // Hides whatever fullscreen page the boot left open, so taps reach the HUD.
            Fullscreen.Hide();
        }

        public void Dispose() => _server.Dispose();

        private JObject ServerUser() => _server.World.players.Single(p => (int)p.user["userID"] == Models.user.userID).user;

        /// <summary>
        /// Any answer containing "error" fails the test, with the answer as the failure message.
        /// </summary>
        private static string Run(string command)
        {
            var answer = player.Program.Run(command);
            EngineHost.Frames(2);
            Assert.False(answer.Contains("error"), answer);
            return answer;
        }

        private static string Screen() => player.Program.Run("screen");

        [Fact]
        public void J31_AStageReachedShowsItsPopupAndTheAchievementsPageMarksItRead()
        {
            // Stage 0 at progress 4: the one upgrade below makes it 5, which reaches the first
            // stage ("Upgrade 5 buildings").
            ServerUser()["achievements"] = new JObject { ["2"] = new JObject { ["stage"] = 0, ["progress"] = 4, ["dtDone"] = null } };
            Run("tap farmer");
            Run("tap Window/content/BuildingUpgradePage/upgradeButton/button");
            Assert.Contains("/header: \"Builder (1)\"", Screen());
            Assert.Contains("/description: \"Upgrade 5 buildings\"", Screen());
            // 22 is the starting 20 coins plus the first stage's reward of 2 (the stage test below
            // counts 20 + 2 + 5).
            Assert.Equal(22, Models.user.coin);
            Window.Hide();
            App().feedback.Next();

            Run("tap hudAvatar");
            Assert.Contains("MyProfilePageController/unreadAchievements: \"1\"", Screen());
            Run("tap achievementsButton");
            // Opening the achievements page marks them read on both the client and the server.
            Assert.Equal(0, Models.user.numUnreadAchievements);
            Assert.Equal(0, (int)ServerUser()["numUnreadAchievements"]);
            var screen = Screen();
            Assert.Contains("left/_textTitle: \"Builder (1)\"", screen);
            // 5 / 25 is the progress against the next stage's goal.
            Assert.Contains("left/_textProgress: \"5 / 25\"", screen);
            // An achievement with no progress reads its first stage's goal ("Win 1 battles").
            Assert.Contains("_textProgress: \"0 / 1\"", screen);
            Assert.Contains("progressStagesText: \"Stages: 1 / 5\"", screen);
            Run("tap backButton");
            Assert.True(Fullscreen.IsShowing<prefabs.profile.MyProfilePageController>());
        }

        private static drataVio.App App() => drataVio.App.instance;

        [Fact]
        public void J32_TheAvatarPageChangesTheFaceAcrossSexesAndBuysATriedOnItem()
        {
            Run("tap hudAvatar");
            Run("tap avatarButton");
            Run("tap Fullscreen/AvatarPageController/avatarChange/nextButton");
            Run("tap Fullscreen/AvatarPageController/avatarChange/saveButton");
            Assert.Equal("1.8.3.0.0.0.0.0.0.1", Models.user.image);
            // The next face is a woman's: body and dress follow the sex.
            Run("tap Fullscreen/AvatarPageController/avatarChange/nextButton");
            Run("tap Fullscreen/AvatarPageController/avatarChange/saveButton");
            Assert.Equal("5.6.7.0.0.0.0.0.0.1", Models.user.image);
            // Splitting on quotes takes the price line's quoted value; changing the face costs
            // nothing.
            Assert.Equal("0", Screen().Split('\n').First(l => l.Contains("AvatarPageController/price")).Split('"')[1]);

            // Trying the helmet on shows its price; saving buys it with the coins.
            Run("tap female.helmet.1");
            // The price equals the 20 starting coins, so saving leaves 0 and the item becomes
            // owned.
            Assert.Contains("AvatarPageController/price: \"20\"", Screen());
            Run("tap Fullscreen/AvatarPageController/saveButton");
            Assert.Equal("5.6.7.0.0.9.0.0.0.1", Models.user.image);
            Assert.Equal(0, Models.user.coin);
            Assert.True(Models.user.avatarItems.ContainsKey(9));
        }

        [Fact]
        public void J33_TheHallOfFameShowsItsLeadersThenTheMonthsAndTheTabsSwitchRankings()
        {
            // The world's schedule has closed a hall of fame: last month's records.
            _server.World.all["hofAt"] = 0;
            Run("tap hudAvatar");
            Run("tap rankingsButton");
            var screen = Screen();
            Assert.Contains("RankingPageController/title: \"Hall of fame\"", screen);
            Assert.Contains("preview/leaders: \"1. Alice 12\n2. Bob 9\n3. Bjorn 0\"", screen);
            Assert.Contains("countdown: \"<color=#8CC63FFF>" + DateTime.UtcNow.ToString("MMMM").ToUpper(), screen);
            // The details list stays hidden until the preview's button is tapped.
            Assert.DoesNotContain("details/list", screen);

            Run("tap Fullscreen/RankingPageController/preview/button");
            Assert.Contains("details/list: \"1. Alice 12\n2. Bob 9\"", Screen());
            // Scrolled to its end, the list loads its next chunk (world.json's chunks are 2 rows).
            Run("select Fullscreen/RankingPageController/details/scrollRect 0");
            Assert.Contains("details/list: \"1. Alice 12\n2. Bob 9\n3. Bjorn 0\n4. Cara 0\"", Screen());
            // A past month: its records, and its name instead of the countdown.
            _server.World.players.Single(p => (string)p.user["name"] == "Alice").user["rankPoints"] = 99;
            Run("select Fullscreen/RankingPageController/details/yearMonthSelector/dropdown 1");
            screen = Screen();
            Assert.Contains("details/list: \"1. Alice 12\n2. Bob 9\"", screen);
            _server.World.players.Single(p => (string)p.user["name"] == "Alice").user["rankPoints"] = 12;
            // The countdown shows last month's name and year in capitals instead of a countdown.
            Assert.Contains("countdown: \"<color=#8CC63FFF>" + DateTime.UtcNow.AddMonths(-1).ToString("MMMM yyyy").ToUpper(), screen);

            Run("tap Fullscreen/RankingPageController/nav/groupHof");
            Assert.Contains("preview/leaders: \"1. Iron Wolves 21\n", Screen());
            // The battle ranking has neither a countdown nor a month selector.
            Run("tap Fullscreen/RankingPageController/nav/battle");
            screen = Screen();
            Assert.Contains("RankingPageController/title: \"Battle ranking\"", screen);
            Assert.Contains("details/list: \"1. Alice 12", screen);
            Assert.DoesNotContain("RankingPageController/countdown", screen);
            Assert.DoesNotContain("yearMonthSelector", screen);
            // Back on the hall of fame the details show at once, the preview was left once.
            Run("tap Fullscreen/RankingPageController/nav/hof");
            Assert.Contains("details/list: \"1. Alice 12", Screen());
        }

        /// <summary>J39: a push about another player shows his profile, with his clan.</summary>
        [Fact]
        public void J39_APlayersProfileShowsHisRankAndClan()
        {
            // A push for player 2 shows that player's rank and clan in a dialog.
            Run("push profile 2");
            Assert.Contains("Dialog/messageText: \"Rank 1, clan Iron Wolves\"", Screen());
        }

        [Fact]
        public void AvatarItemsAreSoldOnlyWhenForSaleAndPaidFor()
        {
            // Sends dot-separated item ids as a slot-to-item map. It returns "" on success and the
            // error code on failure, or null if no answer came within two frames.
            string Set(string items)
            {
                string error = null;
                new SetAvatarItems(null, items.Split('.').Select(int.Parse).ToDictionary(id => Models.con.avatarItems[id].slot, id => Models.con.avatarItems[id]))
                    .Run(r => error = "", e => error = e.error);
                EngineHost.Frames(2);
                return error;
            }
            // Item 10 isn't for sale, so a set holding it is refused.
            Assert.False(Models.con.avatarItems[10].IsBuyableOrBought());
            Assert.Equal("errAvatarItemNotAvailable", Set("1.10.3"));
            Assert.Equal("errAvatarItem", Set("1.2"));
            // With the server's coins cut to 10, a set that buys items can't be paid for.
            ServerUser()["coin"] = 10;
            Assert.Equal("errNotEnoughCoins", Set("1.2.3.4"));
            // After the refusals the image is unchanged.
            Assert.Equal("1.2.3.0.0.0.0.0.0.1", Models.user.image);
            // Moving the end date into the past makes item 4 neither buyable nor owned.
            Models.con.avatarItems[4].dtEnd = DateTime.UtcNow.AddDays(-1);
            Assert.False(Models.con.avatarItems[4].IsBuyableOrBought());
        }

        [Fact]
        public void AchievementStagesPayEachStageOnceAndClampPastTheLast()
        {
            var acv = Models.con.achievements[1];
            // Rewards for stages 0 to 4 are 0, 1, 3, 10, 10 and goals for 0 to 3 are 1, 10, 50,
            // 50. Past the last stage the values repeat.
            Assert.Equal(new[] { 0, 1, 3, 10, 10 }, Enumerable.Range(0, 5).Select(acv.GetReward));
            Assert.Equal(new[] { 1, 10, 50, 50 }, Enumerable.Range(0, 4).Select(acv.GetRequired));
            Assert.Equal("Victor (3)", acv.GetTitle(3));

            // One upgrade past two goals reaches both stages: both rewards, two unread; at the last
            // stage more progress pays nothing.
            ServerUser()["achievements"] = new JObject { ["2"] = new JObject { ["stage"] = 0, ["progress"] = 24, ["dtDone"] = null } };
            new UpgradeBuilding(null, Models.town.buildings["farmer"]).Run();
            EngineHost.Frames(2);
            Assert.Equal(2, Models.user.achievements[2].stage);
            Assert.Equal(2, Models.user.numUnreadAchievements);
            Assert.Equal(20 + 2 + 5, Models.user.coin);
            // The server town's next list is emptied before the second upgrade is started.
            _server.World.players.Single(p => (int)p.user["userID"] == Models.user.userID).town["next"] = new JArray();
            new UpgradeBuilding(null, Models.town.buildings["energy"]).Run();
            EngineHost.Frames(2);
            // Progress 26 reaches no new goal, so the coins stay at 27.
            Assert.Equal(26, Models.user.achievements[2].progress);
            Assert.Equal(27, Models.user.coin);

            // With 5 rank points, the rename's answer gives a rank progress of 50.
            ServerUser()["rankPoints"] = 5;
            new ModifyUser(null, "name", "Bjarne").Run();
            EngineHost.Frames(2);
            Assert.Equal(50, Models.user.rankProgress);
        }
    }
}
