// Game server stand-in: store receipts (each credits its product's coins once), video rewards, profiles by id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace server
{
    public sealed partial class Handlers
    {
        private readonly HashSet<string> _transactions = new HashSet<string>();

        public static void AddShop(Dictionary<string, Action<Call>> all, ServerWorld world)
        {
            var h = new Handlers(world);
            all["payApplePayment"] = h.PayApplePayment;
            all["payGooglePayment"] = h.PayGooglePayment;
            all["payAmazonPayment"] = h.PayAmazonPayment;
            all["getUserProfile"] = h.GetUserProfile;
            foreach (var type in new[] { "Coin", "Construction", "FinishTransport", "PveOpponent", "RankBoost", "SalesBoost", "DoubleLoot", "PvpOpponent" })
                all["claimVideoReward" + type] = c => h.ClaimVideoReward(c, type);
        }

        /// <summary>The payload: base64 of {"productId", "transactionId"}.</summary>
        private void PayApplePayment(Call c)
        {
            JObject receipt = null;
            try { receipt = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(c.F("payload")))); } catch (Exception) { }
            Credit(c, (string)receipt?["productId"], (string)receipt?["transactionId"]);
        }

        /// <summary>The signed purchase data {"productId", "orderId"} with a signature.</summary>
        private void PayGooglePayment(Call c)
        {
            Check(c.F("signature") != "", "errInvalidReceipt");
            JObject receipt = null;
            try { receipt = JObject.Parse(c.F("json")); } catch (Exception) { }
            Credit(c, (string)receipt?["productId"], (string)receipt?["orderId"]);
        }

        /// <summary>The receipt id: "storeProductId:transaction" of a store user.</summary>
        private void PayAmazonPayment(Call c)
        {
            Check(c.F("userId") != "", "errInvalidReceipt");
            var parts = c.F("receiptId").Split(':');
            Credit(c, parts.Length == 2 ? parts[0] : null, c.F("receiptId"));
        }

        /// <summary>A paid, unused transaction of a known product (store ids end in ".productID").</summary>
        private void Credit(Call c, string storeProductId, string transaction)
        {
            Check(!string.IsNullOrEmpty(storeProductId) && !string.IsNullOrEmpty(transaction), "errInvalidReceipt");
            Check(decimal.TryParse(c.F("price"), NumberStyles.Number, CultureInfo.InvariantCulture, out var price) && price > 0 && c.F("iso") != "", "errInvalidReceipt");
            var productId = storeProductId.Substring(storeProductId.LastIndexOf('.') + 1);
            var product = w.payment["products"].FirstOrDefault(p => (string)p["productID"] == productId);
            Check(product != null, "errUnknownProduct");
            Check(_transactions.Add(transaction), "errReceiptUsed");
            c.player.user["coin"] = (int)c.player.user["coin"] + (int)product["coin"];
            c.Changed("user");
        }

        /// <summary>Each watched video takes a token; the coin video brings the constants' videoRewardCoins.</summary>
        private void ClaimVideoReward(Call c, string type)
        {
            var tokens = (int?)c.player.user["rewardedVideoToken"] ?? 0;
            Check(tokens > 0, "errNoVideoToken");
            c.player.user["rewardedVideoToken"] = tokens - 1;
            if (type == "Coin")
                c.player.user["coin"] = (int)c.player.user["coin"] + ((int?)w.con["game"]?["videoRewardCoins"] ?? 0);
            c.Changed("user");
        }
    
        /// <summary>Another player's profile (a push notification names the player by id).</summary>
        private void GetUserProfile(Call c)
        {
            var player = w.players.FirstOrDefault(p => (int?)p.user["userID"] == c.I("userID"));
            Check(player != null, "errUserNotFound");
            var profile = Profile(player);
            profile.Remove("$type");
            c.result["profile"] = profile;
        }
    }
}
