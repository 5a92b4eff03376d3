using System.Collections.Generic;
using System.IO;
using System;
using drataVio;
using drataVio.models;
using RSG;
using scene;
using scene.transitions;
using server;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// J1/J2: the boot scene comes up through the player's boot code and the view stack runs the
    /// transitions between view states.
    /// </summary>
    public class StartTests
    {
        private class TestCamera : ACameraController
        {
            public readonly List<string> log = new List<string>();

            public override IPromise FadeOut() { log.Add("fadeOut"); return App.promiseTimer.WaitFor(0.5f); }
            public override IPromise FadeIn() { log.Add("fadeIn"); return App.promiseTimer.WaitFor(0.5f); }
            public override IPromise PanTo(CameraState state) { log.Add("pan"); return App.promiseTimer.WaitFor(1f); }
            public override void SetState(CameraState state) { log.Add("set"); }
        }

        private class TestView : AView
        {
            public TestCamera cam;
            protected override void DoInit() { }
            public override ACameraController GetCamera() { return cam; }
        }

        private class TestState : AViewState
        {
            public readonly List<string> log;
            public TestState(TestView view, List<string> log) : base(view, new CameraState()) { this.log = log; }
            protected override void DoEnter(IViewState origin) { log.Add("enter " + view.name); }
            protected override void DoLeave(IViewState target) { log.Add("leave " + view.name); }
        }

        internal static GameServer _server;

        /// <summary>
        /// Boots the scene as a new device against the server stand-in (one for all tests) and lets
        /// the start finish.
        /// </summary>
        internal static void Boot()
        {
            if (_server == null)
            {
                _server = new GameServer(Path.Combine(AppContext.BaseDirectory, "world.json"), 0);
                _server.Start();
            }
            App.serverUrl = _server.Url.TrimEnd('/');
            player.Boot.Scene(NewDataFolder());
            // The login answers in the first frame, the new player's name page (a random name) in the next.
            EngineHost.Frames(2);
        }

        public static string NewDataFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void BootShowsFirstViewAndRunsTransitionsOverTheViewStack()
        {
            Boot();
            Assert.NotNull(App.instance);
            Assert.NotNull(GameController.instance);

            var log = new List<string>();
            var town = SceneLoader.Create<TestView>("town");
            var map = SceneLoader.Create<TestView>("map");
            var started = false;
            GameController.startPromise.Then(() => started = true);
            GameController.instance.StartWith(new TestState(town, log));
            Assert.True(started);

            Transitions.FadeTo(new TestState(map, log));
            Assert.Equal(new[] { "set", "fadeOut" }, town.cam.log);
            Assert.Empty(map.cam.log);
            Assert.True(town.gameObject.activeSelf);
            EngineHost.Wait(0.6f);
            Assert.Equal(new[] { "enter town", "leave town", "enter map" }, log);
            Assert.False(town.gameObject.activeSelf);
            Assert.True(map.gameObject.activeSelf);
            Assert.Equal(new[] { "set", "fadeIn" }, map.cam.log);

            var restored = false;
            Transitions.PanTo(new TestState(map, log), () => restored = true);
            Transitions.BackInstant();
            Assert.True(restored);
            Transitions.Back(Transitions.INSTANT);
            Assert.Equal("enter town", log[log.Count - 1]);
            Assert.True(town.gameObject.activeSelf);
            Assert.False(map.gameObject.activeSelf);
        }

        [Fact]
        public void NewDeviceStartsAsNewPlayerAndTheSameDataFolderLogsTheSamePlayerInFromCache()
        {
            using var server = new GameServer(Path.Combine(AppContext.BaseDirectory, "world.json"), 0);
            server.Start();
            App.serverUrl = server.Url.TrimEnd('/');
            var data = NewDataFolder();

            player.Boot.Scene(data);
            var started = false;
            GameController.startPromise.Then(() => started = true);
            EngineHost.Frames(2);
            Assert.True(started);
            Assert.Null(Models.user.name);
            Assert.NotNull(Models.town);
            var userID = Models.user.userID;
            var textsVersion = Models.i18n.version;
            Assert.True(textsVersion > 0);

            Assert.Equal(textsVersion, Localization.TryReadFromFile().version);
            player.Boot.Scene(data);
            EngineHost.Frames(2);
            Assert.Equal(userID, Models.user.userID);
        }
    }
}
