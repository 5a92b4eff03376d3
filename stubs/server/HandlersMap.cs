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

        /// <summary>The player's transports, latest first; one still under way is "transporting".</summary>
        private void GetTransports(Call c)
        {
            c.result["transports"] = new JArray(c.player.transportLog.Reverse().Select(t => new JObject
            {
                ["wareType"] = t["wareType"], ["amount"] = t["amount"], ["dtStart"] = t["dtStart"],
                ["state"] = (DateTime)t["dtEnd"] > Clock.Now ? "transporting" : "arrived",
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
