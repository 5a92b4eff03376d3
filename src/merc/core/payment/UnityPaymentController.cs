/*
 * Connects the game's payment models to Unity IAP. Initialisation waits for two change events in
 * order, constants then payment, so product IDs are known before every payment item is registered
 * as a consumable with store-specific IDs. A failed initialisation is retried with growing delays.
 * Each later payment change rebuilds the product list by pairing server products with store
 * products. Purchases are guarded by one in-progress flag, and each receipt goes to the server
 * action for its store, which confirms the pending purchase and clears the flag in its success
 * callback.
 */
namespace merc.core.payment
{
    using System.Collections.Generic;
    using System.Linq;
    using global::core;
    using RSG;

    using global::core.billing;

    using drataVio;
    using drataVio.core;
    using drataVio.core.actions;

    using drataVio.models;
    using drataVio.models.payment;

    using Newtonsoft.Json;

    using scene.ui;

    using UnityEngine;
    using UnityEngine.Purchasing;
    using UnityEngine.Purchasing.Extension;

    using Constants = drataVio.models.Constants;

    public class UnityPaymentController : IPaymentController, IStoreListener
    {
        private IStoreController _controller;
        private IExtensionProvider _extensions;
        /// <summary>
        /// Blocks a second purchase until the first fails or its server payment succeeds.
        /// </summary>
        private bool _isCurrentlyPurchasing;

        private const string COMMON_BUNDLE_ID = "com.seal.vikings";
        private const string MAC_BUNDLE_ID = "com.seal.vikingsMac";

        /// <summary>
        /// Counts calls to InitUnityPurchasing; the count sets both the retry delay and the give-up
        /// limit.
        /// </summary>
        private int _initAttempts;

        private readonly List<ASealPaymentProductModel> _products = new List<ASealPaymentProductModel>();

        public UnityPaymentController()
        {
            // Subscribing in the constructor means the controller must exist before the constants
            // change event fires.
            ChangeEventSource<Constants>.Changed += this.Init1;
        }

        private void Init1()
        {
            // Each step unsubscribes itself, so the chain runs once even when the events fire
            // again.
            ChangeEventSource<Constants>.Changed -= this.Init1;
            ChangeEventSource<Payment>.Changed += this.Init2;
        }

        private void Init2()
        {
            ChangeEventSource<Payment>.Changed -= this.Init2;

            this.InitUnityPurchasing();
            // Product list rebuilding is hooked up only here, after purchasing initialisation has
            // been requested.
            ChangeEventSource<Payment>.Changed += this.OnPaymentChanged;
        }

        private void InitUnityPurchasing()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var paymentItem in Models.con.paymentItems)
            {
                // Each product is registered under two store IDs: the common bundle prefix for the
                // mobile stores and the Mac bundle prefix for the Mac store, each followed by a
                // dot and the product ID.
                builder.AddProduct(
                    paymentItem.productID,
                    ProductType.Consumable,
                    new IDs
                        {
                            { COMMON_BUNDLE_ID + "." + paymentItem.productID, GooglePlay.Name, AmazonApps.Name, AppleAppStore.Name },
                            { MAC_BUNDLE_ID + "." + paymentItem.productID, MacAppStore.Name },
                        });
            }

            // The count is raised before Initialize, so the first failure sees 1 and waits 10
            // before the second try.
            this._initAttempts++;
            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this._controller = controller;
            this._extensions = extensions;
            App.instance.SetupCulture(true);

            // More than one attempt means at least one earlier initialisation failed before a
            // retry succeeded.
            if (this._initAttempts > 1)
            {
                Debug.LogWarning("UnityPurchasingInitializeFailed, but successfully recovered after " + this._initAttempts + " attempts");
            }

            ChangeEventSource<Payment>.MaybeFire();
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Gives up after more than ten attempts, or at once when the store does not know the
            // app. The delay grows by 10 per attempt, so waits run 10, 20, and so on up to 100.
            if (this._initAttempts > 10 || error == InitializationFailureReason.AppNotKnown)
            {
                Debug.LogWarning("UnityPurchasingInitializeFailed w/ " + error + " after " + this._initAttempts + " attempts");
                return;
            }

            // retry
            App.promiseTimer.WaitFor(this._initAttempts * 10f).Then(() => { this.InitUnityPurchasing(); });
        }

        private void OnPaymentChanged()
        {
            // Before initialisation succeeds there are no store products, so every entry gets a
            // null product and reports itself not purchasable, with an empty price.
            var products = this._controller != null ? this._controller.products.all : new Product[0];

            this._products.Clear();
            foreach (var paymentProduct in Models.payment.products)
            {
                this._products.Add(
                    new UnityPaymentProduct(products.FirstOrDefault(v => v.definition.id == paymentProduct.productID), paymentProduct));
            }

            prefabs.PaymentOffers.HandleOfferPopup();
        }

        public bool IsInitialized()
        {
            return this._controller != null;
        }

        public void PurchaseProduct(PaymentProductModel product)
        {
            // Without a store controller the request is only logged; no dialog is shown and the
            // flag stays unchanged.
            if (this._controller == null)
            {
                Debug.LogError("PurchaseProduct(" + product.productID + ") used, but UnityPurchasing not available");
            }
            else
            {
                if (this._isCurrentlyPurchasing)
                {
                    Dialog.Ok(Models.i18n.Get("payment.purchaseActive.title"), Models.i18n.Get("payment.purchaseActive.text"));
                }
                else
                {
                    this._isCurrentlyPurchasing = true;
                    // The developer payload carries the offer ID and the current server time as a
                    // serialized tuple.
                    var payload = new Tuple<int, string>(product.offerID, App.ServerNow.ToString()).Serialize();
                    this._controller.InitiatePurchase(product.productID, payload);
                }
            }
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            this._isCurrentlyPurchasing = false;

            if (reason == PurchaseFailureReason.UserCancelled)
            {
                // do not show an error
            }
            else
            {
                var storeCode = "<unknown>";
                var storeError = "<unknown>";

                // The store error code and message stay as placeholders when the transaction
                // history extension is absent.
                var transactionExtension = this._extensions.GetExtension<ITransactionHistoryExtensions>();
                if (transactionExtension != null)
                {
                    storeCode = transactionExtension.GetLastStoreSpecificPurchaseErrorCode().ToString();
                    var failureDetails = transactionExtension.GetLastPurchaseFailureDescription();
                    if (failureDetails != null)
                    {
                        storeError = failureDetails.message;
                    }
                }

                Debug.LogError(
                    "couldn't purchase because of '" + reason + "' (product = " + product.definition.id + ", storeCode = " + storeCode
                    + ", storeError = " + storeError);
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // A purchase without a receipt is left pending. Pending is returned in every case, and
            // confirmation only happens later inside a server callback.
            if (!e.purchasedProduct.hasReceipt)
            {
                return PurchaseProcessingResult.Pending;
            }

            var price = e.purchasedProduct.metadata.localizedPrice;
            var iso = e.purchasedProduct.metadata.isoCurrencyCode;

            // The receipt JSON names the store and wraps a store-specific payload, which each
            // branch unpacks for its server action.
            var receipt = e.purchasedProduct.receipt.Deserialize<PurchaseReceipt>();

            switch (receipt.Store)
            {
                case MacAppStore.Name:
                case AppleAppStore.Name:
                {
                    // Confirmation and the flag reset happen inside the success callback, after
                    // the server accepts the payment.
                    new PayApplePayment(receipt.Payload, price, iso).Run(
                        result =>
                            {
                                this._controller.ConfirmPendingPurchase(e.purchasedProduct);
                                this._isCurrentlyPurchasing = false;
                                FacebookHelper.FirePurchase(
                                    (float)e.purchasedProduct.metadata.localizedPrice,
                                    e.purchasedProduct.metadata.isoCurrencyCode,
                                    e.purchasedProduct.definition.id);
                            });
                    break;
                }
                case GooglePlay.Name:
                {
                    // The Google Play payload is itself JSON holding the purchase data and its
                    // signature.
                    var googlePlayPayload = receipt.Payload.Deserialize<GooglePlayReceipt>();
                    new PayGooglePayment(googlePlayPayload.json, googlePlayPayload.signature, price, iso).Run(
                        result =>
                            {
                                this._controller.ConfirmPendingPurchase(e.purchasedProduct);
                                this._isCurrentlyPurchasing = false;
                                FacebookHelper.FirePurchase(
                                    (float)e.purchasedProduct.metadata.localizedPrice,
                                    e.purchasedProduct.metadata.isoCurrencyCode,
                                    e.purchasedProduct.definition.id);
                            });
                    break;
                }
                case AmazonApps.Name:
                {
                    // The Amazon payload provides the user ID and receipt ID that the server
                    // action needs.
                    var amazonPayload = receipt.Payload.Deserialize<AmazonReceipt>();
                    new PayAmazonPayment(amazonPayload.userId, amazonPayload.receiptId, price, iso).Run(
                        result =>
                            {
                                this._controller.ConfirmPendingPurchase(e.purchasedProduct);
                                this._isCurrentlyPurchasing = false;
                                FacebookHelper.FirePurchase(
                                    (float)e.purchasedProduct.metadata.localizedPrice,
                                    e.purchasedProduct.metadata.isoCurrencyCode,
                                    e.purchasedProduct.definition.id);
                            });
                    break;
                }
            }

            // Receipts from other stores match no case and stay pending.
            return PurchaseProcessingResult.Pending;
        }

        public List<ASealPaymentProductModel> GetProducts()
        {
            return this._products;
        }

        private sealed class UnityPaymentProduct : ASealPaymentProductModel
        {
            /// <summary>
            /// May be null when the store lacks the product; every override below checks for that.
            /// </summary>
            private readonly Product _product;

            public UnityPaymentProduct(Product product, PaymentProductModel paymentProduct)
                : base(paymentProduct)
            {
                this._product = product;
            }

            public override string GetLocalizedPriceString()
            {
                return this._product != null ? this._product.metadata.localizedPriceString : string.Empty;
            }

            protected override double GetLocalizedPrice()
            {
                return this._product != null ? System.Convert.ToDouble(this._product.metadata.localizedPrice) : 0;
            }

            public override bool IsPurchasable()
            {
                return this._product != null;
            }
        }

        private sealed class PurchaseReceipt
        {
            public readonly string Store;
            public readonly string TransactionID;
            public readonly string Payload;

            /// <summary>
            /// Newtonsoft calls this constructor and binds JSON keys to its parameter names, since
            /// the fields are readonly.
            /// </summary>
            [JsonConstructor]
            public PurchaseReceipt(string Store, string TransactionID, string Payload)
            {
                this.Store = Store;
                this.TransactionID = TransactionID;
                this.Payload = Payload;
            }
        }
    }
}
