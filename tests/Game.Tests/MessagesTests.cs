using System.Collections.Generic;
using System.Linq;
using battle;
using drataVio;
using drataVio.models;
using drataVio.tutorial;
using Newtonsoft.Json.Linq;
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
    /// J34–J36: the news page, the server-event popups and the tutorial hints, on a new player
    /// booted against the server stand-in.
    /// </summary>
    public class MessagesTests
    {
        private static Player ServerPlayer()
        {
            return StartTests._server.World.players.Single(p => (int)p.user["userID"] == Models.user.userID);
        }

        /// <summary>The popup on screen, or null when the queue shows none.</summary>
        private static AbstractFeedback Shown()
        {
            var feedback = App.instance.feedback;
            return feedback.gameObject.activeInHierarchy ? feedback.GetComponentsInChildren<AbstractFeedback>().SingleOrDefault() : null;
        }

        /// <summary>Attacks Bandit Camp (3 trooper2) with 10 troopers through the battle set-up, wins and leaves the battle.</summary>
        private static void WinAtBanditCamp()
        {
            var camp = new BattleTargetModel(0, new NpcProfile { name = "Bandit Camp", faction = "regional", region = 1 },
                new Dictionary<string, int> { ["trooper2"] = 3 }, new Dictionary<string, int> { ["trooper2"] = 0 }, "");
            Transitions.FadeTo(Controllers.battle.GetBattleStart(camp));
            EngineHost.Wait(1.5f);
            player.Program.Run("tap UiController/_battleStart/_attackers/trooper/button");
            player.Program.Find("UiController/_battleStart/_unitAmountSelector/slider").GetComponent<Slider>().value = 10;
            player.Program.Run("tap UiController/_battleStart/_unitAmountSelector/confirmButton");
            player.Program.Run("tap UiController/_battleStart/_startButton");
            EngineHost.Frames(2);
            player.Program.Run("tap UiController/_battlePlay/closeButton");
            EngineHost.Frames(2);
        }

        [Fact]
        public void AWonBattleRaisesTheRankTwiceAndEachRankUpPopupShowsInTurn()
        {
            StartTests.Boot();
            Fullscreen.Hide();
            // One point short of rank 3 (con.ranks 10 and 50): the win's point passes both.
            ServerPlayer().user["rankPoints"] = 49;
            WinAtBanditCamp();

            var popup = Assert.IsType<RankUpFeedback>(Shown());
            Assert.Equal(Models.i18n.Get("rankUp.header", "rank", 2), popup.header.text);
            Assert.Equal("40", popup.reward.text);
            player.Program.Tap(App.instance.feedback.closeButton.gameObject);
            Assert.Equal(Models.i18n.Get("rankUp.header", "rank", 3), Assert.IsType<RankUpFeedback>(Shown()).header.text);
            player.Program.Tap(App.instance.feedback.closeButton.gameObject);
            // The first win also reaches the first stage of the battles-won achievement.
            Assert.Equal("Victor (1)", Assert.IsType<AchievementFeedback>(Shown()).header.text);
            player.Program.Tap(App.instance.feedback.closeButton.gameObject);
            Assert.Null(Shown());
            Assert.Equal(3, Models.user.rank);
        }

        /// <summary>Past iteration 20 the challenge opens; then each defender a won battle beats is a challenge point,
        /// and con.challengeRankPoints' first 10 raise the challenge rank.</summary>
        [Fact]
        public void TheChallengeOpensPastIteration20AndBeatenDefendersRaiseItsRank()
        {
            StartTests.Boot();
            Fullscreen.Hide();
            ServerPlayer().user["iteration"] = 21;
            ServerPlayer().user["challengePoints"] = 7;
            WinAtBanditCamp();
            EngineHost.Wait(20);
            var popups = new List<AbstractFeedback>();
            for (var f = Shown(); f != null && popups.Count < 10; f = Shown())
            {
                popups.Add(f);
                player.Program.Tap(App.instance.feedback.closeButton.gameObject);
            }
            Assert.Contains(popups, f => f is UnlockChallengeFeedback);
            Assert.Equal("1", popups.OfType<ChallengeRankUpFeedback>().Single().rankText.text);
        }

        [Fact]
        public void TheNewsFlashOfTheStartShowsTheNewsAsRichTextWithItsLinkedImageAndMarksItRead() => WithNews(NewsFlashOfTheStart);

        /// <summary>Runs a start with the news out, as the server's own start publishes it; a last start takes
        /// the news back, so the models that the next tests start with have none.</summary>
        private static void WithNews(System.Action start)
        {
            StartTests.Boot();
            var all = StartTests._server.World.all;
            var latest = all["latestNews"];
            StartTests._server.World.PublishNews();
            try { start(); } finally { all["latestNews"] = latest; all["version"] = (int)all["version"] + 1; StartTests.Boot(); }
        }

        private static void NewsFlashOfTheStart()
        {
            var device = StartTests.NewDataFolder();
            player.Boot.Scene(device);
            EngineHost.Frames(2);
            Assert.True(Models.user.NewsUnread());
            Feedback.AddFeedbackMessage("after the news", scene.audio.Sound.FEEDBACK);
            // The start queued the news flash behind the name page.
            Fullscreen.Hide();
            EngineHost.Frames(2);

            var page = Object.FindObjectOfType<NewsPageController>();
            Assert.True(Fullscreen.IsShowing<NewsPageController>());
            Assert.Equal("Spring is here", page.newsHeader.text);
            var texts = page.newsContent.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
            Assert.Equal(new[] { "\nThe <b>markets</b> are open & busy.\n<color=#ff0000>Hurry</color>, <i>traders</i>!\n  - Amber\n  - Iron\n" }, texts);
            var image = page.newsContent.GetComponentInChildren<NewsImage>();
            Assert.Equal(StartTests._server.Url + "news.png", image.imageUrl);
            Assert.Equal(new Vector2(200, 100), ((RectTransform)image.image.transform).sizeDelta);
            // The picture is loaded: the server's placeholder, 200 by 100.
            Assert.Equal((200, 100), (image.image.texture.width, image.image.texture.height));
            Assert.Equal("https://example.org/market", image.linkUrl);
            Assert.False(Models.user.NewsUnread());

            // The page is feedback: closing it shows the next popup of the queue.
            Assert.Null(Shown());
            page.OnCloseClick();
            EngineHost.Frames(1);
            Assert.IsType<MessageFeedback>(Shown());

            // The next start of the same device: the news is read, so it doesn't show again.
            player.Boot.Scene(device);
            EngineHost.Frames(2);
            Fullscreen.Hide();
            EngineHost.Frames(2);
            Assert.False(Fullscreen.IsShowing<NewsPageController>());
        }

        [Fact]
        public void TheGroupWarRegionShowsTheHintForAPlayerWithoutClanAndSkipsTheClanOne()
        {
            StartTests.Boot();
            Fullscreen.Hide();
            Controllers.map.OpenGroupWarRegion();
            var hint = Assert.IsType<TutorialFeedback>(Shown());
            Assert.Equal(Models.i18n.Get("tutorial.step.groupWarSector.solo"), hint.text.text);
            player.Program.Tap(hint.guideButton.gameObject);
            Assert.Null(Shown());
        }

        [Fact]
        public void TheProfileHintShowsWhenTheProfileOpensIsRecordedByTheServerAndNotShownAgain()
        {
            StartTests.Boot();
            Fullscreen.Hide();
            player.Program.Run("tap hudAvatar");
            EngineHost.Frames(1);
            Assert.Equal(Models.i18n.Get("tutorial.step.profile"), Assert.IsType<TutorialFeedback>(Shown()).text.text);
            Assert.Contains("profile", ServerPlayer().user["tutorial"].Values<string>());
            player.Program.Tap(App.instance.feedback.closeButton.gameObject);
            Fullscreen.Hide();
            player.Program.Run("tap hudAvatar");
            EngineHost.Frames(1);
            Assert.Null(Shown());
        }

        [Fact]
        public void TheQuestBannerShowsTheFirstTrackedQuestAndItsButtonOpensTheObjectivesPage() => WithNews(QuestBannerOfANewPlayer);

        private static void QuestBannerOfANewPlayer()
        {
            // The banner hides at the news read during the new player's intro and shows again when its end is told.
            player.Boot.Scene(StartTests.NewDataFolder());
            EngineHost.Frames(2);
            player.Program.Run("tap _usernameSubmit");
            player.Program.Run("tap acceptButton");
            player.Program.Run("key Escape");
            EngineHost.Wait(4);
            var banner = Controllers.questTutorial;
            Assert.True(banner.gameObject.activeInHierarchy);
            var texts = banner.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
            Assert.Equal(new[] { "First steps", "Upgrade your town hall" }, texts);
            player.Program.Tap(banner.GetComponentInChildren<Button>().gameObject);
            EngineHost.Frames(1);
            Assert.True(Window.IsVisible());
            Assert.Equal(Models.i18n.Get("building.main.name"), Object.FindObjectOfType<BuildingUpgradePage>().GetTitle());

            // The upgrade done completes the quest: the next one's popup, and the book to track it.
            player.Program.Run("tap Window/content/BuildingUpgradePage/upgradeButton/button");
            Window.Hide();
            EngineHost.Wait(61);
            player.Program.Run("tap Controllers/_town/farmer/BuildingSigns(Clone)/resourceSign");
            EngineHost.Frames(2);
            Assert.Equal("Grow your town", Assert.IsType<QuestFeedback>(Shown()).header.text);
            Assert.Equal(new[] { "First steps", Models.i18n.Get("get_your_quest_reward") }, banner.GetComponentsInChildren<Text>().Select(t => t.text).ToArray());
            player.Program.Tap(banner.GetComponentInChildren<Button>().gameObject);
            Assert.True(Fullscreen.IsShowing<Quests>());
            Assert.Equal("[x] Upgrade your town hall", player.Program.Find("Fullscreen/Quests/quest20/objectives").GetComponent<Text>().text);
            player.Program.Run("tap Fullscreen/Quests/quest21/trackButton");
            EngineHost.Frames(2);
            Assert.Equal(new[] { "Grow your town", "Build a fishery" }, banner.GetComponentsInChildren<Text>().Select(t => t.text).ToArray());

            // The fishery built, the banner opens the training page, whose hint asks for training grounds.
            Fullscreen.Hide();
            player.Program.Tap(banner.GetComponentInChildren<Button>().gameObject);
            player.Program.Run("tap Window/content/BuildingUpgradePage/upgradeButton/button");
            Window.Hide();
            EngineHost.Wait(25);
            while (Shown() != null)
                player.Program.Run("tap App/feedback/closeButton");
            player.Program.Tap(banner.GetComponentInChildren<Button>().gameObject);
            Assert.True(Fullscreen.IsShowing<Training>());
            Assert.Equal(Models.i18n.Get("tutorial.step.noTrainingGrounds"), Assert.IsType<TutorialFeedback>(Shown()).text.text);
        }
    }
}
