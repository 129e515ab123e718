// Stand-in for Unity IAP 1.x (UnityEngine.Purchasing and UnityEngine.Purchasing.Security), only the members
// src/Assets/Scripts/Purchaser.cs uses. It is a billing stand-in: Initialize hands the listener a controller with
// the products the ConfigurationBuilder added; a purchase answers unpaid (OnPurchaseFailed, UserCancelled, as the
// player cancelling Unity's fake-store dialog would); an Apple restore finds nothing (callback(true), no
// ProcessPurchase).
//
// TEST HOOK: StandardPurchasingModule.PayNextPurchases (public static int, 0 by default) is the number of coming
// purchases that are paid: each paid purchase uses one up, builds a receipt and calls ProcessPurchase. ONLY TESTS SET
// IT, in their own code; nothing in this stand-in, the game, the host or any start-up path may set it.
//
// Receipt format (a plain string, read back by CrossPlatformValidator.Validate):
//   store=StandIn;productID=<id>;transactionID=<id>;purchaseDate=<UTC date, ISO 8601>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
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
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public enum FakeStoreUIMode { StandardUser }

    public class StandardPurchasingModule : IPurchasingModule
    {
        // Number of coming purchases that are paid. Only tests set it (see the top of this file).
        public static int PayNextPurchases;

        static StandardPurchasingModule instance;
        public static StandardPurchasingModule Instance() => instance ??= new StandardPurchasingModule();

        /// <summary>
        /// Both settings are only stored and nothing in this stub reads them, while Unity uses them
        /// to set up its test stores.
        /// </summary>
        public bool useMockBillingSystem { get; set; }
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
    }

    public enum ProductType { NonConsumable }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) idByStore[store] = id;
        }

        internal string IdFor(string store) => idByStore.TryGetValue(store, out var id) ? id : null;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => idByStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
            => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXPlayer ? "AppleAppStore" : "GooglePlay";
            definitions.Add(new ProductDefinition(id, storeIDs?.IdFor(store) ?? id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var products = builder.definitions.Select(d => new Product(d, new ProductMetadata(StandInStore.Price))).ToArray();
            var store = new StandInStore(listener, new ProductCollection(products));
            // The listener is called before Initialize returns; Unity's Initialize is asynchronous
            // and calls the listener only after the store answers.
            listener.OnInitialized(store, store);
        }
    }

    // The controller and extension provider Initialize hands out.
    class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal const decimal Price = 360m;   // every product: ¥360

        readonly IStoreListener listener;
        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (StandardPurchasingModule.PayNextPurchases <= 0)
            {
                Engine.Out.WriteLine("Purchasing: " + product.definition.id + " " + product.metadata.localizedPriceString + ": not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            StandardPurchasingModule.PayNextPurchases--;
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = "store=StandIn;productID=" + product.definition.id + ";transactionID=" + product.transactionID
                + ";purchaseDate=" + DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
            Engine.Out.WriteLine("Purchasing: " + product.definition.id + " " + product.metadata.localizedPriceString + ": paid");
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() => this is T t ? t : default;

        public void RestoreTransactions(Action<bool> callback)
        {
            Engine.Out.WriteLine("Purchasing: restore: nothing to restore");
            callback(true);
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }

        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; }
        public string localizedPriceString { get; }
        public string isoCurrencyCode { get; }

        /// <summary>
        /// The price, price string and currency code are fixed by the caller here; Unity fills
        /// product metadata from the store's product data.
        /// </summary>
        public ProductMetadata(decimal price)
        {
            localizedPrice = price;
            localizedPriceString = "¥" + price.ToString(CultureInfo.InvariantCulture);
            isoCurrencyCode = "JPY";
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Always true here; in Unity it follows what the store reports for the product.
        /// </summary>
        public bool availableToPurchase { get; } = true;
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] all) { this.all = all; }

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum InitializationFailureReason { NoProductsAvailable }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// All three arguments are ignored here; Unity's validator uses the Google key and the
        /// Apple certificate to check receipt signatures and the bundle id to check the app.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        // Reads the stand-in's receipt format (top of this file); throws IAPSecurityException for anything else.
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            var fields = new Dictionary<string, string>();
            foreach (var part in (unityIAPReceipt ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) fields[part.Substring(0, eq)] = part.Substring(eq + 1);
            }
            if (!fields.TryGetValue("store", out var store) || store != "StandIn"
                || !fields.TryGetValue("productID", out var productID) || productID == ""
                || !fields.TryGetValue("transactionID", out var transactionID) || transactionID == ""
                || !fields.TryGetValue("purchaseDate", out var date)
                || !DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var purchaseDate))
                throw new IAPSecurityException("receipt not readable: " + unityIAPReceipt);
            return new IPurchaseReceipt[] { new Receipt(productID, transactionID, purchaseDate) };
        }

        class Receipt : IPurchaseReceipt
        {
            public string productID { get; }
            public string transactionID { get; }
            public DateTime purchaseDate { get; }

            public Receipt(string productID, string transactionID, DateTime purchaseDate)
            {
                this.productID = productID;
                this.transactionID = transactionID;
                this.purchaseDate = purchaseDate;
            }
        }
    }
}
