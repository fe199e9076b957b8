/*
 * Unlocks a no-ads state through Google Play billing on Android and remembers it in saved data.
 * Start chooses the product ID from the test-build flag, registers that product, subscribes to the
 * billing events and connects. A successful connection triggers a product-details request.
 * Purchase or retrieval results that show the product as purchased, or that carry response code 7,
 * hide the IAP buttons, notify AdsController and store 1234 under "CounterSteps". NoAdsPurchased
 * reads that stored value back, so a saved unlock is applied at Start without waiting for billing.
 */
using System;
using UnityEngine;

namespace Tetris
{
    public class IAPController : MonoSingleton<IAPController>
    {
        private string _productID;
		[SerializeField] private string ANDROID_BASE64_KEY = "Empty";
        
        /// <summary>
        /// True only when the value stored under "CounterSteps" equals exactly 1234, the marker
        /// that each unlock path in this class writes.
        /// </summary>
        public static bool NoAdsPurchased
        {
            get { return SavingData.GetData("CounterSteps") == 1234; }
        }

        void Start()
        {
            // The product ID is set here before it is added to the inventory and before any
            // billing callback compares a SKU against it.
            if (!GameController.Instance._testBuild)
                _productID = URLS.Instance.IAP_NO_ADS_PRODUCT_ID_GOOGLE;
            else
                _productID = URLS.Instance.IAP_NO_ADS_PRODUCT_ID_GOOGLE_TEST;

            AndroidNativeSettings.Instance.base64EncodedPublicKey = ANDROID_BASE64_KEY;

            //Add products to the inventory
            GoogleProductTemplate product = new GoogleProductTemplate();
            product.SKU = _productID;
            AndroidInAppPurchaseManager.Client.AddProduct(product);

            // Handlers are attached before Connect is called, and OnDestroy detaches them from
            // these static events so a destroyed instance is no longer called.
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;

            AndroidInAppPurchaseManager.Client.Connect();
			
            // Applies a previously saved unlock right away; a later billing callback may apply it
            // again, which just repeats the hide and notify calls.
            if (NoAdsPurchased)
                UpdateNoadsState();
        }

        void OnDestroy()
        {
            AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
        }

        public void NoAds()
        {
            AndroidInAppPurchaseManager.Client.Purchase(_productID);
        }

        public void RestoreTransactions()
        {
            AndroidInAppPurchaseManager.Client.Purchase(_productID);
        }

        private void UpdateNoadsState()
        {
            GUIController.Instance.HideIAPButtons();
            AdsController.Instance.OnNoAds();
        }
        
        private void OnBillingConnected(BillingResult result)
        {
            if (result.IsSuccess)
            {
                AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
            }
        }
        
        private void OnProductPurchased(BillingResult result)
        {
            Debug.Log("[OnProductPurchased] result.IsSuccess = " + result.IsSuccess);
            if (result.IsSuccess)
            {
                OnProcessingPurchasedProduct(result.Purchase);
            }
            else
            {
                // A failed purchase with response code 7 is still treated as an unlock, the same
                // as a success.
                if (result.Response == 7)
                {
                    UpdateNoadsState();
                    SavingData.SetData("CounterSteps", 1234);
                }
                Debug.Log("[OnProductPurchased] result.Message = " + result.Message);
            }
        }
        
        private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
        {
            Debug.Log(String.Format("[OnProcessingPurchasedProduct] prpduct'{0}' state '{1}'", _productID,
                purchase.State));
            // Only a result for this class's product in the purchased state unlocks; other SKUs or
            // states are just logged.
            if (purchase.SKU == _productID && purchase.State == GooglePurchaseState.purchased)
            {
                UpdateNoadsState();
                SavingData.SetData("CounterSteps", 1234);
            }
        }

        private void OnRetrieveProductsFinised(BillingResult result)
        {
            Debug.Log("[OnRetrieveProductsFinised] " + result.IsSuccess);
            if (result.IsSuccess)
            {
                // Unlocks only when the result carries a purchase for this product in the
                // purchased state; a null Purchase is skipped.
                if (result.Purchase != null && result.Purchase.SKU == _productID &&
                    result.Purchase.State == GooglePurchaseState.purchased)
                {
                    Debug.Log("[OnRetrieveProductsFinised] result.Purchase.SKU = " + result.Purchase.SKU);
                    Debug.Log("[OnRetrieveProductsFinised] result.Purchase.PackageName = " + result.Purchase.PackageName);
                    Debug.Log("[OnRetrieveProductsFinised] result.Purchase.OriginalJson = " + result.Purchase.OriginalJson);
                    UpdateNoadsState();
                    SavingData.SetData("CounterSteps", 1234);
                }
                Debug.Log(String.Format("[OnRetrieveProductsFinised] prpduct'{0}' state '{1}'", _productID,
                    AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(_productID)));
            }
            else
            {
                if (result.Response == 7)
                {
                    UpdateNoadsState();
                    SavingData.SetData("CounterSteps", 1234);
                }
                Debug.Log("[OnRetrieveProductsFinised] result.Message = " + result.Message + " response " + result.Response);
            }
        }
    }
}
