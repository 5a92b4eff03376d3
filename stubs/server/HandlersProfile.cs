// Game server stand-in: the profile's actions (achievements, avatar items, halls of fame).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace server
{
    public sealed partial class Handlers
    {
        private const int HofMonths = 3, Leaders = 3;

        /// <summary>Counts toward the user achievements of that type; each stage reached gives its coins,
        /// counts as unread and sends an AchievementEvent.</summary>
        private void Achieve(Call c, string type, int amount = 1)
        {
            var user = c.player.user;
            var achievements = (JObject)(user["achievements"] ??= new JObject());
            foreach (var con in ((JObject)w.con["achievements"]).Properties().Select(p => p.Value)
                .Where(a => (string)a["clazz"] == "user" && (string)a["type"] == type))
            {
                var acv = (JObject)(achievements[(string)con["acvID"]] ??= new JObject { ["stage"] = 0, ["progress"] = 0, ["dtDone"] = null });
                acv["progress"] = (int)acv["progress"] + amount;
                var stages = (JArray)con["stages"];
                while ((int)acv["stage"] < stages.Count && (int)acv["progress"] >= (int)stages[(int)acv["stage"]])
                {
                    int stage = (int)acv["stage"] + 1;
                    acv["stage"] = stage;
                    acv["dtDone"] = Clock.Now;
                    user["coin"] = (int)user["coin"] + (int)con["coinRewards"][stage - 1];
                    user["numUnreadAchievements"] = ((int?)user["numUnreadAchievements"] ?? 0) + 1;
                    c.Event("AchievementEvent", new JObject { ["achievement"] = new JObject { ["acvID"] = con["acvID"], ["stage"] = stage } });
                }
            }
            c.Changed("user");
        }

        private void MarkAchievementsRead(Call c)
        {
            c.player.user["numUnreadAchievements"] = 0;
            c.Changed("user");
        }

        /// <summary>Wears the items sent (ids joined by dots), one per slot, with body, face and dress.
        /// Items of the other sex than the face are swapped for that sex's item of the slot (same
        /// slotID first), as the client previews them; unowned items are bought.</summary>
        private void SetAvatarItems(Call c)
        {
            var user = c.player.user;
            var items = c.F("items").Split('.').Select(id => w.Con("avatarItems", id)).ToList();
            Check(items.All(i => i != null), "errAvatarItem");
            var face = items.FirstOrDefault(i => (string)i["slot"] == "face");
            Check(face != null, "errAvatarItem");
            items = items.Select(i => (string)i["sex"] == (string)face["sex"] ? i : ((JObject)w.con["avatarItems"]).Properties().Select(p => (JObject)p.Value)
                .Where(o => (string)o["sex"] == (string)face["sex"] && (string)o["slot"] == (string)i["slot"] && Available(user, o))
                .OrderBy(o => (int)o["slotID"] == (int)i["slotID"] ? 0 : 1).FirstOrDefault()).Where(i => i != null).ToList();
            var slots = items.Select(i => (string)i["slot"]).ToList();
            Check(slots.Distinct().Count() == slots.Count && new[] { "body", "face", "dress" }.All(slots.Contains), "errAvatarItem");
            Check(items.All(i => Available(user, i)), "errAvatarItemNotAvailable");
            var owned = (JObject)user["avatarItems"];
            var unowned = items.Where(i => owned[(string)i["id"]] == null).ToList();
            Check((int)user["coin"] >= unowned.Sum(i => (int)i["price"]), "errNotEnoughCoins");
            user["coin"] = (int)user["coin"] - unowned.Sum(i => (int)i["price"]);
            foreach (var i in unowned) owned[(string)i["id"]] = Clock.Now;
            var image = ((string)user["image"]).Split('.');
            foreach (var slot in AvatarSlots.Take(image.Length - 1)) image[Array.IndexOf(AvatarSlots, slot)] = "0";
            foreach (var i in items) image[Array.IndexOf(AvatarSlots, (string)i["slot"])] = (string)i["id"];
            user["image"] = string.Join(".", image);
            c.Changed("user");
        }

        /// <summary>The avatar string's slots; the frame follows them.</summary>
        private static readonly string[] AvatarSlots = { "body", "face", "dress", "hair", "beard", "helmet", "eyepatch", "bracer", "cape" };

        /// <summary>Owned, or for sale now (price -1 is never sold; a time window must have begun and not ended).</summary>
        private static bool Available(JObject user, JToken item) =>
            user["avatarItems"]?[(string)item["id"]] != null || (int)item["price"] != -1
            && !((DateTime?)item["dtStart"] > Clock.Now) && !((DateTime?)item["dtEnd"] < Clock.Now);

        /// <summary>Names and scores of a ranking, best first: players (or clans, their members' sum) by
        /// happening score, or by rank points for the battle ranking and this month's hall of fame.</summary>
        private System.Collections.Generic.List<(string name, int score)> Ranked(string type)
        {
            string field = type.EndsWith("appening") ? "happeningScore" : "rankPoints";
            var users = w.players.Select(p => p.user).Where(u => u["name"]?.Type == JTokenType.String);
            var ranked = type == "happening" || type == "battle" || type == "hof"
                ? users.Select(u => ((string)u["name"], (int?)u[field] ?? 0))
                : type == "groupHappening" ? w.groups.Values.Select(g => ((string)g["name"], (int?)g[field] ?? 0))
                : type == "groupHof" ? w.groups.Values.Select(g => ((string)g["name"], users.Where(u => (int?)u["groupID"] == (int)g["groupID"]).Sum(u => (int?)u[field] ?? 0)))
                : throw new ServerError("errUnknownRanking");
            return ranked.OrderByDescending(x => x.Item2).ThenBy(x => x.Item1).ToList();
        }

        /// <summary>A list's chunk size from the game's constants (20 where they name none).</summary>
        private int Chunk(string name) => (int?)w.con["game"][name] ?? 20;

        private static JArray Rows(System.Collections.Generic.List<(string name, int score)> ranked, int offset, int count) =>
            new JArray(ranked.Select((x, i) => new JObject { ["pos"] = i + 1, ["name"] = x.name, ["score"] = x.score }).Skip(offset).Take(count));

        /// <summary>A hall of fame of one of the last months: this month's runs until the month ends; a
        /// past month's is what the players and clans recorded when its hall of fame closed.</summary>
        private void GetRankingHof(Call c)
        {
            Check(c.F("type") == "hof" || c.F("type") == "groupHof", "errUnknownRanking");
            var now = Clock.Now;
            int index = Math.Max(0, Math.Min(HofMonths - 1, c.I("yearMonthIndex")));
            var month = now.AddMonths(-index).ToString("yyyy-MM");
            var ranked = index == 0 ? Ranked(c.F("type")) : (c.F("type") == "hof" ? w.players.Select(p => p.user) : w.groups.Values)
                .Where(x => x["hofMonths"]?[month] != null).Select(x => ((string)x["name"], (int)x["hofMonths"][month]))
                .OrderByDescending(x => x.Item2).ThenBy(x => x.Item1).ToList();
            c.result["leaders"] = Rows(ranked, 0, Leaders);
            c.result["ranking"] = Rows(ranked, c.I("offset"), Chunk("rankingChunkSize"));
            c.result["chunkSize"] = Chunk("rankingChunkSize");
            c.result["range"] = ranked.Count;
            c.result["yearMonth"] = new JArray(Enumerable.Range(0, HofMonths).Select(i => now.AddMonths(-i).ToString("yyyy-MM")));
            c.result["yearMonthIndex"] = index;
            c.result["dtHofEnd"] = index == 0 ? new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(1) : null;
        }
    }
}
