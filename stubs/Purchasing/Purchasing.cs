// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid until a test delivers a purchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, UserCancelled, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : class;
    }

    public interface ITransactionHistoryExtensions
    {
        int GetLastStoreSpecificPurchaseErrorCode();
        PurchaseFailureDescription GetLastPurchaseFailureDescription();
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AmazonApps { public const string Name = "AmazonApps"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class MacAppStore { public const string Name = "MacAppStore"; }

    /// <summary>Store ids per store name, filled by collection initializers.</summary>
    public class IDs : IEnumerable
    {
        public readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
        public IEnumerator GetEnumerator() => byStore.GetEnumerator();
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        public readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition { id = id, storeIDs = storeIDs });
            return this;
        }
    }

    public class ProductDefinition { public string id; public IDs storeIDs; }

    /// <summary>The store's price: the stand-in store sells everything at one price.</summary>
    public class ProductMetadata
    {
        public decimal localizedPrice = 0.99m;
        public string isoCurrencyCode = "USD";
        public string localizedPriceString = "$0.99";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool hasReceipt => receipt != null;
        public string receipt;
    }

    public class ProductCollection { public Product[] all; }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    /// <summary>
    /// The store. Initialize answers at once (or fails with initFailure, which a test sets);
    /// InitiatePurchase only records the purchase: it is paid only when a test calls Deliver.
    /// </summary>
    public sealed class UnityPurchasing : IStoreController, IExtensionProvider
    {
        /// <summary>Set by a test to make store initialization fail with that reason.</summary>
        public static InitializationFailureReason? initFailure;
        public static int initializeCalls;
        /// <summary>The purchase the game started and the store hasn't answered (product id, payload).</summary>
        public static (string productId, string payload)? pending;
        public static readonly List<Product> confirmed = new List<Product>();
        private static UnityPurchasing store;
        private IStoreListener listener;

        public ProductCollection products { get; private set; }

        /// <summary>Forgets the store between runs (tests booting anew); initFailure is the test's to clear.</summary>
        public static void Reset()
        {
            initializeCalls = 0; pending = null; confirmed.Clear(); store = null;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            initializeCalls++;
            if (initFailure != null)
            {
                listener.OnInitializeFailed(initFailure.Value);
                return;
            }
            store = new UnityPurchasing { listener = listener };
            store.products = new ProductCollection { all = builder.products.Select(d => new Product { definition = d }).ToArray() };
            listener.OnInitialized(store, store);
        }

        public void InitiatePurchase(string productId, string payload)
        {
            pending = (productId, payload);
        }

        public void ConfirmPendingPurchase(Product product)
        {
            confirmed.Add(product);
            if (pending?.productId == product.definition.id) pending = null;
        }

        /// <summary>
        /// A test's own call: the store approves the pending purchase with a receipt of the given
        /// store, whose payload the test makes from the store's id of the product, and hands it to the game.
        /// </summary>
        public static void Deliver(string storeName, Func<string, string> storePayload)
        {
            var product = store.products.all.First(p => p.definition.id == pending.Value.productId);
            var payload = storePayload(product.definition.storeIDs.byStore[storeName]);
            product.receipt = JsonSerializer.Serialize(new { Store = storeName, TransactionID = Guid.NewGuid().ToString(), Payload = payload });
            store.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>A test's own call: the pending purchase fails with the reason.</summary>
        public static void Fail(PurchaseFailureReason reason)
        {
            var product = store.products.all.First(p => p.definition.id == pending.Value.productId);
            pending = null;
            store.listener.OnPurchaseFailed(product, reason);
        }

        public T GetExtension<T>() where T : class => null;
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public class PurchaseFailureDescription { public string message; }
}
