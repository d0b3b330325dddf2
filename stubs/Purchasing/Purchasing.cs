// Stand-in for the engine's in-app purchasing (UnityEngine.Purchasing): a billing store that
// initializes with the products it is given, prices them from its own small table, answers on a
// later frame, declines every payment unless UnityPurchasing.Paid is set (only tests set it) and
// restores nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        /// <summary>
        /// Ignores the modules it is given; every builder starts with no products.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly ProductType type;
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public readonly string localizedPriceString;
        public ProductMetadata(string price) { localizedPriceString = price; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(Product[] products) { this.products = products; }
        public Product[] all { get { return products; } }
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        // Whether payments go through. Only code under tests/ may set it.
        public static bool Paid = false;

        // The stand-in store's own price table; a product not in it costs the default.
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>
        {
            { "com.evvezo.magicpad.7days", "$1.99" },
            { "com.evvezo.magicpad.onemonth", "$4.99" },
            { "com.evvezo.magicpad.threemonths", "$11.99" },
            { "com.evvezo.magicpad.oneyear", "$39.99" },
            { "com.evvezo.pamahole3d.noads", "$2.99" },
        };

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.definitions.Select(d => new Product
            {
                definition = d,
                metadata = new ProductMetadata(prices.TryGetValue(d.id, out var price) ? price : "$0.99"),
                availableToPurchase = true,
            }).ToArray();
            var store = new Store(listener, new ProductCollection(products));
            World.Post(() =>
            {
                if (products.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; private set; }

            public Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            // An id the store was not given is bought as an unavailable product, which fails.
            public void InitiatePurchase(string productId)
            {
                InitiatePurchase(products.WithID(productId) ?? new Product
                {
                    definition = new ProductDefinition(productId, ProductType.Consumable),
                    metadata = new ProductMetadata(""),
                });
            }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Store: purchase " + product.definition.id + (Paid ? " (paid)" : " (unpaid)"));
                World.Post(() =>
                {
                    if (!product.availableToPurchase) listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    else if (!Paid) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    else if (product.hasReceipt && product.definition.type == ProductType.NonConsumable)
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.DuplicateTransaction);
                    else
                    {
                        // Unity IAP's unified receipt also carries the store's Payload; this one
                        // has only Store and TransactionID.
                        product.receipt = "{\"Store\":\"stand-in\",\"TransactionID\":\"" + Guid.NewGuid() + "\"}";
                        // The Complete or Pending answer is discarded, so a purchase is never left
                        // pending, unlike Unity IAP, where Pending keeps it open until it is
                        // confirmed.
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                });
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T ext ? ext : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // Always reports success without passing any purchase to ProcessPurchase, where
                // Unity IAP calls ProcessPurchase for each restored transaction.
                World.Post(() => callback(true));
            }
        }
    }
}
