// Game server stand-in: town actions (upgrades, wares, transports, training).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace server
{
    public sealed partial class Handlers
    {
        private static JObject Building(Call c, string type)
        {
            var b = (JObject)c.player.town["buildings"][type];
            Check(b != null, "errUnknownBuilding");
            return b;
        }

        // Coin prices, as the client's BuyAndStart: missing money per started 100, time per started minute.
        private const int MoneyPerCoin = 100, SecondsPerCoin = 60;
        private static int CoinsForMoney(int missing) => (Math.Max(0, missing) + MoneyPerCoin - 1) / MoneyPerCoin;
        private static int CoinsForSeconds(double seconds) => seconds <= 0 ? 0 : (int)Math.Ceiling(seconds / SecondsPerCoin);

        private static bool BuildingJobRuns(JObject town) => ((JArray)town["next"]).Any(n => (string)n["clazz"] == "building");

        /// <summary>Takes the cost and starts the next level; it is reached at dtEnd. One building job at a time.</summary>
        private void UpgradeBuilding(Call c)
        {
            var b = CheckUpgrade(c);
            Check(!BuildingJobRuns(c.player.town), "errJobRunning");
            int cost = (int)b["upgradeCosts"]["money"];
            Check((int)c.player.town["wares"]["money"] >= cost, "errNotEnoughMoney");
            StartUpgrade(c, b, cost);
        }

        /// <summary>Coins buy the missing money and a second building job; the price sent must be the price now.</summary>
        private void BuyAndStartBuilding(Call c)
        {
            var town = c.player.town;
            var b = CheckUpgrade(c);
            int cost = (int)b["upgradeCosts"]["money"], money = (int)town["wares"]["money"];
            int coins = CoinsForMoney(cost - money)
                + (BuildingJobRuns(town) ? (int)w.con["game"]["nextJobCoins"] : 0);
            Check(coins > 0 && c.F("coins") == coins.ToString(), "errPriceChanged");
            TakeCoins(c, coins);
            StartUpgrade(c, b, Math.Min(cost, money));
        }

        /// <summary>Coins for the time left finish a running job now.</summary>
        private void FinishNext(Call c)
        {
            var town = c.player.town;
            var next = ((JArray)town["next"]).FirstOrDefault(n => (string)n["nextID"] == c.F("nextID"));
            Check(next != null, "errNoJob");
            double left = ((DateTime)next["dtEnd"] - Clock.Now).TotalSeconds;
            TakeCoins(c, CoinsForSeconds(left));
            next["dtEnd"] = Clock.Now;
            w.Tick(c);
        }

        private void TakeCoins(Call c, int coins)
        {
            Check((int)c.player.user["coin"] >= coins, "errNotEnoughCoins");
            c.player.user["coin"] = (int)c.player.user["coin"] - coins;
            c.Changed("user");
        }

        private JObject CheckUpgrade(Call c)
        {
            var town = c.player.town;
            var b = Building(c, c.F("type"));
            Check((int)b["level"] < (int)w.Con("buildings", c.F("type"))["maxLevel"], "errMaxLevel");
            Check(!((JArray)town["next"]).Any(n => (string)n["type"] == c.F("type")), "errAlreadyUpgrading");
            foreach (var req in ((JObject)b["buildingRequirements"]).Properties())
                Check((int)town["buildings"][req.Name]["level"] >= (int)req.Value, "errRequirements");
            return b;
        }

        private void StartUpgrade(Call c, JObject b, int money)
        {
            var town = c.player.town;
            town["wares"]["money"] = (int)town["wares"]["money"] - money;
            var now = Clock.Now;
            ((JArray)town["next"]).Add(new JObject
            {
                ["nextID"] = w.NextID(), ["clazz"] = "building", ["type"] = b["type"], ["level"] = (int)b["level"] + 1, ["num"] = 1,
                ["dtStart"] = now, ["dtEnd"] = now.AddSeconds((int)b["upgradeDuration"]),
            });
            c.Changed("town");
            Achieve(c, "buildingsUpgraded");
        }

        /// <summary>Moves a building's wares into the town's store as far as it has room.</summary>
        private int Transfer(Call c, JObject b)
        {
            var town = c.player.town;
            string res = (string)w.Con("buildings", (string)b["type"])["resource"];
            int room = (int)town["maxWares"][res] - (int)town["wares"][res];
            int amount = Math.Max(0, Math.Min((int)b["wares"], room));
            if (amount == 0) return 0;
            b["wares"] = (int)b["wares"] - amount;
            town["wares"][res] = (int)town["wares"][res] + amount;
            c.Changed("town", "wares");
            return amount;
        }

        private void TransferWares(Call c)
        {
            var b = Building(c, c.F("type"));
            Check((int)b["wares"] > 0, "errNoWares");
            c.result["amount"] = Transfer(c, b);
            Check((int)c.result["amount"] > 0, "errStorageFull");
        }

        private void TransferAllWares(Call c)
        {
            var full = ((JObject)c.player.town["buildings"]).Properties().Select(p => (JObject)p.Value).Where(b => (int)b["wares"] > 0).ToList();
            Check(full.Count > 0, "errNoWares");
            c.result["amount"] = full.Sum(b => Transfer(c, b));
            Check((int)c.result["amount"] > 0, "errStorageFull");
        }

        /// <summary>Sends a transport from the player's outpost of that ware; it arrives after the outpost's duration.</summary>
        private void StartTransport(Call c)
        {
            string ware = c.F("wareType");
            var t = c.player.map["transports"][ware] as JObject;
            Check(t != null, "errNoOutpost");
            Check(t["dtEnd"].Type == JTokenType.Null && (int)t["amount"] == 0, "errTransportRunning");
            var con = w.Con("outposts", (string)t["outpostID"]);
            var now = Clock.Now;
            t["amount"] = con["load"];
            t["dtStart"] = now;
            t["dtEnd"] = now.AddSeconds((int)con["duration"]);
            t["dtBlocked"] = null;
            c.player.transportLog.Add(t.DeepClone());
            c.Changed("map");
        }

        /// <summary>Unloads an arrived transport into the store; what doesn't fit stays on it.</summary>
        private void UnloadTransport(Call c)
        {
            string ware = c.F("wareType");
            var t = c.player.map["transports"][ware];
            Check(t != null && t.Type == JTokenType.Object && (int)t["amount"] > 0, "errNoTransport");
            Check(t["dtEnd"].Type == JTokenType.Null, "errTransportMoving");
            var town = c.player.town;
            int amount = Math.Min((int)t["amount"], (int)town["maxWares"][ware] - (int)town["wares"][ware]);
            Check(amount > 0, "errStorageFull");
            town["wares"][ware] = (int)town["wares"][ware] + amount;
            t["amount"] = (int)t["amount"] - amount;
            c.result["amount"] = amount;
            c.Changed("town", "map");
        }

        /// <summary>Sets the skill training per unit type within the constants' maximums; a unit's skills
        /// together stay within the training grounds' effect.</summary>
        private void SetTraining(Call c)
        {
            var game = w.con["game"];
            foreach (var p in c.Params().Properties())
            {
                Check(w.Con("units", p.Name) != null, "errUnknownUnit");
                Check((int?)p.Value["power"] <= (int)game["maxSkillPower"] && (int?)p.Value["health"] <= (int)game["maxSkillHealth"]
                    && (int?)p.Value["medEvac"] <= (int)game["maxSkillMedEvac"]
                    && (int)p.Value["power"] + (int)p.Value["health"] + (int)p.Value["medEvac"] <= (int)Building(c, "trainingGrounds")["primaryEffect"], "errInvalidTraining");
            }
            c.player.town["training"] = c.Params();
            c.Changed("town");
        }

        /// <summary>A seasonal event's data is the user's while it runs (world.json's seasons, on the game's clock), and its
        /// boss sector is in the map (keyed easter, xmas, halloween) from the event's start until it ends.</summary>
        private void Seasons(Call c)
        {
            var bosses = (JObject)(c.player.map["bossSectors"] ??= new JObject());
            foreach (var season in w.seasons.Properties())
            {
                bool runs = w.At(season.Value["start"]) <= Clock.Now && Clock.Now < w.At(season.Value["end"]);
                if (runs == c.player.user[season.Name] is JObject) continue;
                c.player.user[season.Name] = runs ? season.Value["tokens"].DeepClone() : null;
                string boss = season.Name.Replace("Event", "");
                bosses.Remove(boss);
                if (runs && season.Value["boss"] is JObject sector) bosses[boss] = sector.DeepClone();
                c.Changed("user", "map");
            }
        }

        /// <summary>Pays a reward once its tokens are collected; each reward is paid once.</summary>
        private void ClaimEventReward(Call c, string season)
        {
            var data = c.player.user[season] as JObject;
            var reward = w.seasons[season]?["rewards"]?[c.F("reward")];
            Check(data != null && reward != null, "errNoEvent");
            string tokens = (string)reward["tokens"];
            Check((int)data[tokens] >= (int)data[tokens + "Needed"], "errNotEnoughTokens");
            var claimed = (JArray)(data["claimed"] ??= new JArray());
            Check(!claimed.Any(r => (string)r == c.F("reward")), "errRewardClaimed");
            claimed.Add(c.F("reward"));
            c.player.user["coin"] = (int)c.player.user["coin"] + (int)reward["coin"];
            c.Changed("user");
            // The reward's popup comes with this answer.
            SeasonRewards(c);
        }
    }
}
