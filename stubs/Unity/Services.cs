// Stand-ins for Unity's online services: Analytics (events kept in a list), Ads (a plain ad service that
// answers Finished unless a test sets another result) and In-App Purchasing (a billing service that
// answers every purchase unpaid; only a test's own call to UnityPurchasing.PayForTest makes it pay).
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum Gender
    {
        Male,
        Female,
        Unknown
    }

    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        // What reached the service.
        public static List<string> events = new List<string>();

        /// <summary>
        /// Writes one entry per key-value pair, so an event with an empty dictionary leaves no
        /// record, and answers Ok every time. Unity's Analytics can also return failure results.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            foreach (KeyValuePair<string, object> pair in eventData)
                events.Add(customEventName + ": " + pair.Key + "=" + pair.Value);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            events.Add("transaction: " + productId + " " + amount + " " + currency);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SetUserGender(Gender gender)
        {
            events.Add("gender: " + gender);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SetUserBirthYear(int birthYear)
        {
            events.Add("birth year: " + birthYear);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // The result the next ads answer with, and the placements shown (the service's record).
        public static ShowResult result = ShowResult.Finished;
        public static List<string> shown = new List<string>();

        /// <summary>
        /// Calls resultCallback at once, before Show returns, with whatever result holds. Unity
        /// calls it only after the ad closes.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown.Add(placementId);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(result);
        }

        internal static void Reset()
        {
            result = ShowResult.Finished;
            shown.Clear();
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        PaymentDeclined,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; private set; }

        public Product(ProductDefinition definition, bool availableToPurchase)
        {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
        }
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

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

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class IDs
    {
        /// <summary>
        /// Ignores the ids and stores it is given. Unity uses them to map a product to each store's
        /// own product id.
        /// </summary>
        public void Add(string id, params string[] stores)
        {
        }
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            /// <summary>
            /// Answers within the call, not later as a real store does through Unity. It discards
            /// ProcessPurchase's result, so a purchase answered Pending is never delivered again.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                if (paid)
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                // Any extension type this class does not implement throws InvalidCastException
                // here.
                return (T)(object)this;
            }

            // Nothing was ever paid, so nothing is restored.
            public void RestoreTransactions(Action<bool> callback)
            {
                callback(false);
            }
        }

        static bool paid;

        /// <summary>
        /// Calls OnInitialized before returning and never OnInitializeFailed, with every product
        /// available to purchase. Unity initializes asynchronously and may fail.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener, products = new ProductCollection() };
            foreach (ProductDefinition definition in builder.products)
                store.products.all.Add(new Product(definition, true));
            listener.OnInitialized(store, store);
        }

        // For tests only: the store takes the payment of the purchases that follow.
        public static void PayForTest()
        {
            paid = true;
        }

        internal static void Reset()
        {
            paid = false;
        }
    }
}
