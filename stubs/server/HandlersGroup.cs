// Game server stand-in: the clan actions (create, modify, delete, search).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace server
{
    public sealed partial class Handlers
    {
        private const int EditGroupRight = 0x04, DeleteGroupRight = 0x10;

        /// <summary>A player without a clan founds one with a free name and tag and becomes its boss.</summary>
        private void CreateGroup(Call c)
        {
            Check(!(bool)c.player.user["hasGroup"], "errAlreadyInGroup");
            string name = GroupValue(null, "name", c.F("name")), tag = GroupValue(null, "tag", c.F("tag"));
            int id = w.NextID();
            var me = Profile(c.player);
            me["groupRank"] = 1;
            me["online"] = true;
            me["applicant"] = false;
            me.Remove("$type");
            // The version starts above any clan version the client may still hold.
            w.groups[id] = new JObject
            {
                ["version"] = w.NextID(), ["groupID"] = id, ["name"] = name, ["tag"] = tag,
                ["image"] = GroupValue(null, "image", c.F("image")), ["profileText"] = GroupValue(null, "profileText", c.F("profileText")),
                ["motd"] = "", ["bossName"] = c.player.user["name"], ["numMembers"] = 1, ["rankPoints"] = 0, ["level"] = 1,
                ["members"] = new JObject { [(string)c.player.user["userID"]] = me }, ["applicants"] = new JArray(),
                ["groupWarRegistration"] = null, ["groupWar"] = null, ["achievements"] = new JArray(),
            };
            c.player.user["groupRank"] = 1;
            SetMembership(c.player, w.groups[id]);
            c.Changed("user", "group");
        }

        /// <summary>A member with the edit right sets one field; every member's user shows the new profile.</summary>
        private void ModifyGroup(Call c)
        {
            var group = w.Group(c.player);
            Check(group != null, "errNoGroup");
            Check((w.Rights(c.player) & EditGroupRight) != 0, "group.errNoRight");
            group[c.F("field")] = GroupValue(group, c.F("field"), c.F("value"));
            foreach (var p in Members(group)) SetMembership(p, group);
            c.Changed("user", "group");
        }

        /// <summary>Only the boss may dissolve the clan; its members are left without one.</summary>
        private void DeleteGroup(Call c)
        {
            var group = w.Group(c.player);
            Check(group != null, "errNoGroup");
            Check((w.Rights(c.player) & DeleteGroupRight) != 0, "group.errNoRight");
            foreach (var p in Members(group)) SetMembership(p, null);
            w.groups.Remove((int)group["groupID"]);
            c.Changed("user");
        }

        /// <summary>Clans whose name or tag holds the term, by name, one chunk from the offset on.</summary>
        private void SearchGroup(Call c)
        {
            var term = c.F("term").Trim();
            Check(term.Length <= 31, "errInvalidValue");
            c.result["groups"] = new JArray(w.groups.Values
                .Where(g => ((string)g["name"]).Contains(term, StringComparison.OrdinalIgnoreCase) || ((string)g["tag"]).Contains(term, StringComparison.OrdinalIgnoreCase))
                .OrderBy(g => (string)g["name"]).Skip(c.I("offset")).Take(Chunk("searchChunkSize")).Select(GroupProfile));
            c.result["chunkSize"] = Chunk("searchChunkSize");
        }

        /// <summary>A field's checked value: name 3–31 and tag 2–4 characters and free, texts capped, the
        /// emblem "sign.signColor.shieldColor" with colours 0–9.</summary>
        private string GroupValue(JObject group, string field, string value)
        {
            value = value.Trim();
            bool Free(string key) => !w.groups.Values.Any(g => g != group && string.Equals((string)g[key], value, StringComparison.OrdinalIgnoreCase));
            switch (field)
            {
                case "name": Check(value.Length >= 3 && value.Length <= 31, "group.create.nameLengthError"); Check(Free("name"), "errGroupNameTaken"); break;
                case "tag": Check(value.Length >= 2 && value.Length <= 4, "group.create.tagLengthError"); Check(Free("tag"), "errGroupTagTaken"); break;
                case "profileText": Check(value.Length <= 250, "errInvalidValue"); break;
                case "motd": Check(value.Length <= 100, "errInvalidValue"); break;
                case "image": Check(Regex.IsMatch(value, @"^[1-9]\d*\.\d\.\d$"), "errInvalidValue"); break;
                default: throw new ServerError("errInvalidKey");
            }
            return value;
        }

        private System.Collections.Generic.IEnumerable<Player> Members(JObject group) =>
            w.players.Where(p => (int?)p.user["groupID"] == (int)group["groupID"]).ToList();

        /// <summary>The user's clan fields: in the group (with its profile) or in none.</summary>
        private static void SetMembership(Player p, JObject group)
        {
            p.user["hasGroup"] = group != null;
            p.user["groupID"] = group?["groupID"] ?? 0;
            if (group == null) p.user["groupRank"] = 0;
            p.user["group"] = group == null ? null : GroupProfile(group);
        }

        private static JObject GroupProfile(JObject g) => new JObject
        {
            ["$type"] = "GroupProfile", ["groupID"] = g["groupID"], ["name"] = g["name"], ["tag"] = g["tag"],
            ["image"] = g["image"], ["bossName"] = g["bossName"], ["numMembers"] = g["numMembers"],
        };
    }
}
