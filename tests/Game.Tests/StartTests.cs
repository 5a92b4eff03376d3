using System.IO;
using System;
using drataVio;
using drataVio.models;
using drataVio.town;
using prefabs;
using scene;
using server;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// J1: the boot scene comes up through the player's boot code, shows the town and a new
    /// player's name page, and the same device logs the same player in again.
    /// </summary>
    public class StartTests
    {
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
            Assert.IsType<TownController.DefaultState>(GameController.instance.current);
            Assert.True(UnityEngine.Object.FindObjectOfType<NameOrLogin>().gameObject.activeInHierarchy);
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
