/*
 * Wraps Unity Purchasing for the products listed in the inspector and turns its callbacks into
 * UnityEvents that buttons and subclasses listen to. Start registers each product and begins the
 * asynchronous initialization; OnInitialized stores the controller and extension provider, and
 * only then can BuyProduct reach the store. A purchase either fails inside BuyProduct, fails later
 * through OnPurchaseFailed, or succeeds through ProcessPurchase. Each path ends in the virtual
 * ProductPurchase or FailPurchaseProduct, which log when showDebugLog is set and raise the
 * matching event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;

namespace WelbeVel.IAP
{
    public class vg_IAPManagers : Singleton<vg_IAPManagers> ,IStoreListener
    {

        /// <summary>
        /// Static, so the store connection is shared by every instance, and a later instance skips
        /// initialization in Start.
        /// </summary>
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        /// <summary>
        /// Each entry's productID must equal the store's product ID, since every lookup compares it
        /// as an exact string.
        /// </summary>
        public List<IAPProduct> products = new List<IAPProduct>();

        public bool showDebugLog = true;
        public OnProductPurchaseEvent onPurchase = new OnProductPurchaseEvent();
        public OnFailPurchaseProductEvent onFailPurchase = new OnFailPurchaseProductEvent();
        public onUnrecognizedPurchaseEvent onUnrecognizedPurchase = new onUnrecognizedPurchaseEvent();
        public onInitializeFailEvent onInitializeFail = new onInitializeFailEvent();

        protected virtual void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }
        private void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Add a product to sell / restore by way of its identifier, associating the general identifier
            // with its store-specific identifiers.

            foreach (var product in products)
            {

                // The same identifier is mapped for both the App Store and Google Play, so both
                // stores must use that product ID.
                IDs productIDs = new IDs();

                productIDs.Add(product.productID , new string[]{ AppleAppStore.Name });
                productIDs.Add(product.productID , new string[]{ GooglePlay.Name });

                // productType tells the store whether the item is consumable, non-consumable or a
                // subscription.
                builder.AddProduct(product.productID, product.productType , productIDs);

            }
            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }
        public void BuyProduct(string productID)
        {
            BuyProduct(products.FindIndex(p => p.productID == productID));
        }
        public void BuyProduct(int index)
        {
            BuyProduct(products[index]);
        }
        /// <summary>
        /// Checks run in order, initialization first and then whether the product exists and can be
        /// bought; each failure is reported through FailPurchaseProduct with its own message.
        /// </summary>
        public void BuyProduct(IAPProduct iapProduct)
        {
            // Pass in the product identifier to initiate purchase
            Product product = IsInitialized() ? m_StoreController.products.WithID(iapProduct.productID) : null;
            try
            {
                if (IsInitialized())
                {
                    if (product != null && product.availableToPurchase)
                    {
                        // Success is not reported here; the store answers later through
                        // ProcessPurchase or OnPurchaseFailed.
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        FailPurchaseProduct("FAIL. Not purchasing product, either is not found or is not available for purchase",
                         iapProduct);
                    }
                }
                else
                {
                    FailPurchaseProduct("FAIL. To initialize.", iapProduct);
                }
            }
            catch (Exception e)
            {
                // Any exception from the store call is reported as a failure with its text
                // appended, instead of propagating to the caller.
                FailPurchaseProduct("FAIL. Exception during purchase" + e, iapProduct);
            }
        }  

        protected virtual void ProductPurchase(IAPProduct product)
        {
            if (showDebugLog)
            {
                Debug.Log("-------- Purchasing product: " + product.productID + " --------");
            }
            if (onPurchase != null)
            {
                onPurchase.Invoke(product);
            }
        }
        protected virtual void FailPurchaseProduct(string errorMessage, IAPProduct product)
        {

            if (showDebugLog)
            {
                Debug.Log("--- FailPurchaseProduct:" + errorMessage + " product: " + product.productID + " --------");
            }
            if (onFailPurchase != null)
            {
                onFailPurchase.Invoke(errorMessage, product);
            }
        }
        protected virtual void UnrecognizedPurchaseProduct(string errorMessage, string productID)
        {
            if (showDebugLog)
            {
                Debug.Log("--- UnrecognizedPurchaseProduct:" + errorMessage + " product: " + productID + " --------");
            }
            if (onUnrecognizedPurchase != null)
            {
                onUnrecognizedPurchase.Invoke(errorMessage, productID);
            }
        }
        /// <summary>
        /// Public and virtual, so subclasses can react to an initialization failure; it also raises
        /// onInitializeFail.
        /// </summary>
        public virtual void InitializeFail(string errorMessage)
        {
            if (showDebugLog)
            {
                Debug.Log("Initialize Failed, FailureReason:" + errorMessage);
            }
            if (onInitializeFail != null)
            {
                onInitializeFail.Invoke(errorMessage);
            }
        }

        // --- IStoreListener
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Only products in the inspector list reach ProductPurchase; any other ID goes to
            // UnrecognizedPurchaseProduct.
            var product = products.Find(p => p.productID == args.purchasedProduct.definition.id);

            if (product != null)
            {
                ProductPurchase(product);
            }
            else
            {
                UnrecognizedPurchaseProduct("ProcessPurchase: FAIL. Unrecognized product:", args.purchasedProduct.definition.id);
            }
            // Returning Complete tells Unity Purchasing the transaction is finished, recognized or
            // not, so it is not delivered again.
            return PurchaseProcessingResult.Complete;
        }
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            var pro = products.Find(p => p.productID == product.definition.id);
            FailPurchaseProduct("Fail to purchase product. PurchaseFailureReason:" + failureReason, pro);
        }
        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restore is only offered on iOS and macOS players, where the Apple extension exists;
            // on other platforms it only logs.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

                // Restored transactions come back through ProcessPurchase, so they reach
                // ProductPurchase like new purchases.
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            if (showDebugLog)
            {
                Debug.Log("OnInitialized: PASS");
            }
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            m_StoreController = controller;
            // Setting both references is what makes IsInitialized return true.
            m_StoreExtensionProvider = extensions;
        }
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Passes the failure reason's name as text to the virtual InitializeFail.
            InitializeFail(error.ToString());
        }

        [Serializable]
        public class IAPProduct
        {
            public ProductType productType;
            public string productID;

            public string readableName = "Money pack";

            /// <summary>
            /// Not passed to the store configuration; buttons only display it as text.
            /// </summary>
            public float price;
            public IAPProduct()
            {

            }
        }
    }
    /// <summary>
    /// These non-generic subclasses of UnityEvent let the inspector serialize and show the
    /// listeners.
    /// </summary>
    [Serializable]
    public class OnProductPurchaseEvent : UnityEvent<vg_IAPManagers.IAPProduct>
    {

    }
    [Serializable]
    public class OnFailPurchaseProductEvent : UnityEvent<string, vg_IAPManagers.IAPProduct>
    {

    }
    [Serializable]
    public class onUnrecognizedPurchaseEvent : UnityEvent<string, string>
    {

    }

    [Serializable]
    public class onInitializeFailEvent : UnityEvent<string>
    {
    }
}
