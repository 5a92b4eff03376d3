// Game server stand-in: battles (a deterministic rule from the units sent) and the town's defence.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace server
{
    public sealed partial class Handlers
    {
        private static Dictionary<string, int> Units(JToken units) =>
            units is JObject o ? o.Properties().ToDictionary(p => p.Name, p => (int)p.Value) : new Dictionary<string, int>();

        /// <summary>Checks the units sent against the town's own units of that class.</summary>
        private Dictionary<string, int> OwnUnits(Call c, JToken sent, string clazz)
        {
            var units = Units(sent);
            Check(units.Values.Sum() > 0, "errNoUnits");
            Check(units.All(u => (string)w.Con("units", u.Key)?["clazz"] == clazz && u.Value >= 0
                && u.Value <= ((int?)c.player.town["units"][u.Key] ?? 0)), "errUnitsExceedingMax");
            return units;
        }

        /// <summary>Strength = units × (health + power).</summary>
        private int Strength(Dictionary<string, int> units) =>
            units.Sum(u => u.Value * ((int)w.Con("units", u.Key)["health"] + ((JObject)w.Con("units", u.Key)["power"]).Properties().Sum(p => (int)p.Value)));

        /// <summary>The loser loses all; the winner loses the loser's share of its strength, rounded up.</summary>
        private static Dictionary<string, int> Survivors(Dictionary<string, int> units, bool won, int own, int other) =>
            units.ToDictionary(u => u.Key, u => won ? u.Value - (int)Math.Ceiling(u.Value * (double)other / own) : 0);

        public static JObject Profile(Player p) => new JObject
        {
            ["$type"] = "UserProfile", ["userID"] = p.user["userID"], ["name"] = p.user["name"], ["image"] = p.user["image"],
            ["rank"] = p.user["rank"], ["groupRank"] = p.user["groupRank"], ["iteration"] = p.user["iteration"],
        };

        private static JObject Team(JToken start, JToken end, JToken positions, JToken boosters) => new JObject
        {
            ["startUnits"] = start, ["endUnits"] = end, ["positions"] = positions, ["boosters"] = boosters ?? new JArray(), ["skin"] = "",
        };

        /// <summary>Attacks a sector of the map (or a player given by defenderUserID); the stronger side wins.</summary>
        private void StartBattle(Call c)
        {
            var p = c.Params();
            var units = OwnUnits(c, p["units"], "battle");
            int sectorID = (int)p["sectorID"];
            var map = c.player.map;
            Check(map["activeBattles"][sectorID.ToString()] == null, "errBattleActive");
            var foe = w.players.FirstOrDefault(x => x != c.player && (int)x.user["userID"] == ((int?)p["defenderUserID"] ?? 0));
            var sector = ((JArray)map["sectors"]).FirstOrDefault(s => (int)s["sectorID"] == sectorID);
            Check(foe != null || sector != null, "errUnknownSector");
            var defense = Units(foe != null ? foe.town["defense"]?["units"] : sector["units"]);
            int att = Strength(units), def = Strength(defense);
            bool won = att > def;
            var now = DateTime.UtcNow;
            int battleID = w.NextID();
            var left = Survivors(units, won, att, def);
            foreach (var u in units) c.player.town["units"][u.Key] = (int)c.player.town["units"][u.Key] - u.Value + left[u.Key];
            if (won && sector != null) sector["isLiberated"] = true;
            if (won) AddRankPoints(c, 1);
            map["activeBattles"][sectorID.ToString()] = new JObject { ["battleID"] = battleID, ["sectorID"] = sectorID, ["dtEnd"] = now.AddSeconds(20) };
            c.result.Merge(new JObject
            {
                ["battleID"] = battleID, ["sectorID"] = sectorID, ["dtStart"] = now, ["dtEnd"] = now.AddSeconds(20),
                ["winner"] = won ? "attacker" : "defender", ["revengeID"] = 0, ["attacker"] = Profile(c.player),
                ["defender"] = foe != null ? Profile(foe) : new JObject { ["$type"] = "NpcProfile", ["name"] = sector["name"], ["faction"] = sector["faction"], ["region"] = c.player.user["iteration"] },
                ["battle"] = new JObject
                {
                    ["attacker"] = Team(JObject.FromObject(units), JObject.FromObject(left), p["positions"], p["boosters"]),
                    ["defender"] = Team(JObject.FromObject(defense), JObject.FromObject(Survivors(defense, !won, def, att)),
                        foe != null ? foe.town["defense"]?["positions"] : sector["positions"], null),
                },
            });
            w.battles[battleID] = c.result;
            c.Changed("town", "map", "user");
        }

        /// <summary>Reaching the next rank's points (con.ranks, from rank 1) raises the rank and gives 20 coins per rank.</summary>
        private void AddRankPoints(Call c, int points)
        {
            var user = c.player.user;
            user["rankPoints"] = (int)user["rankPoints"] + points;
            var ranks = (JArray)w.con["ranks"];
            int rank = (int)user["rank"];
            while (rank < ranks.Count && (int)user["rankPoints"] >= (int)ranks[rank])
            {
                user["rank"] = ++rank;
                user["coin"] = (int)user["coin"] + 20 * rank;
                c.Event("RankUpEvent", new JObject { ["newRank"] = rank });
            }
        }

        /// <summary>Keeps the town's defence line-up; only defence units the town has.</summary>
        private void SetTownDefense(Call c)
        {
            var p = c.Params();
            OwnUnits(c, p["units"], "defense");
            c.player.town["defense"] = p;
            c.result.Merge(new JObject
            {
                ["battleID"] = 0, ["sectorID"] = 0, ["defender"] = Profile(c.player),
                ["battle"] = new JObject { ["defender"] = Team(p["units"], p["units"], p["positions"], p["boosters"]) },
            });
            c.Changed("town");
        }
    }
}
