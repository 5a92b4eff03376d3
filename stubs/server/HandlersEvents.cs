// Game server stand-in: the rules that tell a player of their own progress (quests, unlocks, the
// challenge rank, expired items, seasonal rewards) and of the world's schedule (happenings, halls of
// fame), at each request.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace server
{
    public sealed partial class Handlers
    {
        public static void AddEvents(ServerWorld world)
        {
            var h = new Handlers(world);
            world.Ticks += h.Quests;
            world.Ticks += h.Unlocks;
            world.Ticks += h.Schedule;
            world.Ticks += h.SeasonRewards;
            h.NextStep(world.all["happening"]);
            h.NextStep(world.all["groupHappening"]);
        }

        /// <summary>A happening's date is its schedule's next step: its start in the warm-up, then its end, then its close.</summary>
        private void NextStep(JToken happening)
        {
            var at = happening[(string)happening["status"] == "warmup" ? "startAt" : (string)happening["status"] == "active" ? "endAt" : "closeAt"];
            if (at != null) happening["dtEnd"] = w.At(at);
        }

        /// <summary>The event's field for each seasonal token.</summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> TokenFields = new System.Collections.Generic.Dictionary<string, string>
        {
            ["eggs"] = "easterEggs", ["stars"] = "xmasStars", ["spiders"] = "halloweenSpider", ["bats"] = "halloweenBat", ["pumpkins"] = "halloweenPumpkin",
        };

        /// <summary>World.json's seasons: at a season's drop time each player in it finds its tokens
        /// (easterEvent: EasterTokenEvent); each reward that the player claimed is told once, at the
        /// next request (EasterRewardEvent).</summary>
        private void SeasonRewards(Call c)
        {
            foreach (var season in w.seasons.Properties())
            {
                if (!(c.player.user[season.Name] is JObject data)) continue;
                string name = char.ToUpper(season.Name[0]) + season.Name.Substring(1, season.Name.Length - 6);
                var drop = season.Value["drop"];
                if (Due(drop?["at"]) && data["dropped"] == null)
                {
                    data["dropped"] = true;
                    var found = new JObject();
                    foreach (var t in ((JObject)drop["tokens"]).Properties())
                    {
                        data[t.Name] = (int)data[t.Name] + (int)t.Value;
                        found[TokenFields[t.Name]] = t.Value;
                    }
                    c.Event(name + "TokenEvent", found);
                    c.Changed("user");
                }
                var told = (JArray)(data["told"] ??= new JArray());
                foreach (var reward in (data["claimed"] ?? new JArray()).Select(r => (string)r).Where(r => told.All(t => (string)t != r)).ToList())
                {
                    told.Add(reward);
                    c.Event(name + "RewardEvent", new JObject
                    {
                        ["reward"] = new JObject { ["clazz"] = "coins", ["type"] = "coin", ["num"] = season.Value["rewards"][reward]["coin"] },
                    });
                    c.Changed("user");
                }
            }
        }

        /// <summary>An objective is done when the town or the user reaches what its constants ask (a
        /// building's level or a user figure); a quest with every objective done is completed (it stays
        /// tracked until the player tracks another in the quest book), pays its reward and brings the
        /// next quest of the constants (by trackSort), and a daily quest when none is open.</summary>
        private void Quests(Call c)
        {
            var user = c.player.user;
            var quests = (JArray)user["quests"];
            foreach (var quest in quests.Where(q => !(bool)q["completed"]).ToList())
            {
                var con = w.Con("quests", (string)quest["questID"]);
                foreach (var o in quest["objectives"].Where(o => !(bool)o["completed"]))
                {
                    var goal = con?["objectives"]?.FirstOrDefault(g => (int)g["objectiveID"] == (int)o["objectiveID"]);
                    int have = goal?["building"] != null ? (int)c.player.town["buildings"][(string)goal["building"]]["level"] : (int?)user[(string)goal?["user"] ?? ""] ?? 0;
                    if (goal?["atLeast"] != null && have >= (int)goal["atLeast"]) { o["completed"] = true; c.Changed("user"); }
                }
                if (quest["objectives"].Any(o => !(bool)o["completed"])) continue;
                Pay(c, con["reward"]);
                quest["completed"] = true;
                // A daily quest is done with; another comes with the next quest completed.
                if ((bool)con["isDaily"]) { quest.Remove(); continue; }
                var order = ((JObject)w.con["quests"]).Properties().Select(p => p.Value).OrderBy(q => (int)q["trackSort"]).ThenBy(q => (int)q["questID"]).ToList();
                Give(c, order.Skip(order.IndexOf(con) + 1).FirstOrDefault(q => !(bool)q["isDaily"] && quests.All(u => (int)u["questID"] != (int)q["questID"])), false);
                if (quests.All(q => !(bool)w.Con("quests", (string)q["questID"])["isDaily"]))
                    Give(c, order.FirstOrDefault(q => (bool)q["isDaily"]), false);
            }
        }

        /// <summary>A new quest with its objectives; a daily one ends in a day.</summary>
        private void Give(Call c, JToken con, bool tracked)
        {
            if (con == null) return;
            var quest = new JObject
            {
                ["questID"] = con["questID"], ["completed"] = false, ["tracked"] = tracked,
                ["dtEnd"] = (bool)con["isDaily"] ? Clock.Now.AddDays(1) : null,
                ["objectives"] = new JArray(con["objectives"].Select(g => new JObject { ["objectiveID"] = g["objectiveID"], ["completed"] = false })),
            };
            ((JArray)c.player.user["quests"]).Add(quest);
            c.Event((bool)con["isDaily"] ? "QuestDailyEvent" : "QuestEvent", new JObject { ["quest"] = quest.DeepClone() });
        }

        /// <summary>A reward of money or coins (other rewards' stores are not kept here).</summary>
        private static void Pay(Call c, JToken reward)
        {
            string type = (string)reward?["type"];
            if (type == "coin") c.player.user["coin"] = (int)c.player.user["coin"] + (int)reward["amount"];
            else if (c.player.town["wares"][type ?? ""] != null) c.player.town["wares"][type] = (int)c.player.town["wares"][type] + (int)reward["amount"];
            c.Changed("user", "town");
        }

        /// <summary>Units open with the town hall's level (those open at the first request need no
        /// word), the challenge above iteration 20, challenge ranks with the challenge points, and a
        /// duration item ends when its time is up.</summary>
        private void Unlocks(Call c)
        {
            var user = c.player.user;
            int main = (int)c.player.town["buildings"]["main"]["level"];
            var units = ((JObject)w.con["units"]).Properties().Select(p => p.Value).Where(u => (string)u["clazz"] == "battle" && (int)u["mainLevel"] <= main).ToList();
            var open = (JArray)(user["unlockedUnits"] ??= new JArray(units.Select(u => u["type"])));
            foreach (var unit in units.Where(u => open.All(t => (string)t != (string)u["type"])))
            {
                open.Add(unit["type"]);
                c.Event("UnlockUnitEvent", new JObject { ["unitType"] = unit["type"] });
            }
            if ((int)user["iteration"] > 20 && user["challengeUnlocked"] == null)
            {
                user["challengeUnlocked"] = true;
                c.Event("UnlockChallengeEvent", new JObject());
            }
            var points = (JArray)w.con["challengeRankPoints"];
            for (int rank = (int?)user["challengeRank"] ?? 0; rank < points.Count && ((int?)user["challengePoints"] ?? 0) >= (int)points[rank];)
            {
                user["challengeRank"] = ++rank;
                c.Event("ChallengeRankUpEvent", new JObject { ["newRank"] = rank });
            }
            foreach (var item in ((JObject)user["durationItems"] ?? new JObject()).Properties().Where(p => (DateTime)p.Value <= Clock.Now).ToList())
            {
                item.Remove();
                c.Event("DurationItemExpiredEvent", new JObject { ["type"] = item.Name, ["dtEnd"] = item.Value });
                c.Changed("user");
            }
        }

        /// <summary>world.json's schedule (seconds after the start, on the game's clock): the happening
        /// starts, then it and the clan happening end, the top ten players and clans get coins; the first product
        /// goes on offer; then the halls of fame close. Each step happens once; every named player is told at their next request.</summary>
        private void Schedule(Call c)
        {
            var named = w.players.Where(p => p.user["name"]?.Type == JTokenType.String).ToList();
            var happening = (JObject)w.all["happening"];
            if ((string)happening["status"] == "warmup" && Due(happening["startAt"]))
            {
                happening["status"] = "active";
                NextStep(happening);
                foreach (var p in named) w.Send(p, "HappeningStartEvent", new JObject { ["type"] = happening["type"], ["dtEnd"] = happening["dtEnd"] });
                c.Changed("all", "user");
            }
            if ((string)happening["status"] == "active" && Due(happening["endAt"]))
            {
                happening["status"] = "cooldown";
                NextStep(happening);
                var ranked = named.OrderByDescending(p => Score(p.user)).ToList();
                foreach (var p in named)
                    w.Send(p, "HappeningEndEvent", new JObject { ["type"] = happening["type"], ["winner"] = Profile(ranked[0]), ["winnerScore"] = Score(ranked[0].user) });
                foreach (var (p, pos) in ranked.Where(p => Score(p.user) > 0).Take(10).Select((p, i) => (p, i + 1)))
                    w.Send(p, "HappeningWinEvent", Prize(p.user, (string)happening["type"], pos, Score(p.user)));
                c.Changed("all", "user");
            }
            var groupHappening = (JObject)w.all["groupHappening"];
            if ((string)groupHappening["status"] == "active" && Due(groupHappening["endAt"]))
            {
                groupHappening["status"] = "cooldown";
                NextStep(groupHappening);
                foreach (var (g, pos) in w.groups.Values.Where(g => Score(g) > 0).OrderByDescending(g => Score(g)).Take(10).Select((g, i) => (g, i + 1)))
                    foreach (var p in named.Where(p => (int?)p.user["groupID"] == (int)g["groupID"]))
                        w.Send(p, "GroupHappeningWinEvent", Prize(p.user, (string)groupHappening["type"], pos, Score(g)));
                c.Changed("all", "user");
            }
            // At its close a happening's ranking ends: it is done.
            foreach (var done in new[] { happening, groupHappening }.Where(h => (string)h["status"] == "cooldown" && Due(h["closeAt"])))
            {
                done["status"] = "done";
                c.Changed("all");
            }
            if (Due(w.payment["offerAt"]))
            {
                w.payment.Remove("offerAt");
                w.payment["products"][0]["offerID"] = 1;
                c.Changed("payment");
            }
            if (Due(w.all["hofAt"]))
            {
                // The closed hall of fame is last month's: each player and clan records its points.
                w.all.Remove("hofAt");
                var month = Clock.Now.AddMonths(-1).ToString("yyyy-MM");
                foreach (var p in named) ((JObject)(p.user["hofMonths"] ??= new JObject()))[month] = (int?)p.user["rankPoints"] ?? 0;
                foreach (var g in w.groups.Values)
                    ((JObject)(g["hofMonths"] ??= new JObject()))[month] = named.Where(p => (int?)p.user["groupID"] == (int)g["groupID"]).Sum(p => (int?)p.user["rankPoints"] ?? 0);
                foreach (var (name, pos) in Ranked("hof").Take(10).Select((x, i) => (x.name, i + 1)))
                    foreach (var p in named.Where(p => (string)p.user["name"] == name))
                        w.Send(p, "UserHofEvent", HofPrize(p.user, pos, "hof.user.message"));
                foreach (var (name, pos) in Ranked("groupHof").Take(10).Select((x, i) => (x.name, i + 1)))
                    foreach (var p in named.Where(p => (string)w.Group(p)?["name"] == name))
                        w.Send(p, "GroupHofEvent", HofPrize(p.user, pos, "hof.group.message"));
                c.Changed("all", "user");
            }
        }

        /// <summary>A player's or clan's points in the running happening.</summary>
        private static int Score(JToken o) => (int?)o["happeningScore"] ?? 0;

        private bool Due(JToken at) => at != null && at.Type != JTokenType.Null && w.At(at) <= Clock.Now;

        /// <summary>The top ten with points of a happening: 100, 50, 25 coins for the first three, 10 for the rest.</summary>
        private static JObject Prize(JObject user, string type, int pos, int score)
        {
            int coins = pos <= 3 ? 100 >> (pos - 1) : 10;
            user["coin"] = (int)user["coin"] + coins;
            return new JObject { ["type"] = type, ["pos"] = pos, ["coins"] = coins, ["score"] = score };
        }

        /// <summary>The top ten of a hall of fame: 100, 50, 25 coins for the first three, 10 for the rest.</summary>
        private static JObject HofPrize(JObject user, int place, string messageID)
        {
            int coins = place <= 3 ? 100 >> (place - 1) : 10;
            user["coin"] = (int)user["coin"] + coins;
            return new JObject { ["place"] = place, ["coins"] = coins, ["messageID"] = messageID };
        }
    }
}
