// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: the store initialises with
// the products it is given and answers every purchase as unpaid (OnPurchaseFailed). Only a test's
// own call to StoreStandIn.Approve marks a product bought. Not the real store.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool hasReceipt;
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StoreStandIn(listener);
            foreach (var d in builder.products)
                store.products.all.Add(new Product { definition = d, hasReceipt = d.type == ProductType.NonConsumable && StoreStandIn.owned.Contains(d.id) });
            StoreStandIn.current = store;
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The stand-in store. Its account owns nothing unless a test approves a purchase.</summary>
    public class StoreStandIn : IStoreController, IExtensionProvider
    {
        internal static readonly HashSet<string> owned = new HashSet<string>();
        internal static StoreStandIn current;
        readonly IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();

        internal StoreStandIn(IStoreListener listener) => this.listener = listener;

        /// <summary>Unpaid: every purchase fails.</summary>
        public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);

        /// <summary>For tests only: the store reports the product as paid for.</summary>
        public static void Approve(string productId)
        {
            var product = current.products.WithID(productId);
            if (product.definition.type == ProductType.NonConsumable)
            {
                owned.Add(productId);
                product.hasReceipt = true;
            }
            current.listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        /// <summary>For tests only: a fresh account that owns nothing.</summary>
        public static void Reset()
        {
            owned.Clear();
            if (current != null) foreach (var p in current.products.all) p.hasReceipt = false;
        }
    }
}
