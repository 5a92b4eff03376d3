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

        /// <summary>Checks the units sent against the town's own units of that class, all its types together.</summary>
        private Dictionary<string, int> OwnUnits(Call c, JToken sent, string clazz)
        {
            var units = Units(sent);
            Check(units.Values.Sum() > 0, "errNoUnits");
            Check(units.All(u => (string)w.Con("units", u.Key)?["clazz"] == clazz && u.Value >= 0)
                && units.Values.Sum() <= ClassTypes(clazz).Sum(t => (int?)c.player.town["units"][t] ?? 0), "errUnitsExceedingMax");
            return units;
        }

        private IEnumerable<string> ClassTypes(string clazz) =>
            ((JObject)w.con["units"]).Properties().Where(u => (string)u.Value["clazz"] == clazz).Select(u => u.Name);

        /// <summary>Takes the units lost of a type sent from the town's units of its class, of that type first.</summary>
        private void TakeUnits(Player p, string type, int lost)
        {
            var own = (JObject)p.town["units"];
            foreach (var t in ClassTypes((string)w.Con("units", type)["clazz"]).Prepend(type))
            {
                int n = Math.Min(lost, (int?)own[t] ?? 0);
                if (n == 0) continue;
                own[t] = (int)own[t] - n;
                lost -= n;
            }
        }

        /// <summary>Strength = units × (health + power).</summary>
        private int Strength(Dictionary<string, int> units) =>
            units.Sum(u => u.Value * ((int)w.Con("units", u.Key)["health"] + ((JObject)w.Con("units", u.Key)["power"]).Properties().Sum(p => (int)p.Value)));

        /// <summary>The loser loses all; the winner loses the loser's share of its strength, rounded up, keeping at least one of each type.</summary>
        private static Dictionary<string, int> Survivors(Dictionary<string, int> units, bool won, int own, int other) =>
            units.ToDictionary(u => u.Key, u => won ? Math.Max(Math.Min(u.Value, 1), u.Value - (int)Math.Ceiling(u.Value * (double)other / own)) : 0);

        public static JObject Profile(Player p) => new JObject
        {
            ["$type"] = "UserProfile", ["userID"] = p.user["userID"], ["name"] = p.user["name"], ["image"] = p.user["image"],
            ["rank"] = p.user["rank"], ["groupRank"] = p.user["groupRank"], ["iteration"] = p.user["iteration"],
            ["group"] = p.user["group"],
        };

        private static JObject Team(JToken start, JToken end, JToken positions, JToken boosters) => new JObject
        {
            ["startUnits"] = start, ["endUnits"] = end, ["positions"] = positions, ["boosters"] = boosters ?? new JArray(), ["skin"] = "",
            ["loot"] = new JObject(), ["rankPoints"] = 0,
        };

        /// <summary>The losses as two turns, half in each: [shooter's index in con's unit order, target's index, units killed].
        /// Each lost type is hit by the shooters in turn; a side without units left to lose shoots nothing.</summary>
        private JArray Turns(Dictionary<string, int> att, Dictionary<string, int> attLeft, Dictionary<string, int> def, Dictionary<string, int> defLeft)
        {
            var order = ((JObject)w.con["units"]).Properties().Select(u => u.Name).ToList();
            int Index(string type) => order.Where(t => (string)w.Con("units", t)["clazz"] == (string)w.Con("units", type)["clazz"]).ToList().IndexOf(type);
            JArray Hits(Dictionary<string, int> shooters, Dictionary<string, int> targets, Dictionary<string, int> left, int turn)
            {
                var s = shooters.Where(u => u.Value > 0).Select(u => u.Key).ToList();
                var hits = new JArray();
                var lost = targets.Where(u => u.Value > left[u.Key]).ToList();
                for (int i = 0; i < lost.Count && s.Count > 0; i++)
                {
                    int loss = lost[i].Value - left[lost[i].Key], damage = loss * (turn + 1) / 2 - loss * turn / 2;
                    if (damage > 0) hits.Add(new JArray(Index(s[i % s.Count]), Index(lost[i].Key), damage));
                }
                return hits;
            }
            return new JArray(Enumerable.Range(0, 2).Select(t => new JObject { ["a"] = Hits(att, def, defLeft, t), ["d"] = Hits(def, att, attLeft, t) }));
        }

        /// <summary>Attacks a sector of the map (or a player given by defenderUserID); the stronger side wins.</summary>
        private void StartBattle(Call c)
        {
            var p = c.Params();
            var units = OwnUnits(c, p["units"], "battle");
            UseBoosters(c, p["boosters"]);
            int sectorID = (int)p["sectorID"];
            var map = c.player.map;
            Check(map["activeBattles"][sectorID.ToString()] == null, "errBattleActive");
            var foe = w.players.FirstOrDefault(x => x != c.player && (int)x.user["userID"] == ((int?)p["defenderUserID"] ?? 0));
            var sector = Targets(c.player).FirstOrDefault(s => (int)s["sectorID"] == sectorID);
            Check(foe != null || sector != null, "errUnknownSector");
            var defense = Units(foe != null ? foe.town["defense"]?["units"] : sector["units"]);
            int att = Strength(units), def = Strength(defense);
            bool won = att > def;
            var now = Clock.Now;
            int battleID = w.NextID();
            var left = Survivors(units, won, att, def);
            var defLeft = Survivors(defense, !won, def, att);
            var turns = Turns(units, left, defense, defLeft);
            // The battle lasts a second per hit, about as long as the client's replay of it.
            var dtEnd = now.AddSeconds(turns.Sum(t => t["a"].Count() + t["d"].Count()));
            foreach (var u in units) TakeUnits(c.player, u.Key, u.Value - left[u.Key]);
            if (won) AddRankPoints(c, 1);
            if (won) Achieve(c, "battlesWon");
            // A won duel completes the objective "Win a duel" (24) where a quest is at it, and so maybe the quest; once the
            // challenge is open, each defender beaten is a challenge point.
            var user = c.player.user;
            if (won && sectorID == 500 && OpenObjective(c.player, 24) is JToken duel)
            {
                duel["completed"] = true;
                Quests(c);
            }
            if (won && (int)user["iteration"] > 20) user["challengePoints"] = ((int?)user["challengePoints"] ?? 0) + defense.Values.Sum();
            map["activeBattles"][sectorID.ToString()] = new JObject { ["battleID"] = battleID, ["sectorID"] = sectorID, ["dtEnd"] = dtEnd };
            c.result.Merge(new JObject
            {
                ["battleID"] = battleID, ["sectorID"] = sectorID, ["dtStart"] = now, ["dtEnd"] = dtEnd,
                ["winner"] = won ? "attacker" : "defender", ["revengeID"] = 0, ["attacker"] = Profile(c.player),
                ["defender"] = foe != null ? Profile(foe) : sector["owner"] as JObject ?? new JObject { ["$type"] = "NpcProfile", ["name"] = sector["name"], ["faction"] = sector["faction"], ["region"] = c.player.user["iteration"] },
                ["battle"] = new JObject
                {
                    ["attacker"] = Team(JObject.FromObject(units), JObject.FromObject(left), p["positions"], p["boosters"]),
                    ["defender"] = Team(JObject.FromObject(defense), JObject.FromObject(defLeft),
                        foe != null ? foe.town["defense"]?["positions"] : sector["positions"], null),
                    ["turns"] = turns,
                },
            });
            if (won) c.result["battle"]["attacker"]["rankPoints"] = 1;
            // A won sector is freed when the battle ends (FreeSectors).
            if (won && sector != null) c.result["liberates"] = true;
            w.battles[battleID] = c.result;
            if (foe != null) w.Send(foe, "BattleStartEvent", new JObject { ["battleStart"] = c.result.DeepClone() });
            c.Changed("town", "map", "user");
        }

        /// <summary>A battle's end: its report goes to the attacker and a defending player, each at their next request.</summary>
        private void ReportBattles(Call c)
        {
            foreach (var b in w.battles.Values.Where(b => b["reported"] == null && (DateTime)b["dtEnd"] <= Clock.Now).ToList())
            {
                b["reported"] = true;
                foreach (var p in w.players.Where(p => p.user["userID"].Equals(b["attacker"]["userID"]) || p.user["userID"].Equals(b["defender"]["userID"])))
                    w.Send(p, "BattleReportEvent", new JObject { ["battle"] = b.DeepClone() });
            }
        }

        /// <summary>The player's battles from its side, the latest first.</summary>
        private void GetBattles(Call c)
        {
            var id = c.player.user["userID"];
            c.result["battles"] = new JArray(w.battles.Values.Reverse().Where(b => id.Equals(b["attacker"]["userID"]) || id.Equals(b["defender"]["userID"])).Select(b =>
            {
                string role = id.Equals(b["attacker"]["userID"]) ? "attacker" : "defender";
                return new JObject
                {
                    ["battleID"] = b["battleID"], ["opponent"] = b[role == "attacker" ? "defender" : "attacker"], ["loot"] = b["battle"][role]["loot"],
                    ["sectorID"] = b["sectorID"], ["role"] = role, ["rankPoints"] = b["battle"][role]["rankPoints"], ["dtEnd"] = b["dtEnd"], ["revengeID"] = b["revengeID"],
                    ["result"] = (DateTime)b["dtEnd"] > Clock.Now ? "active" : (string)b["winner"] == role ? "win" : "lose",
                };
            }));
        }

        /// <summary>The player's duel: the opponent kept for it, at first the other named player nearest in rank, and its town's defence.</summary>
        private void GetDuelOpponent(Call c)
        {
            var foe = w.players.FirstOrDefault(p => p.user["userID"].Equals(c.player.user["duelOpponent"]))
                ?? w.players.Where(p => p != c.player && !string.IsNullOrEmpty((string)p.user["name"])).OrderBy(p => Math.Abs((int)p.user["rank"] - (int)c.player.user["rank"])).FirstOrDefault();
            Check(foe != null, "errNoOpponent");
            c.player.user["duelOpponent"] = foe.user["userID"];
            var opponent = Profile(foe);
            opponent["$type"] = "User";
            opponent["builtBuildings"] = ServerWorld.Built(foe);
            opponent["townDecorations"] = foe.user["townDecorations"] ?? new JArray();
            c.result["duel"] = new JObject
            {
                ["opponent"] = opponent, ["units"] = foe.town["defense"]["units"], ["positions"] = foe.town["defense"]["positions"],
                ["wares"] = foe.town["wares"], ["skin"] = "",
            };
        }

        /// <summary>A battle the server keeps, as StartBattle answered it.</summary>
        private void GetBattleInfo(Call c)
        {
            Check(w.battles.TryGetValue(c.I("battleID"), out var battle), "errUnknownBattle");
            c.result.Merge(battle);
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

        /// <summary>Each booster sent takes one of the player's charges of it.</summary>
        private void UseBoosters(Call c, JToken sent)
        {
            var boosters = (JObject)c.player.user["boosters"];
            var types = sent?.Select(b => (string)b).ToList() ?? new List<string>();
            Check(types.All(t => ((int?)boosters?[t] ?? 0) > 0), "errNoBooster");
            foreach (var t in types) boosters[t] = (int)boosters[t] - 1;
            if (types.Count > 0) c.Changed("user");
        }

        /// <summary>Buys charges of a booster: its coins times the number.</summary>
        private void BuyBooster(Call c)
        {
            var booster = w.Con("boosterItems", c.F("type"));
            int num = c.I("num"), coins = booster == null ? 0 : (int)booster["coin"] * num;
            Check(booster != null && num > 0, "errUnknownBooster");
            Check((int)c.player.user["coin"] >= coins, "errNotEnoughCoins");
            c.player.user["coin"] = (int)c.player.user["coin"] - coins;
            var boosters = (JObject)(c.player.user["boosters"] ??= new JObject());
            boosters[c.F("type")] = ((int?)boosters[c.F("type")] ?? 0) + (int)booster["charges"] * num;
            c.Changed("user");
        }

        /// <summary>Battle units the barracks (primary effect) has room for beyond those had and in training.</summary>
        private int Recruitable(Call c, out JToken training)
        {
            var town = c.player.town;
            training = ((JArray)town["next"]).FirstOrDefault(n => (string)n["clazz"] == "unitBattle");
            int had = ((JObject)town["units"]).Properties().Where(u => (string)w.Con("units", u.Name)["clazz"] == "battle").Sum(u => (int)u.Value);
            return Math.Max(0, ((int?)town["buildings"]["barracks"]?["primaryEffect"] ?? 0) - had - ((int?)training?["num"] ?? 0));
        }

        /// <summary>Finishes the running battle training and recruits the rest as the first battle unit; gives the units added.</summary>
        private int RefillUnits(Call c)
        {
            var town = c.player.town;
            int recruit = Recruitable(c, out var training), trained = (int?)training?["num"] ?? 0;
            if (training != null)
            {
                town["units"][(string)training["type"]] = ((int?)town["units"][(string)training["type"]] ?? 0) + trained;
                training.Remove();
            }
            string first = ((JObject)w.con["units"]).Properties().First(u => (string)u.Value["clazz"] == "battle").Name;
            town["units"][first] = ((int?)town["units"][first] ?? 0) + recruit;
            c.Changed("town");
            return trained + recruit;
        }

        /// <summary>A "units" item refills the battle units; used up only when it added some.</summary>
        private void ConsumeInventoryItem(Call c)
        {
            var item = ((JArray)c.player.user["inventory"]?["items"])?.FirstOrDefault(i => (int)i["itemID"] == c.I("itemID"));
            Check(item != null && (int)item["charges"] > 0, "errUnknownItem");
            Check((string)item["type"] == "units", "errNotConsumable");
            int added = RefillUnits(c);
            if (added > 0) item["charges"] = (int)item["charges"] - 1;
            c.result["deltaCharges"] = added > 0 ? 1 : 0;
            c.result["item"] = item.DeepClone();
            c.result["received"] = added > 0 ? new JArray(new JObject { ["clazz"] = "units", ["type"] = "battle", ["amount"] = added }) : new JArray();
            c.Changed("user");
        }

        /// <summary>Pays coins to recruit and finish battle units at once, priced as the client prices it: missing money at
        /// 100 a coin, time (the training's rest plus each unit's share, or each unit's duration) at 60 seconds a coin.</summary>
        private void BuyAndFinishUnits(Call c)
        {
            Check(c.F("clazz") == "battle", "errInvalidValue");
            var first = ((JObject)w.con["units"]).Properties().First(u => (string)u.Value["clazz"] == "battle").Value;
            int recruit = Recruitable(c, out var training), money = (int)c.player.town["wares"]["money"];
            int cost = (int)first["costs"]["money"] * recruit;
            double seconds = training == null ? (int)first["duration"] * recruit
                : ((DateTime)training["dtEnd"] - Clock.Now).TotalSeconds
                  + ((DateTime)training["dtEnd"] - (DateTime)training["dtStart"]).TotalSeconds / (int)training["num"] * recruit;
            int coins = CoinsForMoney(cost - money) + CoinsForSeconds(seconds);
            Check(c.I("amount") > 0 && Math.Abs(c.I("coins") - coins) <= 1, "errPriceChanged");
            Check((int)c.player.user["coin"] >= coins, "errNotEnoughCoins");
            c.player.user["coin"] = (int)c.player.user["coin"] - coins;
            c.player.town["wares"]["money"] = Math.Max(0, money - cost);
            RefillUnits(c);
            c.Changed("user", "wares");
        }
    }
}
