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
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J28–J30: the clan screen from the HUD's clan button against the game server stand-in, whose
    /// world holds the clan "Iron Wolves" (Alice its boss, Bob a member).
    /// </summary>
    public class ClanTests : IDisposable
    {
        private const string Page = "Fullscreen/GroupPageController/";
        private readonly GameServer _server = new GameServer(Path.Combine(AppContext.BaseDirectory, "world.json"), 0);

        public ClanTests()
        {
            _server.Start();
            App.serverUrl = _server.Url.TrimEnd('/');
            // The client's models outlive a test: this world's schedule replaces the last one's.
            if (Models.all != null) Models.all.version = 0;
        }

        public void Dispose() { _server.Dispose(); }

        /// <summary>The boot scene as a new player (or, with a token, as the world's player), its name
        /// page put away, and the clan screen opened by the HUD's button.</summary>
        private static void OpenClanScreen(string token = null)
        {
            player.Boot.Scene(StartTests.NewDataFolder());
            EngineHost.Frames(3);
            if (token != null) LogIn(token);
            Fullscreen.Hide();
            Run("tap groupButton");
        }

        private static void LogIn(string token)
        {
            new Login(DeviceIdentifier.Get().id, token).Run(r => {
                SocketConnection.tokenStorage = new DeviceTokenStorage();
                SocketConnection.tokenStorage.MaybeUpdate(DeviceIdentifier.Get(), r.token);
            });
            EngineHost.Frame();
        }

        private static void Run(string command)
        {
            Assert.DoesNotContain("error", player.Program.Run(command));
            EngineHost.Wait(1);
        }

        private static string Screen() => player.Program.Run("screen");

        [Fact]
        public void J28_APlayerCreatesAClanEditsItsFieldsAndEmblemAndDeletesIt()
        {
            OpenClanScreen();
            Run("tap createTab");
            Run("type " + Page + "createPage/editForm/nameInput Sea Hawks");
            Run("type " + Page + "createPage/editForm/tagInput SH");
            Run("type " + Page + "createPage/editForm/profileTextInput We sail.");
            Run("tap " + Page + "createPage/createButton");
            Assert.True(Models.user.hasGroup);
            Assert.Contains("title: \"Sea Hawks [SH]\"", Screen());
            Assert.Contains("myGroupPage/profileInputField: input \"We sail.\"", Screen());

            Run("type " + Page + "myGroupPage/tagInputField SHK");
            Run("tap tagSubmitButton");
            Assert.Equal("SHK", Models.group.tag);
            Assert.Contains("title: \"Sea Hawks [SHK]\"", Screen());
            Assert.Equal("SHK", (string)_serverGroup("Sea Hawks")["tag"]);

            var image = Models.group.image;
            Assert.Contains("myGroupPage/saveButton: button (disabled)", Screen());
            Run("tap " + Page + "myGroupPage/logoEditor/shieldColorLayer/nextButton");
            Run("tap " + Page + "myGroupPage/saveButton");
            Assert.NotEqual(image, Models.group.image);
            Assert.Equal(image.Split('.')[0], Models.group.image.Split('.')[0]);

            Run("tap " + Page + "myGroupPage/deleteButton");
            Assert.Contains("Dialog/titleText: \"Delete clan\"", Screen());
            Run("tap Dialog/yesButton");
            Assert.False(Models.user.hasGroup);
            Assert.False(Fullscreen.IsVisible());
            Assert.Null(_serverGroup("Sea Hawks"));
        }

        /// <summary>
        /// Cara's clan of three registers on the clan war region's page; at the world's schedule the
        /// war against the registered Iron Wolves starts and its sectors show; a won sector counts for
        /// the clan; the wars tab lists the war, its overview shows the figures, its details the members.
        /// </summary>
        [Fact]
        public void J27_J30_AClanRegistersTheWarStartsAWonSectorCountsAndTheWarsTabShowsIt()
        {
            // The war's end comes past the world's coin offer, which the next tests' models would keep.
            _server.World.payment.Remove("offerAt");
            player.Boot.Scene(StartTests.NewDataFolder());
            EngineHost.Frames(3);
            LogIn("test-token-cara");
            Fullscreen.Hide();
            Run("tap toggleMapButton");
            Run("tap Controllers/_map/groupWarRegion/region");
            Run("tap App/feedback/closeButton");
            Assert.DoesNotContain("notAvailableDisplay", Screen());
            Run("tap registerButton");
            Assert.Contains("regText: \"Registered by <color=#2F8FD8FF><b>Cara</b>", Screen());
            Run("tap Window/closeButton");

            EngineHost.Wait(600);
            Run("tap Controllers/_map/groupWarRegion/region");
            Assert.IsType<MapState.GroupWar>(GameController.instance.current);
            Run("tap groupWarSector1");
            Assert.Contains("GroupWarSectorDetailsPage/units: \"4 Guard\"", Screen());
            Run("tap Window/content/GroupWarSectorDetailsPage/attackButton");
            Run("tap UiController/_battleStart/_attackers/trooper/button");
            Run("select UiController/_battleStart/_unitAmountSelector/slider 20");
            Run("tap UiController/_battleStart/_unitAmountSelector/confirmButton");
            Run("tap UiController/_battleStart/_startButton");
            EngineHost.Wait(20);
            Assert.Contains("defenderName: \"Clan sector 2\"", Screen());
            Run("key Escape");
            Run("tap App/feedback/closeButton");

            Run("tap groupButton");
            Run("tap warsTab");
            Assert.Contains("prefab(Clone)/opponentName: \"Iron Wolves\"", Screen());
            Assert.Contains("prefab(Clone)/score: \"20 : 0\"", Screen());
            Assert.Contains("prefab(Clone)/resultText: \"Active\"", Screen());
            Run("tap " + Page + "warsPage/listScroller/content/prefab(Clone)/result");
            Assert.Contains("GroupWarOverviewPageController/myScore: \"20\"", Screen());
            Assert.Contains("GroupWarOverviewPageController/opponentName: \"Iron Wolves\"", Screen());
            Assert.Contains("mostPoints/playerName: \"Cara\"", Screen());
            // At the war's end the page reloads it, and its duration stays the war's length.
            var step = EngineHost.frameStep;
            try { EngineHost.frameStep = 1f; EngineHost.Wait(3600); }
            finally { EngineHost.frameStep = step; }
            Assert.Contains("GroupWarOverviewPageController/duration: \"(1:00:00)\"", Screen());
            Assert.Contains("GroupWarOverviewPageController/myResult: image en", Screen());
            Run("tap detailsButton");
            Assert.Contains("GroupWarDetailsPageController/myMembers/entryPrefab(Clone)/memberName: \"Cara\"", Screen());
        }

        private Newtonsoft.Json.Linq.JObject _serverGroup(string name) => _server.World.groups.Values.FirstOrDefault(g => (string)g["name"] == name);

        [Fact]
        public void J29_TheSearchListsTheClansWhoseNameOrTagHoldsTheTerm()
        {
            OpenClanScreen();
            Assert.Contains("groupName: \"Iron Wolves [IW]\"", Screen());
            Assert.Contains("members: \"2\"", Screen());
            Run("type " + Page + "searchPage/searchInput hawks");
            Run("tap " + Page + "searchPage/searchButton");
            Assert.Contains("noDataHint: \"No clan found.\"", Screen());
            Assert.DoesNotContain("groupName", Screen());
            Run("type " + Page + "searchPage/searchInput iw");
            Run("tap " + Page + "searchPage/searchButton");
            Assert.Contains("groupName: \"Iron Wolves [IW]\"", Screen());
        }

        /// <summary>The tabs fit the player: a member can't open the create page, a player without a clan not
        /// the own clan's.</summary>
        [Fact]
        public void TheClanScreenOpensOnTheOwnClanAndKeepsTabsThatDontFit()
        {
            OpenClanScreen("test-token-bob");
            Assert.Contains("title: \"Iron Wolves [IW]\"", Screen());
            Run("tap createTab");
            Assert.False(player.Program.Find(Page + "createPage").activeSelf);
            Run("tap searchTab");
            Assert.True(player.Program.Find(Page + "searchPage").activeSelf);
        }

        /// <summary>Names 3–31 and tags 2–4 characters, both free; only the boss deletes, a plain member
        /// edits nothing; a clan member can't found another.</summary>
        [Fact]
        public void TheServerChecksLengthsFreeNamesAndRights()
        {
            EngineHost.Reset(StartTests.NewDataFolder());
            EngineHost.gameAssembly = typeof(App).Assembly;
            SceneLoader.Create<Dialog>("Dialog");
            SocketConnection.tokenStorage = null;
            var errors = new List<string>();
            void Try<T>(AbstractAction<T> action) where T : AResult
            {
                action.Run(_ => errors.Add("ok"), r => errors.Add(r.error));
                EngineHost.Frame();
            }

            LogIn("test-token-bob");
            Try(new ModifyGroup(new ActionButton(), "motd", "Hi"));
            Try(new DeleteGroup(new ActionButton()));
            Try(new CreateGroup(new ActionButton(), "Sea Hawks", "SH", "", "1.2.3"));
            LogIn("test-token-alice");
            Try(new ModifyGroup(new ActionButton(), "name", "IW"));
            Try(new ModifyGroup(new ActionButton(), "tag", "HAWKS"));
            Try(new ModifyGroup(new ActionButton(), "image", "1.2.10"));
            Try(new ModifyGroup(new ActionButton(), "name", "Iron Wolves"));
            Try(new ModifyGroup(new ActionButton(), "tag", "iw"));
            Try(new ModifyGroup(new ActionButton(), "motd", "Hold the line."));
            Assert.Equal(new[] { "group.errNoRight", "group.errNoRight", "errAlreadyInGroup", "group.create.nameLengthError",
                "group.create.tagLengthError", "errInvalidValue", "ok", "ok", "ok" }, errors);
            Assert.Equal("Hold the line.", Models.group.motd);
        }
    }
}
