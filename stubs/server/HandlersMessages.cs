// Game server stand-in: the news.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace server
{
    public sealed partial class Handlers
    {
        /// <summary>The latest news: title, date and HTML message (its pictures' "{server}" is this server).</summary>
        private void GetNews(Call c)
        {
            c.result.Merge(w.news);
            if (w.news["message"] != null) c.result["message"] = ((string)w.news["message"]).Replace("{server}", w.url);
        }

        /// <summary>The player has read the news up to now.</summary>
        private void MarkNewsRead(Call c)
        {
            c.player.user["dtNewsRead"] = Clock.Now;
            c.Changed("user");
        }

        /// <summary>The last sector of the map freed: the player's battles' figures and 100 coins.</summary>
        private void MaybeClearMap(Call c)
        {
            if (c.player.map["sectors"].Any(s => !(bool)s["isLiberated"])) return;
            var battles = w.battles.Values.Where(b => (int?)b["attacker"]?["userID"] == (int)c.player.user["userID"] && b["battle"]?["attacker"] != null).ToList();
            int Sum(string side, string field) => battles.Sum(b => ((JObject)b["battle"][side][field]).Properties().Sum(p => (int)p.Value));
            c.player.user["coin"] = (int)c.player.user["coin"] + 100;
            c.Event("ClearMapEvent", new JObject
            {
                ["townMapStats"] = new JObject
                {
                    ["iteration"] = c.player.user["iteration"], ["ops"] = battles.Count,
                    ["duration"] = (int)(Clock.Now - battles.Min(b => (DateTime)b["dtStart"])).TotalSeconds,
                    ["killed"] = Sum("defender", "startUnits") - Sum("defender", "endUnits"),
                    ["lost"] = Sum("attacker", "startUnits") - Sum("attacker", "endUnits"),
                    ["rewards"] = new JArray(new JObject { ["clazz"] = "resource", ["type"] = "coin", ["amount"] = 100 }),
                },
            });
            NextRegion(c);
        }
    }
}
