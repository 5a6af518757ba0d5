// Stand-in for Unity IAP (UnityEngine.Purchasing): the listener, controller, product and builder types
// the shop uses. UnityPurchasing.Initialize opens the FakeStore (FakeStore.cs) with the products it was given.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum FakeStoreUIMode
    {
        Default,
        StandardUser
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    /// <summary>
    /// What the store tells the game: initialization, a paid purchase to process, a failed purchase.
    /// </summary>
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

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : class;
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    /// <summary>
    /// The store's products by ID.
    /// </summary>
    public class ProductCollection
    {
        private readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        internal void Add(Product product)
        {
            byId[product.definition.id] = product;
        }

        /// <summary>
        /// Null for an ID the store was not given.
        /// </summary>
        public Product WithID(string id)
        {
            Product product;
            byId.TryGetValue(id, out product);
            return product;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    /// <summary>
    /// The store module. The stand-in shows no store dialog, so the fake-store UI mode is only kept.
    /// </summary>
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public FakeStoreUIMode useFakeStoreUIMode;

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    /// <summary>
    /// Collects the products to offer.
    /// </summary>
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.RemoveAll(p => p.id == id);
            Products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Opens the FakeStore with the builder's products and tells the listener at once; with no
        /// products it fails with NoProductsAvailable.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            FakeStore store = new FakeStore(listener, builder.Products);
            listener.OnInitialized(store, store);
        }
    }
}
