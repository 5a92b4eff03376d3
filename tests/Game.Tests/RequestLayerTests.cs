/*
 * Drives the client's request actions against a local GameServer and against a small HttpListener
 * that returns one fixed body. The tests check that answers are delivered only when
 * EngineHost.Frame runs, that error keys reach OnError and the log, and that user models are
 * applied by version. They also check that server events fire after models and before OnSuccess,
 * and that an action's button is disabled while its request is open. xUnit builds a new instance
 * per test, so each test gets a reset engine in a new temporary folder, its own started server and
 * App.serverUrl pointing at it. Dispose detaches the log hook and stops the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.core.serverEvent;
using drataVio.models;
using server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The request layer (drataVio.core) against the game server stand-in: answers are handed over
    /// in frames, error keys reach OnError, models go by version, events fire, buttons come back.
    /// </summary>
    public class RequestLayerTests : IDisposable
    {
        /// <summary>
        /// Read from the test assembly's folder; every GameServer built here loads this world,
        /// including the unstarted ones used only for their url.
        /// </summary>
        private static readonly string world = Path.Combine(AppContext.BaseDirectory, "world.json");
        /// <summary>
        /// Port 0 is passed here; the url the server reports is read after Start in the
        /// constructor.
        /// </summary>
        private readonly GameServer _server = new GameServer(world, 0);
        private readonly List<string> _log = new List<string>();

        public RequestLayerTests()
        {
            // Reset comes first so the dialog, the log hook and the server url set below belong to
            // a fresh engine rooted in a new temporary folder.
            EngineHost.Reset(Directory.CreateTempSubdirectory("request-tests").FullName);
            SceneLoader.Create<Dialog>("Dialog");
            EngineHost.Logged += OnLogged;
            _server.Start();
            // Trimmed of its trailing slash, as is every url these tests assign to App.serverUrl.
            App.serverUrl = _server.Url.TrimEnd('/');
            // Each test starts with no token storage, so requests go without a session until LogIn
            // installs one.
            SocketConnection.tokenStorage = null;
        }

        public void Dispose() { EngineHost.Logged -= OnLogged; _server.Dispose(); }

        /// <summary>
        /// Each engine log line is kept as "Type: text", so a test can assert an exact entry such
        /// as "Error: " followed by a translated key.
        /// </summary>
        private void OnLogged(LogType type, string text) { _log.Add(type + ": " + text); }

        /// <summary>A port nobody listens on.</summary>
        private static string FreeUrl() => new GameServer(world, 0).Url.TrimEnd('/');

        /// <summary>Logs this (new) device in and sends its token from then on.</summary>
        private static Login.Result LogIn()
        {
            Login.Result login = null;
            // Run only queues the request, so login stays null until the frame below delivers the
            // answer.
            new Login(DeviceIdentifier.Get().id, "").Run(r => login = r);
            EngineHost.Frame();
            // The storage is installed after the login answer, so the login request itself carries
            // no token.
            SocketConnection.tokenStorage = new DeviceTokenStorage();
            // Binds the returned token to this device so every later request sends it.
            SocketConnection.tokenStorage.MaybeUpdate(DeviceIdentifier.Get(), login.token);
            return login;
        }

        [Fact]
        public void AnswersComeInAFrameAndReachOnSuccessOrOnErrorWithTheButtonReleased()
        {
            // Logging in also fills Models.user, whose version is then zero or more.
            var login = LogIn();
            Assert.False(string.IsNullOrEmpty(login.token));
            Assert.True(Models.user.version >= 0);

            var button = SceneLoader.Create<Button>("upgrade");
            Response<DefaultResult> error = null;
            var succeeded = false;
            // An unknown building type makes the server answer the key errUnknownBuilding.
            var action = new UpgradeBuilding(new ActionButton(button), new Town.Building { type = "noSuchBuilding" });
            action.SetOnError(r => error = r).SetOnSuccess(r => succeeded = true).Run();
            // Run disables the button at once and calls no callback until a frame passes.
            Assert.False(button.interactable);
            Assert.Null(error);
            EngineHost.Frame();
            Assert.Equal("errUnknownBuilding", error.error);
            Assert.False(succeeded);
            // The button is enabled again after an error as well as after a success.
            Assert.True(button.interactable);
            // An error is also logged at Error level with its key's translated text.
            Assert.Contains("Error: " + Models.i18n.Get("errUnknownBuilding"), _log);

            // Released before the callback runs, so the callback's own setting stays.
            new ModifyUserSystem("tutorialComplete", "shop").Run();
            new SubmitReviewFeedback(new ActionButton(button), "fine").Run(r => button.interactable = false);
            EngineHost.Frame();
            Assert.False(button.interactable);
            Assert.Contains("shop", Models.user.tutorial);

            // With no session the server answers an error key; with no server it is errConnection.
            SocketConnection.tokenStorage = null;
            new TransferAllWares().Run(r => succeeded = true, r => error = r);
            EngineHost.Frame();
            Assert.Equal("errSessionInvalid", error.error);
            // The url of a server that was never started has no listener, so the connection itself
            // fails.
            App.serverUrl = FreeUrl();
            // The last callback left the button disabled; enabling it here means the check below
            // shows Run disabling it and the failure enabling it again.
            button.interactable = true;
            new SubmitReviewFeedback(new ActionButton(button), "fine").Run(r => succeeded = true, r => error = r);
            EngineHost.Frame();
            Assert.Equal("errConnection", error.error);
            Assert.True(button.interactable);
            Assert.False(succeeded);
        }

        [Fact]
        public void AnOlderModelVersionIsIgnored()
        {
            LogIn();
            var changes = 0;
            // The counter is reset after subscribing so that only the two answers below are
            // counted.
            User.ChangeHandlerSimple count = () => changes++;
            User.Changed += count;
            changes = 0;
            new ModifyUserSystem("tutorialComplete", "energy").Run();
            EngineHost.Frame();
            // One applied answer raises User.Changed exactly once.
            Assert.Equal(1, changes);
            Assert.Contains("energy", Models.user.tutorial);

            // The client holds a newer user than the server's next answer brings.
            Models.user.version += 10;
            new ModifyUserSystem("tutorialComplete", "avatar").Run();
            EngineHost.Frame();
            User.Changed -= count;
            // Neither a second Changed event nor the "avatar" flag: the whole older user model is
            // skipped, not merged.
            Assert.Equal(1, changes);
            Assert.DoesNotContain("avatar", Models.user.tutorial);
        }

        [Fact]
        public void TypedEventsFireAfterTheModelsAndUnknownOnesAreSkipped()
        {
            // The fixed answer has an empty result, a server time, an i18n model and two events,
            // the first naming a type the binder can't resolve.
            using (var canned = new Canned("{\"status\":\"ok\",\"result\":{},\"now\":\"2030-01-02T03:04:05Z\"," +
                "\"models\":{\"i18n\":{\"version\":0,\"texts\":{\"ping\":\"pong\"}}}," +
                "\"events\":[{\"$type\":\"NoSuchEvent\"},{\"$type\":\"PingEvent\",\"n\":7}]}"))
            {
                App.serverUrl = canned.url;
                // fired is static and shared by every test, so it is cleared first.
                PingEvent.fired.Clear();
                new Probe().Run(r => PingEvent.fired.Add("success"));
                // Added after Run but before the frame, so an entry ahead of it would mean a
                // callback ran synchronously.
                PingEvent.fired.Add("before frame");
                EngineHost.Frame();

                // The order shows that models are applied before events fire, since the event
                // reads "pong" from the new i18n texts, and that events fire before OnSuccess; the
                // unknown event adds nothing.
                Assert.Equal(new[] { "before frame", "7 pong", "success" }, PingEvent.fired);
                // The skipped event is reported as a warning that names its type.
                Assert.Contains(_log, l => l.StartsWith("Warning") && l.Contains("NoSuchEvent"));
                // App.ServerNow follows the answer's now field.
                Assert.Equal(2030, App.ServerNow.Year);
            }
        }

        [Fact]
        public void ACacheableRequestIsAnsweredOnceAndUnreadableAnswersReachOnError()
        {
            using (var canned = new Canned("{\"status\":\"ok\",\"result\":{}}"))
            {
                App.serverUrl = canned.url;
                var answers = 0;
                // The answer to a cacheable request is kept, so the second identical Probe is
                // answered from it without reaching the listener.
                new Probe { cacheable = true }.Run(r => answers++);
                EngineHost.Frame();
                new Probe { cacheable = true }.Run(r => answers++);
                EngineHost.Frame();
                Assert.Equal(2, answers);
                // hits counts only the requests the listener actually served.
                Assert.Equal(1, canned.hits);

                // The listener thread reads body on every request, so this change applies to the
                // next answer.
                canned.body = "<html>";
                Response<DefaultResult> error = null;
                // Not cacheable, so this request reaches the listener and gets the unreadable
                // body.
                new Probe().Run(r => answers++, r => error = r);
                EngineHost.Frame();
                // An answer that can't be parsed becomes errServer, and OnSuccess isn't called.
                Assert.Equal("errServer", error.error);
                Assert.Equal(2, answers);
            }
        }

        /// <summary>
        /// Resolved from the "$type" name through the binder in Probe; Fire records n with the
        /// current i18n text for "ping", so its output shows whether models were applied first.
        /// </summary>
        public sealed class PingEvent : IServerEvent
        {
            public static readonly List<string> fired = new List<string>();
            public int n;
            public void Fire() => fired.Add(n + " " + Models.i18n.Get("ping"));
        }

        /// <summary>
        /// A minimal action posting to "probe" with one field; its binder resolves event types from
        /// this test assembly, and cacheable sets IsCacheable per instance.
        /// </summary>
        private sealed class Probe : AbstractAction<DefaultResult>
        {
            public bool cacheable;
            public Probe() : base("probe") { AddField("n", 1); }
            public override SerializationBinder GetBinder() => new ServerEventBinder(typeof(PingEvent).Assembly);
            protected override bool IsCacheable() => cacheable;
        }

        /// <summary>Answers every request with one fixed body.</summary>
        private sealed class Canned : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// Takes a free url from an unstarted GameServer.
            /// </summary>
            public readonly string url = FreeUrl();
            public string body;
            public int hits;

            public Canned(string answer)
            {
                body = answer;
                // HttpListener prefixes must end with a slash.
                _listener.Prefixes.Add(url + "/");
                _listener.Start();
                // A background thread, so it never keeps the test process alive; it serves one
                // request at a time, writing the current body and closing the response.
                new Thread(() =>
                {
                    HttpListenerContext context;
                    while ((context = Next()) != null)
                    {
                        // Interlocked because the test thread reads hits while this thread
                        // increments it.
                        Interlocked.Increment(ref hits);
                        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            private HttpListenerContext Next()
            {
                // GetContext throws once Dispose closes the listener, and the null returned then
                // ends the serving loop.
                try { return _listener.GetContext(); } catch (Exception) { return null; }
            }

            public void Dispose() => _listener.Close();
        }
    }
}
