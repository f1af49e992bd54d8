/*
 * Tracks whether the ad-free product has been bought, through callbacks from
 * AndroidInAppPurchaseManager. Awake registers the product, subscribes handlers and loads the
 * store. The setup callback then requests product details, and the details callback reads the
 * purchase from the inventory. A later successful purchase sets the flag and raises
 * ProductPurchaseResponse. The flag is null while the answer is pending and false after any
 * failure or exception. Callers poll CheckIfAdFreeProductAvailable.
 */
using System;
using Assets.Scripts.MonoBehaviours;
using UnityEngine;

namespace Assets.Scripts.Managers.InAppProductManagers
{
    public class InAppProductManager
    {
        public event EventHandler ProductPurchaseResponse;

        /// <summary>
        /// Tri-state: null means not yet known, false means unavailable or failed, and true means
        /// purchased.
        /// </summary>
        private bool? _androidAdFreeProductIdAvailable;
        private static InAppProductManager _inst = null;

        private string _androidAdFreeProductId = "actionfoosball.adfree";

        private InAppProductManager()
        {

        }

        private void onBillingConnected(BillingResult result)
        {
            try
            {
                // The handler removes itself first, so it runs once per subscription.
                AndroidInAppPurchaseManager.ActionBillingSetupFinished -= onBillingConnected;

                if (result.isSuccess)
                {
                    AndroidInAppPurchaseManager.instance.retrieveProducDetails();
                    AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += onRetrieveProductsFinised;
                }
                else
                {
                    _androidAdFreeProductIdAvailable = false;
                }
            }
            catch
            {
                _androidAdFreeProductIdAvailable = false;
            }
        }

        private void onRetrieveProductsFinised(BillingResult result)
        {
            try
            {
                AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= onRetrieveProductsFinised;

                if (result.isSuccess)
                {
                    // Availability here means the inventory reports the product as already
                    // purchased, not merely listed.
                    _androidAdFreeProductIdAvailable =
                        AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(_androidAdFreeProductId);
                }
                else
                {
                    _androidAdFreeProductIdAvailable = false;
                }
            }
            catch
            {
                _androidAdFreeProductIdAvailable = false;
            }
        }

        /// <summary>
        /// Only a successful, Purchased-state result for the ad-free SKU changes anything. Other
        /// results and exceptions leave the flag as it was, and this handler stays subscribed.
        /// </summary>
        private void onProductPurchased(BillingResult result)
        {
            try
            {
                if (result.isSuccess)
                {
                    if (result.purchase.SKU == _androidAdFreeProductId &&
                        result.purchase.state == BillingResult.ProductPurchase.ePurchaseState.Purchased)
                    {
                        _androidAdFreeProductIdAvailable = true;

                        if (ProductPurchaseResponse != null)
                            ProductPurchaseResponse(this, new EventArgs());

                    }
                }
            }
            catch { }
        }

        public void Awake()
        {
            // Resetting to null marks the answer as pending until a billing callback or a failure
            // below sets it.
            _androidAdFreeProductIdAvailable = null;

            try
            {
                AndroidInAppPurchaseManager.instance.addProduct(_androidAdFreeProductId);
                AndroidInAppPurchaseManager.ActionProductPurchased += onProductPurchased;
                AndroidInAppPurchaseManager.ActionBillingSetupFinished += onBillingConnected;

                string base64EncodedPublicKey = "YOUR_PUBLIC_KEY_PART_1";
                string base64EncodedPublicKey2 = "YOUR_PUBLIC_KEY_PART_2";
                string base64EncodedPublicKey3 = "YOUR_PUBLIC_KEY_PART_3";
                string base64EncodedPublicKey4 = "YOUR_PUBLIC_KEY_PART_4";
                string base64EncodedPublicKey5 = "YOUR_PUBLIC_KEY_PART_5";
                string base64EncodedPublicKey6 = "YOUR_PUBLIC_KEY_PART_6";
                string base64EncodedPublicKey7 = "YOUR_PUBLIC_KEY_PART_7";
                string base64EncodedPublicKey8 = "YOUR_PUBLIC_KEY_PART_8";
                // The eight parts are joined in the order 1, 8, 5, 7, 4, 3, 6, 2 to form the key
                // passed to loadStore.
                string publicKey = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}", base64EncodedPublicKey,
                    base64EncodedPublicKey8, base64EncodedPublicKey5, base64EncodedPublicKey7, base64EncodedPublicKey4,
                    base64EncodedPublicKey3, base64EncodedPublicKey6, base64EncodedPublicKey2);
                AndroidInAppPurchaseManager.instance.loadStore(publicKey);
            }
            catch
            {
                // If setup throws, no callback will arrive, so the flag is set to false to stop it
                // staying pending.
                _androidAdFreeProductIdAvailable = false;
            }
        }

        public bool? CheckIfAdFreeProductAvailable()
        {
            if (_androidAdFreeProductIdAvailable == null)
                return null;

            return _androidAdFreeProductIdAvailable;
        }

        public void RequestAdFreeProductPurchase()
        {
            // The outcome is not returned here; it arrives through onProductPurchased.
            AndroidInAppPurchaseManager.instance.purchase(_androidAdFreeProductId);
        }

        public void Rate()
        {
            // Opens the game's store listing through a market scheme URI.
            Application.OpenURL("market://details?id=com.LorriNix.ActionFoosball");
        }

        public static InAppProductManager Inst
        {
            get
            {
                if (_inst == null)
                    _inst = new InAppProductManager();

                return _inst;
            }
        }
    }
}
