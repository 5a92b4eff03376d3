// Game server stand-in: the map's actions (group war registration, transport list, rankings).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace server
{
    public sealed partial class Handlers
    {
        /// <summary>A member with the war right registers a clan of at least three for the next war.</summary>
        private void RegisterForGroupWar(Call c)
        {
            var group = w.Group(c.player);
            Check(group != null, "errNoGroup");
            Check((w.Rights(c.player) & 0x02) != 0, "groupWar.errNoRight");
            Check((int)group["numMembers"] >= 3, "groupWar.registration.errMinMembers");
            Check(group["groupWar"]?.Type != JTokenType.Object, "errGroupWarRunning");
            Check(group["groupWarRegistration"]?.Type != JTokenType.Object, "errAlreadyRegistered");
            group["groupWarRegistration"] = new JObject { ["member"] = Profile(c.player), ["dt"] = Clock.Now };
            c.Changed("group");
        }

        /// <summary>The sectors a battle can target: the map's, the robbers at the outposts and the clan war's.</summary>
        private System.Collections.Generic.IEnumerable<JToken> Targets(Player p) =>
            ((JArray)p.map["sectors"]).Concat(((JObject)p.map["outposts"]).PropertyValues()).Concat(War(p)?["sectors"] ?? new JArray());

        private JObject War(Player p) => w.wars.Cast<JObject>().FirstOrDefault(x => x["ended"] == null && x["groups"].Any(g => (int)g == ((int?)p.user["groupID"] ?? 0)));

        /// <summary>A won battle takes its sector when it ends: a map sector is freed (the last one clears the map),
        /// the robbers leave the outpost, a clan war sector becomes the winner's with its points.</summary>
        private void FreeSectors(Call c)
        {
            foreach (var b in w.battles.Values.Where(b => b["liberates"] != null && (int)b["attacker"]["userID"] == (int)c.player.user["userID"] && (DateTime)b["dtEnd"] <= Clock.Now).ToList())
            {
                b.Remove("liberates");
                int id = (int)b["sectorID"];
                var sector = Targets(c.player).FirstOrDefault(s => (int)s["sectorID"] == id);
                if (sector == null) continue;
                c.Changed("map");
                if (id >= 700)
                {
                    var outpost = w.Con("outposts", (string)sector["outpostID"]);
                    var transport = c.player.map["transports"][(string)sector["wareType"]];
                    transport["dtRobbery"] = Clock.Now.AddSeconds((double)outpost["robbery"]["after"]);
                    Unblock(transport);
                    sector.Parent.Remove();
                }
                else if (id >= 200)
                {
                    var war = War(c.player);
                    var me = Profile(c.player);
                    me["group"] = c.player.user["group"];
                    sector["owner"] = me;
                    sector["units"] = b["battle"]["attacker"]["endUnits"];
                    sector["dtConquer"] = Clock.Now;
                    string g = (string)c.player.user["groupID"], u = (string)c.player.user["userID"];
                    war["points"][g] = (int)war["points"][g] + (int)sector["points"];
                    var stats = (JObject)(war["stats"][u] ??= new JObject { ["profile"] = me.DeepClone(), ["groupID"] = (int)c.player.user["groupID"], ["points"] = 0, ["killed"] = 0, ["ops"] = 0 });
                    stats["points"] = (int)stats["points"] + (int)sector["points"];
                    stats["ops"] = (int)stats["ops"] + 1;
                    stats["killed"] = (int)stats["killed"] + ((JObject)b["battle"]["defender"]["startUnits"]).Properties().Sum(x => (int)x.Value);
                    SyncWar(war);
                }
                else
                {
                    sector["isLiberated"] = true;
                    MaybeClearMap(c);
                }
            }
        }

        /// <summary>On the game's clock: robbers come to an assigned outpost after a while (con.outposts' robbery), and
        /// when their countdown ends unbeaten they take half the town's ware.</summary>
        private void Robberies(Call c)
        {
            var map = c.player.map;
            foreach (var t in ((JObject)map["transports"]).PropertyValues().Where(t => t["dtRobbery"] != null && (DateTime)t["dtRobbery"] <= Clock.Now).ToList())
            {
                var robbery = w.Con("outposts", (string)t["outpostID"])["robbery"];
                map["outposts"][(string)t["outpostID"]] = new JObject
                {
                    ["outpostID"] = t["outpostID"], ["sectorID"] = 700 + (int)t["outpostID"], ["wareType"] = t["wareType"], ["dtEnd"] = Clock.Now.AddSeconds((double)robbery["duration"]),
                    ["units"] = robbery["units"], ["positions"] = new JObject(((JObject)robbery["units"]).Properties().Select(u => new JProperty(u.Name, 0))),
                    ["name"] = w.i18n["texts"]?["outpost.title." + t["wareType"]], ["faction"] = "regional",
                };
                ((JObject)t).Remove("dtRobbery");
                // A transport under way is blocked where it is while the robbers hold its outpost.
                bool moving = t["dtEnd"].Type != JTokenType.Null && t["dtBlocked"].Type == JTokenType.Null && (DateTime)t["dtEnd"] > Clock.Now;
                if (moving) t["dtBlocked"] = Clock.Now;
                c.Event(moving ? "TransportBlockEvent" : "OutpostRobberyEvent", new JObject { ["wareType"] = t["wareType"] });
                c.Changed("map");
            }
            foreach (var o in ((JObject)map["outposts"]).PropertyValues().Where(o => (DateTime)o["dtEnd"] <= Clock.Now && map["transports"][(string)o["wareType"]] != null).ToList())
            {
                string ware = (string)o["wareType"];
                int amount = (int)c.player.town["wares"][ware] / 2;
                // A blocked transport is robbed of its load, then goes on empty.
                var t = map["transports"][ware];
                if (t["dtBlocked"].Type != JTokenType.Null)
                {
                    amount += (int)t["amount"];
                    t["amount"] = 0;
                    Log(c.player, ware)["incident"] = "robbed";
                    Unblock(t);
                }
                c.player.town["wares"][ware] = (int)c.player.town["wares"][ware] - amount;
                t["dtRobbery"] = Clock.Now.AddSeconds((double)w.Con("outposts", (string)o["outpostID"])["robbery"]["after"]);
                o.Parent.Remove();
                c.Event("OutpostRobbedEvent", new JObject { ["wareType"] = ware, ["amount"] = amount });
                c.Changed("map", "town", "wares");
            }
        }

        /// <summary>A blocked transport goes on from where it stood: its trip is put off by the time it stood.</summary>
        private static void Unblock(JToken t)
        {
            if (t["dtBlocked"].Type == JTokenType.Null) return;
            var stood = Clock.Now - (DateTime)t["dtBlocked"];
            t["dtStart"] = ((DateTime)t["dtStart"]).Add(stood);
            t["dtEnd"] = ((DateTime)t["dtEnd"]).Add(stood);
            t["dtBlocked"] = null;
        }

        /// <summary>The log entry of the player's last transport of that ware.</summary>
        private static JToken Log(Player p, string ware) => p.transportLog.LastOrDefault(x => (string)x["wareType"] == ware);

        /// <summary>On the game's clock: halfway along (by its log), the police check a transport. Of every three transports of a
        /// ware, the second meets a patrol and the third a raid; they take the ware's risk (con.tradeWares) in tenths
        /// of the load, a raid twice that.</summary>
        private void Police(Call c)
        {
            foreach (var t in ((JObject)c.player.map["transports"]).PropertyValues().Where(t => t["dtBlocked"].Type == JTokenType.Null))
            {
                string ware = (string)t["wareType"];
                var log = Log(c.player, ware);
                if (log == null || log["incident"] != null || Clock.Now < (DateTime)log["dtStart"] + ((DateTime)log["dtEnd"] - (DateTime)log["dtStart"]) / 2) continue;
                int n = c.player.transportLog.Count(x => (string)x["wareType"] == ware) % 3;
                log["incident"] = n == 2 ? "patrol" : n == 0 ? "razzia" : "";
                if (n == 1) continue;
                int loss = Math.Min((int)t["amount"], (int)log["amount"] * (int)w.con["tradeWares"][ware]["risk"] * (n == 2 ? 1 : 2) / 10);
                t["amount"] = (int)t["amount"] - loss;
                c.Event(n == 2 ? "TransportPatrolEvent" : "TransportRazziaEvent", new JObject { ["wareType"] = ware, ["amount"] = loss });
                c.Changed("map");
            }
        }

        /// <summary>At the world's schedule (all.groupWarSchedule, seconds after the start) the registered clans are
        /// paired into wars of five sectors; a war ends after con.game.groupWarMaxDuration, the clan with more points winning.</summary>
        private void GroupWars(Call c)
        {
            var schedule = w.all["groupWarSchedule"];
            if (Clock.Now >= (DateTime)schedule["dt"])
            {
                var registered = w.groups.Values.Where(g => g["groupWarRegistration"] is JObject).ToList();
                for (int i = 0; i + 1 < registered.Count; i += 2)
                {
                    var war = new JObject
                    {
                        ["warID"] = w.NextID(), ["dtStart"] = Clock.Now, ["dtEnd"] = Clock.Now.AddSeconds((int)w.con["game"]["groupWarMaxDuration"]),
                        ["groups"] = new JArray(registered[i]["groupID"], registered[i + 1]["groupID"]), ["stats"] = new JObject(),
                        ["points"] = new JObject { [(string)registered[i]["groupID"]] = 0, [(string)registered[i + 1]["groupID"]] = 0 },
                        ["sectors"] = new JArray(Enumerable.Range(0, 5).Select(s => new JObject
                        {
                            ["sectorID"] = 200 + s, ["owner"] = null, ["skin"] = "", ["points"] = 10 * (s + 1), ["units"] = new JObject { ["trooper2"] = 2 * (s + 1) },
                            ["positions"] = new JObject { ["trooper2"] = 0 }, ["dtBattleEnd"] = null, ["dtConquer"] = Clock.Now, ["name"] = "Clan sector " + (s + 1), ["faction"] = "regional",
                        })),
                    };
                    w.wars.Add(war);
                    foreach (var g in registered.Skip(i).Take(2)) g["groupWarRegistration"] = null;
                    SyncWar(war);
                }
                schedule["dt"] = ((DateTime)schedule["dt"]).AddDays(1);
                c.Changed("all");
            }
            foreach (JObject war in w.wars.Where(x => x["ended"] == null && (DateTime)x["dtEnd"] <= Clock.Now).ToList())
            {
                war["ended"] = true;
                var points = ((JObject)war["points"]).Properties().ToList();
                foreach (var g in war["groups"].Select(id => w.groups[(int)id]))
                {
                    g["groupWarsTotal"] = (int)g["groupWarsTotal"] + 1;
                    if ((int)points.First(p => p.Name == (string)g["groupID"]).Value > (int)points.First(p => p.Name != (string)g["groupID"]).Value)
                        g["groupWarsWon"] = (int)g["groupWarsWon"] + 1;
                }
                SyncWar(war);
            }
            if (c.player.user["groupStale"] != null)
            {
                c.player.user.Remove("groupStale");
                c.Changed("group");
            }
        }

        /// <summary>Each clan of the war sees it from its side (none once it ended); their members get the clan anew.</summary>
        private void SyncWar(JObject war)
        {
            foreach (var id in war["groups"].Select(x => (int)x))
            {
                var other = w.groups[war["groups"].Select(x => (int)x).First(x => x != id)];
                w.groups[id]["groupWar"] = war["ended"] != null ? null : new JObject
                {
                    ["warID"] = war["warID"], ["dtStart"] = war["dtStart"], ["opponent"] = GroupProfile(other),
                    ["points"] = war["points"][id.ToString()], ["opponentPoints"] = war["points"][(string)other["groupID"]], ["sectors"] = war["sectors"].DeepClone(),
                };
                foreach (var p in Members(w.groups[id])) p.user["groupStale"] = true;
            }
        }

        /// <summary>The wars of the player's clan, latest first, from its side.</summary>
        private void GetGroupWars(Call c)
        {
            var group = w.Group(c.player);
            Check(group != null, "errNoGroup");
            c.result["groupWars"] = new JArray(w.wars.Where(x => x["groups"].Any(g => (int)g == (int)group["groupID"])).Reverse().Select(x => WarEntry((JObject)x, group)));
        }

        /// <summary>One war with its clans' profiles and the members' figures.</summary>
        private void GetGroupWarInfo(Call c)
        {
            var war = w.wars.Cast<JObject>().FirstOrDefault(x => (int)x["warID"] == c.I("warID"));
            var group = w.Group(c.player);
            Check(war != null && group != null && war["groups"].Any(g => (int)g == (int)group["groupID"]), "errUnknownGroupWar");
            var info = WarEntry(war, group);
            info["group"] = GroupProfile(group);
            info["opponentGroup"] = info["opponent"];
            // A clan's hall of fame gains a tenth of its war points.
            info["hofPoints"] = (int)info["points"] / 10;
            info["opponentHofPoints"] = (int)info["opponentPoints"] / 10;
            info["members"] = new JArray(((JObject)war["stats"]).PropertyValues());
            c.result["warInfo"] = info;
        }

        private JObject WarEntry(JObject war, JObject group)
        {
            string me = (string)group["groupID"], other = war["groups"].Select(g => (string)g).First(g => g != me);
            return new JObject
            {
                ["warID"] = war["warID"], ["opponent"] = GroupProfile(w.groups[int.Parse(other)]), ["dtStart"] = war["dtStart"],
                ["dtEnd"] = war["ended"] != null ? war["dtEnd"] : null, ["points"] = war["points"][me], ["opponentPoints"] = war["points"][other],
            };
        }

        /// <summary>The iteration rises to the next region, whose three sectors grow stronger with it.</summary>
        private void NextRegion(Call c)
        {
            // Conquering an outpost's region assigns the outpost; its robbers come later.
            var outpost = w.Con("outposts", (string)c.player.user["iteration"]);
            if (outpost != null)
            {
                c.player.map["transports"][(string)outpost["ware"]] = new JObject
                {
                    ["outpostID"] = outpost["outpostID"], ["wareType"] = outpost["ware"], ["amount"] = 0, ["returning"] = false, ["dtStart"] = null, ["dtEnd"] = null,
                    ["dtBlocked"] = null, ["dtRobbery"] = Clock.Now.AddSeconds((double)outpost["robbery"]["after"]),
                };
                c.Event("OutpostAssignedEvent", new JObject { ["wareType"] = outpost["ware"] });
            }
            int next = (int)c.player.user["iteration"] + 1;
            c.player.user["iteration"] = next;
            c.player.map["sectors"] = new JArray(Enumerable.Range(0, 3).Select(i => new JObject
            {
                ["sectorID"] = i, ["name"] = w.i18n["texts"]?["map.region." + next] + " " + (i + 1), ["faction"] = "regional", ["isLiberated"] = false,
                ["units"] = new JObject { ["trooper2"] = 3 * next * (i + 1) }, ["positions"] = new JObject { ["trooper2"] = 0 },
            }));
            c.Changed("user", "map");
        }

        /// <summary>The player's transports, latest first; one still under way is "transporting".</summary>
        private void GetTransports(Call c)
        {
            c.result["transports"] = new JArray(c.player.transportLog.Reverse().Select(t => new JObject
            {
                ["wareType"] = t["wareType"], ["amount"] = t["amount"], ["dtStart"] = t["dtStart"],
                ["state"] = (string)t["incident"] is string p && p != "" ? p : (DateTime)t["dtEnd"] > Clock.Now ? "transporting" : "arrived",
            }));
        }

        /// <summary>A ranking (happening, group happening, battle), 20 from offset.</summary>
        private void GetRanking(Call c)
        {
            Check(c.F("type") == "happening" || c.F("type") == "groupHappening" || c.F("type") == "battle", "errUnknownRanking");
            var ranked = Ranked(c.F("type"));
            c.result["ranking"] = Rows(ranked, c.I("offset"), Chunk("rankingChunkSize"));
            c.result["chunkSize"] = Chunk("rankingChunkSize");
            c.result["range"] = ranked.Count;
        }
    }
}
