/*
 * Exercises the coin shop and the payment controller through a booted game and the UnityPurchasing
 * class that the tests drive by hand. A purchase stays pending until a receipt is delivered, and
 * then the server credits its coins; a receipt counts only once; store setup retries with growing
 * waits. The tests also cover an offer that opens the shop, push registration and notification
 * taps, the ad-failed dialog, the version label and plain logging. Most tests call StartTests.Boot
 * for a fresh game against the shared server in StartTests._server. Changes to that server's world
 * or to static settings are undone in finally blocks, because later tests reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using core.ads;
using drataVio;
using drataVio.models;
using Newtonsoft.Json;
using prefabs.shop.item;
using scene.ui;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J37–J40: the coin shop and its store, video rewards without ads, logging and the version label;
    /// the payment controller's rules.
    /// </summary>
    public class ShopTests
    {
        /// <summary>
        /// Reads the text currently shown in the Dialog's message field.
        /// </summary>
        private static string DialogText() => player.Program.Find("Dialog/messageText").GetComponent<UnityEngine.UI.Text>().text;

        /// <summary>The new player's name page closed, the HUD's coins open the coin shop.</summary>
        private static CoinShopItem OpenCoinShop()
        {
            // Hides the fullscreen page a new player starts on, so that the HUD can be tapped.
            prefabs.Fullscreen.Hide();
            player.Program.Run("tap coinsButton");
            EngineHost.Frame();
            // coins_small is the coin pack item that the purchase tests below buy.
            return player.Program.Find("coins_small").GetComponent<CoinShopItem>();
        }

        /// <summary>The store's Google receipt for a product: signed purchase data, as a test approves it.</summary>
        private static string GoogleReceipt(string storeId, string orderId) => JsonConvert.SerializeObject(new
        {
            json = JsonConvert.SerializeObject(new { productId = storeId, orderId }),
            signature = "c2lnbmVk",
        });

        [Fact]
        public void CoinPurchaseStaysUnpaidUntilTheStoreApprovesThenTheServerCreditsItsCoins()
        {
            StartTests.Boot();
            var item = OpenCoinShop();
            // Price and amount texts come from the product list the game received.
            Assert.Equal("$0.99", item.price.text);
            Assert.Equal("100 coins", item.coins.text);
            var coins = Models.user.coin;

            // Tapping starts a purchase; five seconds of frames show that nothing is credited
            // without the store's approval.
            player.Program.Tap(item.button.gameObject);
            EngineHost.Wait(5);
            // pending holds the product that is waiting for the store's answer.
            Assert.Equal("coins_small", UnityPurchasing.pending?.productId);
            Assert.Equal(coins, Models.user.coin);
            Assert.Empty(UnityPurchasing.confirmed);

            // Delivering a receipt for the pending purchase makes the client send it to the
            // server; two frames cover that request and its answer.
            UnityPurchasing.Deliver(GooglePlay.Name, storeId => GoogleReceipt(storeId, "GPA.1"));
            EngineHost.Frames(2);
            Assert.Equal(coins + 100, Models.user.coin);
            // Confirmation to the store comes only after the server credits the coins, and it
            // empties pending.
            Assert.Equal("coins_small", UnityPurchasing.confirmed.Single().definition.id);
            Assert.Null(UnityPurchasing.pending);
        }

        [Fact]
        public void AnOfferOnTheWorldsScheduleQueuesTheCoinShopAsFeedback()
        {
            StartTests.Boot();
            prefabs.Fullscreen.Hide();
            var payment = StartTests._server.World.payment;
            // payment is the shared server's live world object, so an offer time of 0 is already
            // past.
            payment["offerAt"] = 0;
            try
            {
                // The next request after the offer's time brings it.
                player.Program.Run("tap Controllers/_town/farmer/BuildingSigns(Clone)/resourceSign");
                // Two frames cover the tap's request and its answer, which carries the offer.
                EngineHost.Frames(2);
                Assert.True(prefabs.Fullscreen.IsShowing<prefabs.shop.Shop>());
                Assert.True(player.Program.Find("Fullscreen/Shop/pages/coins").activeSelf);
            }
            finally
            {
                // The offer ends, on the server and in the models that the next tests' clients keep.
                payment.Remove("offerAt");
                ((Newtonsoft.Json.Linq.JObject)payment["products"][0]).Remove("offerID");
                Models.payment.products[0].offerID = 0;
            }
        }

        [Fact]
        public void OnePurchaseAtATimeAndAReceiptCountsOnce()
        {
            StartTests.Boot();
            var item = OpenCoinShop();
            player.Program.Tap(item.button.gameObject);
            // The second tap comes while the first purchase is pending and is refused with the
            // purchaseActive dialog.
            player.Program.Tap(item.button.gameObject);
            EngineHost.Frame();
            Assert.Equal(Models.i18n.Get("payment.purchaseActive.text"), DialogText());

            // A cancel frees the controller for the next purchase.
            UnityPurchasing.Fail(PurchaseFailureReason.UserCancelled);
            // The next tap starts a new pending purchase right away, without a frame.
            player.Program.Tap(item.button.gameObject);
            Assert.Equal("coins_small", UnityPurchasing.pending?.productId);

            // A receipt already used isn't credited nor confirmed, so the purchase stays pending.
            var coins = Models.user.coin;
            // The first delivery of this order id is credited and confirmed.
            UnityPurchasing.Deliver(GooglePlay.Name, storeId => GoogleReceipt(storeId, "GPA.2"));
            EngineHost.Frames(2);
            player.Program.Tap(item.button.gameObject);
            // The same order id, delivered for a new purchase, is refused by the server, so coins
            // and confirmations stay at one pack.
            UnityPurchasing.Deliver(GooglePlay.Name, storeId => GoogleReceipt(storeId, "GPA.2"));
            EngineHost.Frames(2);
            Assert.Equal(coins + 100, Models.user.coin);
            Assert.Single(UnityPurchasing.confirmed);
            Assert.NotNull(UnityPurchasing.pending);
        }

        [Fact]
        public void StoreInitRetriesWithGrowingWaitsAndStopsAtOnceWhenTheAppIsUnknown()
        {
            var warnings = new List<string>();
            Action<LogType, string> log = (type, text) => { if (type == LogType.Warning) warnings.Add(text); };
            // The frame step is saved to be restored; at 0.5 s a frame, Wait passes the long retry
            // delays in fewer frames.
            var step = EngineHost.frameStep;
            EngineHost.Logged += log;
            try
            {
                // Store setup keeps failing with this reason until initFailure is cleared.
                UnityPurchasing.initFailure = InitializationFailureReason.NoProductsAvailable;
                StartTests.Boot();
                EngineHost.frameStep = 0.5f;
                // Attempts 2 and 3 come after 10 s and 20 s more; the fourth, 30 s later, succeeds.
                EngineHost.Wait(30);
                Assert.False(App.paymentController.IsInitialized());
                UnityPurchasing.initFailure = null;
                // Once the failure is cleared, the next attempt succeeds within these 31 seconds.
                EngineHost.Wait(31);
                Assert.True(App.paymentController.IsInitialized());
                // A late success is still logged as a warning that gives the attempt count.
                Assert.Contains("UnityPurchasingInitializeFailed, but successfully recovered after 4 attempts", warnings);

                UnityPurchasing.initFailure = InitializationFailureReason.NoProductsAvailable;
                StartTests.Boot();
                // Waits grow by 10 s per retry, so 10 × (1 + … + 10) = 550 s covers ten retries
                // after the first attempt, and 1 s more lets the last one fail: 11 attempts in
                // all.
                EngineHost.Wait(10 * (1 + 2 + 3 + 4 + 5 + 6 + 7 + 8 + 9 + 10) + 1);
                Assert.Contains("UnityPurchasingInitializeFailed w/ NoProductsAvailable after 11 attempts", warnings);

                UnityPurchasing.initFailure = InitializationFailureReason.AppNotKnown;
                StartTests.Boot();
                // With AppNotKnown, no second attempt is made even in 100 s.
                EngineHost.Wait(100);
                Assert.Contains("UnityPurchasingInitializeFailed w/ AppNotKnown after 1 attempts", warnings);
                Assert.False(App.paymentController.IsInitialized());
            }
            finally
            {
                // Reset even when an assertion fails, since these statics stay in effect for later
                // tests.
                UnityPurchasing.initFailure = null;
                EngineHost.frameStep = step;
                EngineHost.Logged -= log;
            }
        }

        [Fact]
        public void VideoRewardWithoutAnAdShowsTheAdFailedDialog()
        {
            StartTests.Boot();
            // No ad is loaded for double loot.
            Assert.False(VideoReward.IsAvailable(VideoReward.Type.DoubleLoot));
            // The callback overload leaves the check to its caller, so the ad is asked for and fails.
            VideoReward.PlayForDoubleLoot(1);
            EngineHost.Frame();
            Assert.Equal(Models.i18n.Get("errAdFailedToLoad"), DialogText());
            // The screen blocker is left off after the failure.
            Assert.False(player.Program.Find("ScreenBlocker/blockerImage").activeSelf);
        }

        [Fact]
        public void PushRegistrationReachesTheServerAndATappedNotificationOpensItsScreen()
        {
            // A private server rather than the shared one, so the test can read what its world
            // stores for the newly registered player.
            var server = new server.GameServer(System.IO.Path.Combine(AppContext.BaseDirectory, "world.json"), 0);
            server.Start();
            try
            {
                App.serverUrl = server.Url.TrimEnd('/');
                // Booting with a new data folder makes a new device; three frames let its start-up
                // requests, including the push registration, complete.
                player.Boot.Scene(StartTests.NewDataFolder());
                EngineHost.Frames(3);
                // The server's record for this user holds the push provider the client registered.
                Assert.Equal("FCM", (string)server.World.players.Single(p => (int)p.user["userID"] == Models.user.userID).user["pushProvider"]);

                // A notification carrying open=payment opens the coin shop.
                UTNotifications.Manager.Click(new Dictionary<string, string> { ["open"] = "payment" });
                EngineHost.Frame();
                Assert.True(player.Program.Find("coins_small").activeInHierarchy);

                // Any other player who has a name; open=profile with that userID shows their
                // profile in the Dialog after two frames.
                var other = server.World.players.First(p => (int)p.user["userID"] != Models.user.userID && p.user["name"] != null);
                UTNotifications.Manager.Click(new Dictionary<string, string> { ["open"] = "profile", ["userID"] = other.user["userID"].ToString() });
                EngineHost.Frames(2);
                Assert.Equal((string)other.user["name"], player.Program.Find("Dialog/titleText").GetComponent<UnityEngine.UI.Text>().text);
            }
            finally
            {
                server.Dispose();
            }
        }

        [Fact]
        public void VersionLabelAndPlainLogsGoToTheEngineLog()
        {
            StartTests.Boot();
            // The label is "v " followed by the application version.
            Assert.Equal("v " + Application.version, player.Program.Find("VersionText").GetComponent<UnityEngine.UI.Text>().text);
            var logged = new List<(LogType, string)>();
            Action<LogType, string> log = (type, text) => logged.Add((type, text));
            EngineHost.Logged += log;
            // global::Debug is the global namespace's Debug type, not UnityEngine.Debug; its plain
            // message reaches the engine log at Log level.
            global::Debug.Log("shop test");
            EngineHost.Logged -= log;
            Assert.Contains((LogType.Log, "shop test"), logged);
        }
    }
}
