// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with the products the game registers; a purchase fails as unpaid unless a test marked the product paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary> A product's id in each store. </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) m_ids[s] = id; }
        internal string ForStore(string store, string fallback) => m_ids.TryGetValue(store, out var id) && id != null ? id : fallback;
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();
        /// <summary>
        /// The modules are ignored here, while Unity IAP configures its stores from them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Each product keeps only its Google Play id, or its own id when none is given,
            // whatever the platform; Unity IAP uses the id of the store in use.
            m_products.Add(new ProductDefinition { id = id, type = type, storeSpecificId = storeIDs == null ? id : storeIDs.ForStore(GooglePlay.Name, id) });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>
        /// Always true in this stub; in Unity IAP the store reports whether the product can be
        /// bought.
        /// </summary>
        public bool availableToPurchase => true;
        public bool hasReceipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] m_all;
        internal ProductCollection(Product[] all) { m_all = all; }
        public Product[] all => m_all;
        public Product WithID(string id) => m_all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public static class UnityPurchasing
    {
        /// <summary> Reaches the store with the registered products, each at the store's plain price of $0.99. </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The listener hears back synchronously inside Initialize, while Unity IAP reports
            // initialization later, asynchronously.
            if (builder.m_products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            var products = builder.m_products.Select(d => new Product
            {
                definition = d,
                metadata = new ProductMetadata { localizedPrice = 0.99m, localizedPriceString = "$0.99", localizedTitle = d.id },
            }).ToArray();
            var store = new StandInStore(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary> The store behind the stand-in: nothing is paid unless a test's own call marks it (MarkPaid). </summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static readonly HashSet<string> s_paid = new HashSet<string>();
        static int s_transactions;
        readonly IStoreListener m_listener;

        static StandInStore() { Engine.OnReset += () => { s_paid.Clear(); s_transactions = 0; }; }

        /// <summary> Test hook: the next purchase of this product (its id as the game registers it, e.g. "Coin1") is paid. </summary>
        public static void MarkPaid(string productId) => s_paid.Add(productId);

        internal StandInStore(IStoreListener listener, ProductCollection products) { m_listener = listener; this.products = products; }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (product == null) { Debug.LogWarning("Unable to purchase unknown product with id: " + productId); return; }
            if (!s_paid.Remove(productId)) { m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            product.hasReceipt = true;
            product.transactionID = "GPA.standin." + ++s_transactions;
            // ProcessPurchase and OnPurchaseFailed run inside InitiatePurchase here, not later as
            // in Unity IAP.
            m_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

        /// <summary> Nothing was bought before: the restore succeeds and restores nothing. </summary>
        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }
}
