/*
 * Drives the account flows of the client end to end. Each test gets its own GameServer seeded from
 * world.json, points App.serverUrl at it and boots the player scene on a fresh data folder. It
 * then issues tap, type and key commands through player.Program.Run, advancing two engine frames
 * after each so the request and the screen update land before the next assertion. Asserts read
 * both the client's Models and the server's World (players, mails), so a test can check that a
 * request really changed the server or lift a mailed PIN or link out of the outbox.
 */
using System;
using System.IO;
using System.Linq;
using drataVio;
using drataVio.core.actions;
using drataVio.models;
using Newtonsoft.Json.Linq;
using prefabs;
using server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J6–J11: the account pages through taps and typing, each test against its own server stand-in.
    /// </summary>
    public class AccountTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test has its own server. Start must
        /// run before Boot so that the booted scene already has this server's URL.
        /// </summary>
        private readonly GameServer _server = new GameServer(Path.Combine(AppContext.BaseDirectory, "world.json"), 0);
        /// <summary>
        /// One data folder per test instance. Boot always reuses it, so a second Boot acts as the
        /// same device restarting (J7, J9), while NewDevice takes a folder of its own.
        /// </summary>
        private readonly string _data = StartTests.NewDataFolder();

        public AccountTests()
        {
            _server.Start();
            // _server.Url ends in a slash (J8 builds the mailed link as Url +
            // "verifyEmail?code="), and the client's base address is kept without it.
            App.serverUrl = _server.Url.TrimEnd('/');
            Boot();
        }

        /// <summary>
        /// Only the fixture's server is disposed; the servers J1 makes are disposed by their own
        /// using blocks.
        /// </summary>
        public void Dispose() => _server.Dispose();

        private void Boot()
        {
            // Boots the scene on this test's folder, then two frames let the startup requests and
            // the first page settle.
            player.Boot.Scene(_data);
            EngineHost.Frames(2);
        }

        private static void NewDevice()
        {
            // A fresh folder means no saved login, so the client starts as an unknown device.
            // _data is untouched, so a later Boot goes back to the first device.
            player.Boot.Scene(StartTests.NewDataFolder());
            EngineHost.Frames(2);
        }

        private static string Run(string command)
        {
            // Unlike Run in ProfileTests, an error answer isn't failed here, since several tests
            // expect error dialogs.
            var answer = player.Program.Run(command);
            EngineHost.Frames(2);
            return answer;
        }

        /// <summary>
        /// A text dump of the visible UI, with lines such as "path: button (disabled)" that the
        /// asserts search. No frames are advanced, so it shows the state the last Run left.
        /// </summary>
        private static string Screen() => player.Program.Run("screen");

        /// <summary>
        /// activeInHierarchy counts a hint as shown only if it and all its parents are active.
        /// </summary>
        private static bool Shown(string path) => player.Program.Find(path).activeInHierarchy;

        /// <summary>
        /// The server's own record for the user the client is logged in as. Single throws if no
        /// player or several players carry that userID.
        /// </summary>
        private JObject ServerUser() => _server.World.players.Single(p => (int)p.user["userID"] == Models.user.userID).user;

        private void Named(string name)
        {
            // Sets the name through the client action directly, skipping the name page, so the HUD
            // and settings are reachable.
            new ModifyUser(null, "name", name).Run();
            EngineHost.Frames(2);
        }

        /// <summary>The HUD's settings button, then a button of the settings page.</summary>
        private static void Settings(string button)
        {
            Run("tap settingsButton");
            Run("tap " + button);
        }

        private string Pin(string login)
        {
            // Opens the login page, asks for a PIN for the given login and returns the newest
            // mail's text as the PIN. This relies on that request being the last thing that
            // mailed.
            Run("tap loginButton");
            Run("type usernameOrEmailInput " + login);
            Run("tap sendDevicePinButton");
            return (string)_server.World.mails.Last()["text"];
        }

        [Fact]
        public void J1_ASecondStartOnTheSameDeviceFindsTheServerWorldKept()
        {
            // Both servers below load world.json and share one state path inside _data, so the
            // second server starts from the world the first one left.
            var world = Path.Combine(AppContext.BaseDirectory, "world.json");
            var state = Path.Combine(_data, "server-world.json");
            // The first pass ("Bjorn") names the player and accepts the terms. The second pass
            // (null) only boots against a fresh server on the same state and device, then leaves
            // the loop.
            foreach (var name in new[] { "Bjorn", null })
                using (var server = new GameServer(world, 0, state))
                {
                    server.Start();
                    App.serverUrl = server.Url.TrimEnd('/');
                    Boot();
                    // break still disposes this server through the using block; the asserts after
                    // the loop read only the client's Models.
                    if (name == null) break;
                    Run("type _input " + name);
                    Run("tap _usernameSubmit");
                    Run("tap acceptButton");
                }
            Assert.Equal("Bjorn", Models.user.name);
            Assert.False(Fullscreen.IsShowing<NameOrLogin>());
        }

        [Fact]
        public void J6_NewPlayerPicksAFreeNameAcceptsTheTermsAndTheIntroRuns()
        {
            // A new device opens on the name page with a proposed name already typed in.
            Assert.True(Fullscreen.IsShowing<NameOrLogin>());
            Assert.Contains("NameOrLogin/_input: input \"Harald\"", Screen());

            // An existing player's name gets the taken error and keeps submit disabled.
            Run("type _input Alice");
            var screen = Screen();
            Assert.Contains("_usernameTakenError: \"This name is taken.\"", screen);
            Assert.Contains("_usernameSubmit: button (disabled)", screen);

            Run("type _input Bjorn");
            Run("tap _usernameSubmit");
            Assert.Contains("_acceptTerms/acceptButton: button", Screen());
            // The name isn't set yet: it is only saved once the terms are accepted.
            Assert.Null(Models.user.name);
            Run("tap acceptButton");

            Assert.Equal("Bjorn", Models.user.name);
            Assert.False((bool)ServerUser()["mustAcceptTerms"]);
            Assert.False(Fullscreen.IsVisible());
            Assert.True(scene.Controllers.intro.IsRunning());
            // Four seconds let the intro finish; by then the client has reported the tutorial
            // finished to the server.
            EngineHost.Wait(4);
            Assert.False(scene.Controllers.intro.IsRunning());
            Assert.True((bool)ServerUser()["tutorialFinished"]);
        }

        [Fact]
        public void NameCheckSkipsShortGeneratedAndUniquePrefixedNamesAndTheServerStillRefusesATakenOne()
        {
            // Each sex button proposes its own generated name.
            Run("tap _femaleButton");
            Assert.Contains("_input: input \"Astrid\"", Screen());
            Run("tap _maleButton");
            Assert.Contains("_input: input \"Erik\"", Screen());

            // Two letters keep submit disabled.
            Run("type _input Ab");
            Assert.Contains("_usernameSubmit: button (disabled)", Screen());

            // "Zed" begins no name, so "Zedd" is taken as free without asking, though it is taken meanwhile.
            Run("type _input Zed");
            // The name is added straight into the server's world, so the client's earlier check
            // result is now out of date.
            _server.World.NewPlayer().user["name"] = "Zedd";
            Run("type _input Zedd");
            Assert.DoesNotContain("_usernameTakenError", Screen());
            Run("tap _usernameSubmit");
            Run("tap acceptButton");
            // The server still refuses the taken name when the terms are accepted; closing the
            // dialog leaves the name unset and the name page back in front.
            Assert.Contains("Dialog/messageText: \"This name is taken.\"", Screen());
            Run("tap Dialog/yesButton");
            Assert.Null(Models.user.name);
            Assert.True(Fullscreen.IsShowing<NameOrLogin>());

            // "Al" begins Alice's name: "Alf" is asked again and is free.
            Run("type _input Al");
            Run("type _input Alf");
            Run("tap _usernameSubmit");
            Run("tap acceptButton");
            Assert.Equal("Alf", Models.user.name);
        }

        [Fact]
        public void J7_NewDeviceLogsInToItsAccountWithTheMailedPin()
        {
            // Too short a login is tinted red until it is long enough.
            Run("tap loginButton");
            Run("type usernameOrEmailInput ali");
            // The login field's colour is read from its Image component.
            var field = player.Program.Find("usernameOrEmailInput").GetComponent<UnityEngine.UI.Image>();
            Assert.Equal(UnityEngine.Color.red, field.color);
            Run("type usernameOrEmailInput alice@example.org");
            Assert.Equal(UnityEngine.Color.white, field.color);
            Run("tap sendDevicePinButton");
            // The PIN is the text of the newest mail in the server's outbox.
            var pin = (string)_server.World.mails.Last()["text"];
            Assert.True(Fullscreen.IsShowing<EnterPin>());

            // A wrong PIN shows the error dialog and keeps the PIN page after it is closed.
            Run("type pinInput 0000");
            Run("tap submitButton");
            Assert.Contains("Dialog/messageText: \"This PIN is wrong.\"", Screen());
            Run("tap Dialog/yesButton");
            Assert.True(Fullscreen.IsShowing<EnterPin>());
            Run("type pinInput " + pin);
            Run("tap submitButton");
            Assert.Equal("Alice", Models.user.name);
            Assert.False(Fullscreen.IsVisible());

            // The device stays on that account.
            Boot();
            // After the restart the device is still on the account the PIN reached.
            Assert.Equal(1, Models.user.userID);
            Assert.False(Fullscreen.IsVisible());
        }

        [Fact]
        public void LoginOrRegisterLogsAKnownEmailInAndRegistersANewOneThenAsksForVerification()
        {
            // A name is set first so the HUD and the settings are reachable.
            Named("Hakon");
            Settings("accountButton");
            Assert.Contains("loginOrRegisterButton: button (disabled)", Screen());
            Run("type emailInput alice@example.org");
            // A known address switches the button to "Log in" and shows the hint; tapping it mails
            // a PIN to that address.
            Assert.Contains("loginOrRegisterText: \"Log in\"", Screen());
            Assert.True(Shown("alreadyRegisteredHint"));
            Run("tap loginOrRegisterButton");
            Assert.True(Fullscreen.IsShowing<EnterPin>());
            Assert.Equal("alice@example.org", (string)_server.World.mails.Last()["to"]);

            // The back key closes the settings window first, then goes back to the login page.
            Run("key Escape");
            Run("key Escape");
            // An address without a full domain keeps the button disabled.
            Run("type emailInput carol@example");
            Assert.Contains("loginOrRegisterButton: button (disabled)", Screen());
            Run("type emailInput carol@example.org");
            Assert.False(Shown("alreadyRegisteredHint"));
            Assert.Contains("loginOrRegisterText: \"Register\"", Screen());
            // An unknown address registers it on this account and opens its verification.
            Run("tap loginOrRegisterButton");
            Assert.Equal("carol@example.org", Models.user.email);
            Assert.True(Fullscreen.IsShowing<VerifyEmail>());
        }

        [Fact]
        public void J8_AddTheLoginEmailThenResendOrChangeItsVerification()
        {
            Named("Dagmar");
            Settings("emailButton");
            // The button reads "Create" while the account has no e-mail.
            Assert.Contains("buttonText: \"Create\"", Screen());
            // The settings window closed as the page opened, so an Escape leaves the page.
            Assert.False(Window.IsVisible());
            // An incomplete address shows the error frame and disables sending.
            Run("type emailInput dagmar@");
            Assert.True(Shown("emailErrorFrame"));
            Assert.Contains("sendButton: button (disabled)", Screen());
            // Another account's address is refused; after the dialog the e-mail stays unset and
            // the page stays open.
            Run("type emailInput alice@example.org");
            Run("tap sendButton");
            Assert.Contains("Dialog/messageText: \"This e-mail belongs to another account.\"", Screen());
            Run("tap Dialog/yesButton");
            Assert.Null(Models.user.email);
            Assert.True(Fullscreen.IsShowing<prefabs.AddCredentials>());

            Run("type emailInput dagmar@example.org");
            Run("tap sendButton");
            // On success the page closes behind a confirmation dialog, and the account now needs
            // verification.
            Assert.Contains("Dialog/titleText: \"Login saved\"", Screen());
            Assert.False(Fullscreen.IsVisible());
            Assert.True(Models.user.needsVerification);
            Run("tap Dialog/yesButton");

            // Once the e-mail is set, the login page goes on to its verification.
            Settings("accountButton");
            Assert.Contains("VerifyEmail/emailInput: input \"dagmar@example.org\"", Screen());
            // Mails are counted so that the resend shows as exactly one more mail.
            var mails = _server.World.mails.Count;
            Run("tap changeAndResendButton");
            Assert.Equal(mails + 1, _server.World.mails.Count);
            Run("tap Dialog/yesButton");

            // Another account's address disables the button again.
            Run("type emailInput alice@example.org");
            Assert.Contains("changeAndResendButton: button (disabled)", Screen());
            Run("type emailInput dagmar@example.net");
            // A new address turns the button text into the change-and-resend label.
            Assert.Contains("changeAndResendText: \"" + Models.i18n.Get("verify.email.changeAndResend") + "\"", Screen());
            Run("tap changeAndResendButton");
            Assert.Equal("dagmar@example.net", Models.user.email);
            Assert.Equal("dagmar@example.net", (string)_server.World.mails.Last()["to"]);
            Run("tap Dialog/yesButton");

            // The mailed link, opened on the server's address, verifies it; the page sees it at its next request.
            var link = (string)_server.World.mails.Last()["text"];
            Assert.StartsWith(_server.Url + "verifyEmail?code=", link);
            // Opening the link verifies the address on the server; the client doesn't know yet, so
            // its page stays.
            new System.Net.Http.HttpClient().GetStringAsync(link).Wait();
            Assert.True(Fullscreen.IsShowing<VerifyEmail>());
            // The next tap sends a request whose answer carries the verified state, which closes
            // the page.
            Run("tap changeAndResendButton");
            Assert.False(Models.user.needsVerification);
            Assert.False(Fullscreen.IsVisible());
        }

        [Fact]
        public void J9_APlayerAskedToAcceptChangedTermsSeesTheDialogAtLoginUntilAccepted()
        {
            // This login's account must accept changed terms: after the PIN login the dialog
            // appears, and its terms button opens the terms address.
            Run("type pinInput " + Pin("carla@example.org"));
            Run("tap submitButton");
            Assert.Equal("Carla", Models.user.name);
            Assert.Contains("App/acceptTermsDialog/text", Screen());
            Run("tap App/acceptTermsDialog/termsButton");
            Assert.Equal("https://example.org/terms", Application.openedUrls.Last());

            // A restart before accepting shows the dialog again.
            Boot();
            Assert.Contains("App/acceptTermsDialog/text", Screen());
            Run("tap App/acceptTermsDialog/acceptButton");
            Assert.False((bool)ServerUser()["mustAcceptTerms"]);
            // Once accepted, the server flag is cleared and the next boot shows no dialog.
            Boot();
            Assert.DoesNotContain("acceptTermsDialog", Screen());
        }

        [Fact]
        public void ADeletedAccountIsRefusedAndTheStartShowsItsScreenWhichEscapeKeeps()
        {
            // Logging into this account ends in the deleted-account error.
            Run("type pinInput " + Pin("erna@example.org"));
            Run("tap submitButton");
            Assert.Contains("Dialog/messageText: \"" + Models.i18n.Get("errAccountDeleted") + "\"", Screen());

            // On restart the deleted-account screen is behind the dialog, and Escape doesn't leave
            // it.
            Boot();
            Run("tap Dialog/yesButton");
            Run("key Escape");
            Assert.True(Fullscreen.IsShowing<AccountDeleted>());
        }

        [Fact]
        public void J10_FacebookConnectsShowsFriendsWhoPlayMovesANewDeviceOrIsRefused()
        {
            // Alice has this login among her Facebook friends.
            Run("facebook dora");
            // The login makes a new account that is flagged as connected and still needs a name.
            Run("tap _loginWithFacebookButton");
            Assert.True(Models.user.hasFacebook);
            Assert.True(Fullscreen.IsShowing<NameOrLogin>());
            // The name page stays in front and holds the friend's popup back until the name is set.
            Assert.DoesNotContain("friendText", Screen());
            // Submitting the proposed name and accepting the terms lets the held-back friend popup
            // show.
            Run("tap _usernameSubmit");
            Run("tap acceptButton");
            Assert.Matches("friendText: \"Your friend .*Alice Smith.* plays as .*Alice.*\"", Screen());

            // A named player can't take Alice's login; a new device moves to her.
            NewDevice();
            Named("Gorm");
            Settings("accountButton");
            Run("facebook alice");
            Run("tap facebookButton");
            // A named player trying another account's login gets the other-account dialog instead.
            Assert.Contains("Dialog/titleText: \"" + Models.i18n.Get("facebookOtherAccountTitle") + "\"", Screen());
            Run("tap Dialog/yesButton");

            NewDevice();
            Run("tap _loginWithFacebookButton");
            Assert.Null(Models.user.name);
            // A nameless device that logs in with that login is offered the move, and accepting it
            // takes it onto that account.
            Run("facebook alice");
            Run("tap _loginWithFacebookButton");
            Assert.Contains("Dialog/titleText: \"" + Models.i18n.Get("facebookMigrationTitle") + "\"", Screen());
            Run("tap Dialog/yesButton");
            Assert.Equal("Alice", Models.user.name);
            Assert.False(Fullscreen.IsVisible());
        }

        [Fact]
        public void J11_SupportTicketNeedsMailMessageAndSubjectThenGoesOut()
        {
            // The support page shows the player's name.
            Named("Frida");
            Settings("supportButton");
            Assert.Contains("textUsername: \"Frida\"", Screen());

            // An incomplete sender address shows the mail error frame on send.
            Run("type inputMail frida@");
            Run("tap btnSend");
            Assert.True(Shown("mailErrorFrame"));
            Run("type inputMail frida@example.org");
            Run("tap btnSend");
            // A missing message, then a missing subject, each stop sending with their own dialog.
            Assert.Contains("Dialog/messageText: \"" + Models.i18n.Get("support.enterMessage") + "\"", Screen());
            Run("tap Dialog/yesButton");
            Run("type inputMessage My farm is gone.");
            Run("tap btnSend");
            Assert.Contains("Dialog/messageText: \"" + Models.i18n.Get("support.chooseSubject") + "\"", Screen());
            Run("tap Dialog/yesButton");

            // Choosing an entry in the category dropdown lets the ticket go out as a mail whose
            // subject starts with a fixed text and the sender's address.
            Run("select categories 3");
            Run("tap btnSend");
            var ticket = _server.World.mails.Last();
            Assert.StartsWith("ticket 49/11 from frida@example.org", (string)ticket["subject"]);
            Assert.Equal("My farm is gone.", (string)ticket["text"]);
            Assert.Contains("Dialog/titleText: \"" + Models.i18n.Get("support.page.ticket.title") + "\"", Screen());
            Run("tap Dialog/yesButton");
            // After sending, the message and the dropdown are reset.
            Assert.Contains("inputMessage: input \"\"", Screen());
            Assert.Contains("categories: dropdown 0", Screen());
        }
    }
}
