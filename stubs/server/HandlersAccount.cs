// Game server stand-in: the account actions (name, terms, login e-mail, device PIN, Facebook, support).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace server
{
    public sealed partial class Handlers
    {
        private static readonly Dictionary<string, string[]> Names = new Dictionary<string, string[]>
        {
            ["male"] = new[] { "Harald", "Erik", "Olaf", "Sven", "Ragnar", "Leif" },
            ["female"] = new[] { "Astrid", "Freya", "Ingrid", "Sigrid", "Thora", "Gudrun" },
        };
        private readonly Dictionary<string, int> _rolls = new Dictionary<string, int>();
        private readonly Dictionary<string, Player> _pins = new Dictionary<string, Player>();

        private static string S(JObject user, string key) => (string)user[key] ?? "";
        private bool NameTaken(string name) => w.players.Any(p => string.Equals(S(p.user, "name"), name, StringComparison.OrdinalIgnoreCase));
        private Player ByEmail(string email) => w.players.FirstOrDefault(p => string.Equals(S(p.user, "email"), email, StringComparison.OrdinalIgnoreCase));
        private static bool IsEmail(string s) => Regex.IsMatch(s, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        private void Mail(string to, string subject, string text)
        {
            w.mails.Add(new JObject { ["to"] = to, ["subject"] = subject, ["text"] = text });
            Console.Error.WriteLine("server: mail to " + to + ": " + subject + ": " + text);
        }

        /// <summary>Each call gives the next free name of the list for that sex, with a number once all are taken.</summary>
        private void GetRandomName(Call c)
        {
            Check(Names.TryGetValue(c.F("sex"), out var names), "errInvalidValue");
            var key = c.player.token + c.F("sex");
            _rolls.TryGetValue(key, out int roll);
            for (int i = 0; ; i++, roll++)
            {
                var name = names[roll % names.Length] + (i < names.Length ? "" : (100 + i).ToString());
                if (NameTaken(name)) continue;
                _rolls[key] = roll + 1;
                c.result["name"] = name;
                return;
            }
        }

        /// <summary>uniquePrefix: no player's name even begins with it, so longer names that do are free too.</summary>
        private void CheckNameExists(Call c)
        {
            var name = c.F("name").Trim();
            c.result["nameExists"] = NameTaken(name);
            c.result["uniquePrefix"] = !w.players.Any(p => S(p.user, "name").StartsWith(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The keys the player may set on the user: the name (3 to 31 characters, not taken). The
        /// client sends a new player's name only once the terms panel is accepted, which this records.</summary>
        private void ModifyUser(Call c)
        {
            Check(c.F("key") == "name", "errInvalidKey");
            var name = c.F("value").Trim();
            Check(name.Length >= 3 && name.Length <= 31, "errNameLength");
            Check(!NameTaken(name) || S(c.player.user, "name") == name, "errNameExists");
            c.player.user["name"] = name;
            c.player.user["mustAcceptTerms"] = false;
            c.Changed("user");
        }

        private void ReportTutorialFinished(Call c)
        {
            c.player.user["tutorialFinished"] = true;
            c.Changed("user");
        }

        private void AcceptTerms(Call c)
        {
            c.player.user["mustAcceptTerms"] = false;
            c.Changed("user");
        }

        /// <summary>uniquePrefix: no account's e-mail even begins with it.</summary>
        private void CheckEmailExists(Call c)
        {
            var email = c.F("email").Trim();
            Check(IsEmail(email), "errInvalidEmail");
            c.result["emailExists"] = ByEmail(email) != null;
            c.result["uniquePrefix"] = !w.players.Any(p => S(p.user, "email").StartsWith(email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Sets the login e-mail, not yet verified, and mails the verification link.</summary>
        private void SetEmail(Call c, string email)
        {
            Check(IsEmail(email), "errInvalidEmail");
            var owner = ByEmail(email);
            Check(owner == null || owner == c.player, "errEmailExists");
            c.player.user["email"] = email;
            c.player.user["hasEmail"] = true;
            c.player.user["needsVerification"] = true;
            c.Changed("user");
            MailLink(c.player);
        }

        /// <summary>Mails a new verification link, on the server's own address, to the player's e-mail.</summary>
        private void MailLink(Player p)
        {
            p.emailCode = Guid.NewGuid().ToString("N");
            Mail(S(p.user, "email"), "verify your e-mail", w.url + "verifyEmail?code=" + p.emailCode);
        }

        /// <summary>The mailed link: the e-mail is verified, and the player's next answer brings the changed user.</summary>
        private void VerifyEmail(Call c)
        {
            var player = w.players.FirstOrDefault(p => p.emailCode != null && p.emailCode == c.F("code"));
            Check(player != null, "errInvalidValue");
            player.emailCode = null;
            player.user["needsVerification"] = false;
            player.changed.Add("user");
            c.result["email"] = player.user["email"];
        }

        private void AddCredentials(Call c) => SetEmail(c, c.F("email").Trim());

        /// <summary>Mails the link again; a different address replaces the unverified one first.</summary>
        private void ResendEmailVerification(Call c)
        {
            Check((bool?)c.player.user["needsVerification"] == true, "errAlreadyVerified");
            var email = c.F("email").Trim();
            if (email != S(c.player.user, "email")) SetEmail(c, email);
            else MailLink(c.player);
        }

        /// <summary>Mails a PIN to the account of that name or e-mail.</summary>
        private void SendDevicePin(Call c)
        {
            var login = c.F("usernameOrEmail").Trim();
            var account = ByEmail(login) ?? w.players.FirstOrDefault(p => string.Equals(S(p.user, "name"), login, StringComparison.OrdinalIgnoreCase));
            Check(account != null && S(account.user, "email") != "", "errAccountNotFound");
            var pin = (1000 + ((int)account.user["userID"] * 7919 + _pins.Count * 37) % 9000).ToString();
            _pins[pin] = account;
            Mail(S(account.user, "email"), "your PIN", pin);
        }

        /// <summary>This device leaves its player (dropped if it has no name yet) for the account.</summary>
        private void MoveDevice(Call c, Player account)
        {
            if (account == c.player) return;
            var token = c.player.token;
            if (S(c.player.user, "name") == "") w.players.Remove(c.player);
            else c.player.token = Guid.NewGuid().ToString("N");
            account.devices.Add(token);
            c.player = account;
            c.result["token"] = token;
            c.result["userID"] = account.user["userID"];
        }

        private void AddDeviceWithPin(Call c)
        {
            Check(_pins.Remove(c.F("pin").Trim(), out var account), "errWrongPin");
            MoveDevice(c, account);
        }

        /// <summary>The stand-in takes the access token as the Facebook user's id. A login of another
        /// player: "migration" while this player has no name yet, else "otherAccount".</summary>
        private void AddCredentialsFacebook(Call c)
        {
            var fb = c.F("accessToken");
            Check(fb != "", "errInvalidValue");
            var owner = w.players.FirstOrDefault(p => S(p.user, "facebookID") == fb);
            if (owner != null && owner != c.player)
            {
                c.result["accountStatus"] = S(c.player.user, "name") == "" ? "migration" : "otherAccount";
                return;
            }
            c.player.user["facebookID"] = fb;
            c.player.user["hasFacebook"] = true;
            c.Changed("user");
            c.result["accountStatus"] = "connected";
            // Players who have this login among their Facebook friends are new friends in the game.
            foreach (var friend in w.players.Where(p => p != c.player && p.user["facebookFriends"] is JArray f && f.Any(x => (string)x == fb)))
                c.Event("NewFacebookFriendEvent", new JObject
                {
                    ["profile"] = new JObject { ["$type"] = "UserProfile", ["userID"] = friend.user["userID"], ["name"] = friend.user["name"], ["image"] = friend.user["image"] },
                    ["portalUserID"] = friend.user["facebookID"], ["firstName"] = friend.user["facebookName"], ["lastName"] = ""
                });
        }

        private void AddDeviceWithFacebook(Call c)
        {
            var owner = w.players.FirstOrDefault(p => S(p.user, "facebookID") == c.F("accessToken"));
            Check(owner != null && c.F("accessToken") != "", "errFacebookNotConnected");
            MoveDevice(c, owner);
        }

        /// <summary>A ticket needs a reply address, a subject and a message; it goes to support by mail.</summary>
        private void RequestSupport(Call c)
        {
            Check(IsEmail(c.F("mail").Trim()), "errInvalidEmail");
            Check(c.I("catID") > 0 && c.I("subID") > 0, "errInvalidValue");
            Check(c.F("message").Trim() != "", "errFeedbackEmpty");
            Mail("support", "ticket " + c.I("catID") + "/" + c.I("subID") + " from " + c.F("mail").Trim() + ", user " + c.player.user["userID"], c.F("message"));
        }
    }
}
