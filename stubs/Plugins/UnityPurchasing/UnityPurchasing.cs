// Stand-in for Unity IAP, the app-store purchasing plug-in (not its code): a store that answers unpaid. Initialize
// offers the products the app lists; a purchase fails (PaymentDeclined) and a restore finds nothing, each on the next
// frame as the store's reply would come. Only test code can make it paid (Store.Paid): then a purchase of an offered
// product completes with a receipt in Unity IAP's form ({"Store", "TransactionID", "Payload"}) and stays owned, and a
// restore hands each owned product to ProcessPurchase again. The store's account is not the device's: what is owned
// outlives the app's restarts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityStandIn.Plugins;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
    public enum ProductType { Subscription }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public string receipt { get; internal set; }
        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_all = new List<Product>();
        public Product WithID(string id) { return m_all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { m_products.Add(new ProductDefinition(id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, builder.m_products);
            PluginHost.NextFrame(() =>
            {
                if (builder.m_products.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }
    }

    /// <summary>The store the app opened: it takes payment only once test code set Paid.</summary>
    internal class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
    {
        internal static bool Paid;
        /// <summary>The receipts of the products bought, by product id.</summary>
        internal static readonly Dictionary<string, string> Owned = new Dictionary<string, string>();

        readonly IStoreListener m_listener;
        readonly ProductCollection m_products = new ProductCollection();

        internal Store(IStoreListener listener, List<ProductDefinition> definitions)
        {
            m_listener = listener;
            foreach (ProductDefinition d in definitions) m_products.m_all.Add(new Product(d));
        }

        public void InitiatePurchase(string productId)
        {
            Debug.Log("Store InitiatePurchase " + productId);
            Product product = m_products.WithID(productId);
            PluginHost.NextFrame(() =>
            {
                if (product == null) m_listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Subscription)), PurchaseFailureReason.ProductUnavailable);
                else if (!Paid) m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                {
                    string transaction = "GPA." + Guid.NewGuid().ToString("N");
                    Owned[productId] = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + transaction + "\",\"Payload\":\"" +
                        Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("{\"productId\":\"" + productId + "\",\"orderId\":\"" + transaction + "\"}")) + "\"}";
                    Deliver(product);
                }
            });
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Store RestoreTransactions");
            PluginHost.NextFrame(() =>
            {
                foreach (Product product in m_products.m_all.Where(p => Owned.ContainsKey(p.definition.id))) Deliver(product);
                callback(true);
            });
        }

        void Deliver(Product product)
        {
            product.receipt = Owned[product.definition.id];
            m_listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
