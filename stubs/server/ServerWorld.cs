// Game server stand-in: the world in memory, read from world.json or from a state file that keeps it
// between starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace server
{
    /// <summary>A player's own models and the server's bookkeeping for them.</summary>
    public sealed class Player
    {
        public string token;
        public JObject user, town, map, wares = new JObject { ["version"] = 0 };
        public DateTime produced = Clock.Now;
        public readonly Dictionary<string, double> carry = new Dictionary<string, double>();
        public readonly JArray transportLog = new JArray();
        /// <summary>Tokens of further devices moved to this player (PIN or Facebook login).</summary>
        public readonly HashSet<string> devices = new HashSet<string>();
        /// <summary>Server events kept for this player until its next answer.</summary>
        public readonly JArray pending = new JArray();
        /// <summary>Models changed outside its requests (e.g. by a mailed link), sent with its next answer.</summary>
        public readonly JArray changed = new JArray();
        /// <summary>The code of the e-mail verification link last mailed.</summary>
        public string emailCode;

        public JObject Model(string name) => name == "user" ? user : name == "town" ? town : name == "map" ? map : name == "wares" ? wares : null;
    }

    public sealed class ServerWorld
    {
        public static readonly string[] PlayerModels = { "user", "town", "map", "wares" };
        public static readonly string[] SharedModels = { "con", "i18n", "all", "payment" };

        /// <summary>The constants and texts are read anew from their files at each start, not kept.</summary>
        [NonSerialized] public readonly JObject con, i18n;
        public readonly JObject all, payment, newPlayer, news;
        /// <summary>The server's own address, for links in its mails.</summary>
        [NonSerialized] public string url;
        /// <summary>The seasonal events: when each runs (seconds after start), its tokens and rewards.</summary>
        public readonly JObject seasons;
        public readonly Dictionary<int, JObject> groups = new Dictionary<int, JObject>();
        public readonly List<Player> players = new List<Player>();
        public readonly Dictionary<int, JObject> battles = new Dictionary<int, JObject>();
        /// <summary>The clan wars run: the groups, points per group, sectors and member stats.</summary>
        public readonly JArray wars = new JArray();
        /// <summary>The mails the server would send (PINs, verification links, support tickets), also printed.</summary>
        public readonly List<JObject> mails = new List<JObject>();
        private int _nextID = 1000;
        /// <summary>When the world started: world.json's schedule counts seconds from here, on the game's clock.</summary>
        public readonly DateTime started = Clock.Now;
        /// <summary>Rules that run after Tick, at each request of a player: each area adds its own.</summary>
        public event Action<Call> Ticks;

        /// <summary>The texts come from the file that i18n.textsFile names beside world.json.</summary>
        public ServerWorld(string worldJsonPath)
        {
            var w = JObject.Parse(File.ReadAllText(worldJsonPath));
            con = (JObject)w["con"];
            i18n = (JObject)w["i18n"];
            if (i18n["textsFile"] != null)
                i18n["texts"] = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(worldJsonPath)), (string)i18n["textsFile"])));
            i18n.Remove("textsFile");
            all = (JObject)w["all"];
            payment = (JObject)w["payment"];
            newPlayer = (JObject)w["newPlayer"];
            news = (JObject)w["news"] ?? new JObject();
            seasons = (JObject)w["seasons"] ?? new JObject();
            foreach (JObject g in w["groups"]) groups[(int)g["groupID"]] = g;
            foreach (JObject p in w["players"]) players.Add(Fill(p));
        }

        /// <summary>The whole world, its fields and its players' (all but the rules and what isn't serialized), as the state file keeps it.</summary>
        public JObject Save()
        {
            var state = Write(this);
            state["players"] = new JArray(players.Select(Write));
            return state;
        }

        /// <summary>Replaces the world with a saved one.</summary>
        public void Load(JObject state)
        {
            Read(this, state);
            players.Clear();
            foreach (JObject p in state["players"])
            {
                var player = new Player();
                Read(player, p);
                players.Add(player);
            }
        }

        private static IEnumerable<FieldInfo> Kept(object o) => o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsDefined(typeof(NonSerializedAttribute)) && f.Name != "players");
        private static JObject Write(object o) =>
            new JObject(Kept(o).Select(f => new JProperty(f.Name, f.GetValue(o) == null ? JValue.CreateNull() : JToken.FromObject(f.GetValue(o)))));
        private static void Read(object o, JObject state)
        {
            foreach (var f in Kept(o).Where(f => state[f.Name] != null)) f.SetValue(o, state[f.Name].ToObject(f.FieldType));
        }

        /// <summary>The news comes out now (the server's start does this; world.json's latestNews is old).</summary>
        public void PublishNews()
        {
            news["dt"] = all["latestNews"] = Clock.Now;
            all["version"] = (int)all["version"] + 1;
        }

        public int NextID() => ++_nextID;
        public DateTime At(JToken secondsAfterStart) => started.AddSeconds((double)secondsAfterStart);

        /// <summary>Keeps a server event for a player; it goes out with that player's next answer.</summary>
        public void Send(Player p, string type, JObject data)
        {
            data.AddFirst(new JProperty("$type", type));
            p.pending.Add(data);
        }
        public Player ByToken(string token) => string.IsNullOrEmpty(token) ? null : players.FirstOrDefault(p => p.token == token || p.devices.Contains(token));
        public JObject Con(string section, string key) => (JObject)con[section]?[key];
        public JObject Group(Player p) => groups.TryGetValue((int?)p.user["groupID"] ?? 0, out var g) ? g : null;

        /// <summary>A new player from the template: no name, a fresh token and id.</summary>
        public Player NewPlayer(string token = "")
        {
            var p = Fill((JObject)newPlayer.DeepClone());
            p.token = token != "" ? token : Guid.NewGuid().ToString("N");
            p.user["userID"] = NextID();
            // A duration item given as seconds runs that long from now.
            foreach (var item in ((JObject)p.user["durationItems"] ?? new JObject()).Properties().Where(i => i.Value.Type == JTokenType.Integer))
                item.Value = Clock.Now.AddSeconds((int)item.Value);
            players.Add(p);
            return p;
        }

        /// <summary>Builds a player from world.json (a new player's town and map unless it has its own); every
        /// building of the constants gets its level's fields.</summary>
        private Player Fill(JObject p)
        {
            var player = new Player { token = (string)p["token"], user = (JObject)p["user"],
                town = (JObject)(p["town"] ?? newPlayer["town"].DeepClone()), map = (JObject)(p["map"] ?? newPlayer["map"].DeepClone()) };
            var levels = (JObject)player.town["buildings"] ?? new JObject();
            player.town["buildings"] = new JObject();
            foreach (var b in ((JObject)con["buildings"]).Properties())
                SetLevel(player.town, b.Name, (int?)levels[b.Name] ?? 0);
            // Wares already waiting in buildings, to be collected.
            foreach (var w in ((JObject)player.town["buildingWares"] ?? new JObject()).Properties())
                player.town["buildings"][w.Name]["wares"] = w.Value;
            player.town.Remove("buildingWares");
            return player;
        }

        /// <summary>Sets a building's level with its effect, storage and the cost of the next level.</summary>
        public void SetLevel(JObject town, string type, int level)
        {
            var con = Con("buildings", type);
            var levels = (JArray)con["levels"];
            var current = level > 0 ? levels[level - 1] : null;
            var next = level < (int)con["maxLevel"] ? levels[level] : null;
            var b = (JObject)town["buildings"][type] ?? new JObject { ["type"] = type, ["wares"] = 0 };
            b["level"] = level;
            b["primaryEffect"] = (int?)current?["effect"] ?? 0;
            b["maxWares"] = (int?)current?["maxWares"] ?? 0;
            b["energy"] = (int?)current?["energy"] ?? 0;
            b["upgradeCosts"] = new JObject { ["money"] = (int?)next?["money"] ?? 0 };
            b["upgradeDuration"] = (int?)next?["duration"] ?? 0;
            b["buildingRequirements"] = next?["requires"]?.DeepClone() ?? new JObject();
            town["buildings"][type] = b;
            if ((string)con["clazz"] == "storage") town["maxWares"][(string)con["resource"]] = (int)b["primaryEffect"];
            var buildings = ((JObject)town["buildings"]).Properties().Select(x => (JObject)x.Value).ToList();
            town["energyGain"] = buildings.Where(x => (string)x["type"] == "energy").Sum(x => (int)x["primaryEffect"]);
            town["energyLoss"] = buildings.Sum(x => (int)x["energy"]);
            town["maxProduction"] = new JObject(buildings.Where(x => (string)Con("buildings", (string)x["type"])["clazz"] == "production")
                .GroupBy(x => (string)Con("buildings", (string)x["type"])["resource"]).Select(g => new JProperty(g.Key, g.Sum(x => (int)x["primaryEffect"]))));
        }

        /// <summary>What time did meanwhile: finished jobs take effect, battles end, production buildings fill up.</summary>
        public void Tick(Call c)
        {
            var now = Clock.Now;
            var town = c.player.town;
            foreach (var next in ((JArray)town["next"]).Where(n => (DateTime)n["dtEnd"] <= now).ToList())
            {
                if ((string)next["clazz"] == "building") { SetLevel(town, (string)next["type"], (int)next["level"]); c.Changed("user"); }
                else town["units"][(string)next["type"]] = ((int?)town["units"][(string)next["type"]] ?? 0) + (int)next["num"];
                next.Remove();
                c.Changed("town");
            }
            // An arrived transport waits in town, with no dates, to be unloaded.
            foreach (var t in ((JObject)c.player.map["transports"]).Properties().Select(p => p.Value)
                .Where(t => t["dtEnd"].Type != JTokenType.Null && t["dtBlocked"].Type == JTokenType.Null && (DateTime)t["dtEnd"] <= now))
            {
                t["dtStart"] = t["dtEnd"] = null;
                c.Changed("map");
            }
            foreach (var battle in ((JObject)c.player.map["activeBattles"]).Properties().Where(b => (DateTime)b.Value["dtEnd"] <= now).ToList())
            {
                battle.Remove();
                c.Changed("map");
            }
            // Each test's game clock starts anew, so a known player's clock may be behind its last request.
            double hours = Math.Max(0, (now - c.player.produced).TotalHours);
            if (now > c.player.produced) c.player.produced = now;
            double gain = (double)town["energyGain"], loss = (double)town["energyLoss"];
            double energy = loss <= 0 ? 1 : Math.Min(1, gain / loss);
            foreach (JObject b in ((JObject)town["buildings"]).Properties().Select(x => x.Value))
            {
                string type = (string)b["type"];
                if ((string)Con("buildings", type)["clazz"] != "production" || (int)b["level"] <= 0) continue;
                c.player.carry.TryGetValue(type, out double carry);
                carry += (int)b["primaryEffect"] * hours * energy;
                int add = Math.Min((int)carry, (int)b["maxWares"] - (int)b["wares"]);
                c.player.carry[type] = add < (int)carry ? 0 : carry - add;
                if (add <= 0) continue;
                b["wares"] = (int)b["wares"] + add;
                c.Changed("town", "wares");
            }
            Ticks?.Invoke(c);
        }

        /// <summary>The changed models with bumped versions (every model on login).</summary>
        public JObject Models(Call c)
        {
            var models = new JObject();
            if (c.player == null) return models;
            foreach (var name in c.changed)
            {
                var model = c.player.Model(name) ?? Shared(name, c.player);
                if (model == null) continue;
                model["version"] = ((int?)model["version"] ?? 0) + 1;
                if (name == "user") model["builtBuildings"] = Built(c.player);
                models[name] = model.DeepClone();
            }
            if (c.result["token"] != null)
                foreach (var name in PlayerModels.Concat(SharedModels).Append("group"))
                {
                    var model = c.player.Model(name) ?? Shared(name, c.player);
                    if (name == "user") model["builtBuildings"] = Built(c.player);
                    if (model != null) models[name] = model.DeepClone();
                    // The player's own models come at version 0, which replaces what the client
                    // holds even if it held another player's newer models.
                    if (model != null && !SharedModels.Contains(name)) models[name]["version"] = 0;
                }
            if (models["group"] is JObject g) g["userRights"] = Rights(c.player);
            return models;
        }

        /// <summary>The user's built buildings with their levels, from the town.</summary>
        public static JObject Built(Player p) =>
            new JObject(((JObject)p.town["buildings"]).Properties().Where(b => (int)b.Value["level"] > 0).Select(b => new JProperty(b.Name, b.Value["level"])));

        private JObject Shared(string name, Player p) =>
            name == "con" ? con : name == "i18n" ? i18n : name == "all" ? all : name == "payment" ? payment :
            name == "group" ? Group(p) : null;

        /// <summary>Group rights from the member's rank: the boss all, the vice all but deleting, others mail.</summary>
        public int Rights(Player p)
        {
            int rank = (int?)p.user["groupRank"] ?? 0;
            return rank == 1 ? 0x1F : rank == 2 ? 0x0F : rank > 0 ? 0x01 : 0;
        }
    }
}
