using System.Collections.Generic;
using UnityEngine;
using Prime31;
using System;
using static Belsadex.Bravetor.Analytics.Events;

//------------------------------------------------------------------------------
// SCRIPT ON THE ANDROID FILE IMPLEMENTING THE BASE CLASS IAPBASE
//------------------------------------------------------------------------------
public class IAPGooglePlay : IAPBase
{
    private static Action<string, string> vm;
    public IAPGooglePlay()
    {
    }
    public override void Init()
    {
        // The key comes from the standalone config, so that data must be loaded before Init runs.
        GoogleIAB.init(Config.StandaloneData.GetStandaloneData().androidData.googleProductionKey);
        // FIX: could cause 6 >> https://developer.android.com/reference/com/android/billingclient/api/BillingClient.BillingResponse
        GoogleIAB.setAutoVerifySignatures(false);
    }
    //--------------------------------------------------------------------------
    public override string GetConfigKey()
    {
        return "IAPkeyGoogleSubscription";
    }
    //--------------------------------------------------------------------------
    public override void PopulateProduct(ref RalrezoIAP.ProductInfo productInfo, System.Object storeData)
    {
        // storeData must be a GoogleSkuInfo; any other type throws InvalidCastException.
        GoogleSkuInfo skuData = (GoogleSkuInfo)storeData;
        productInfo.title = skuData.title;
        productInfo.description = skuData.description;
        productInfo.price = skuData.price;
        // Micros come straight from the store, and priceAmount is derived from them. The Amazon
        // version works the other way, parsing the amount from its price text.
        productInfo.priceAmountMicros = skuData.priceAmountMicros;
        productInfo.priceAmount = RalrezoIAP.GetPrice(productInfo.priceAmountMicros);//We need to keep full amount for some analytics and create clean formated price afterwards
        productInfo.currencyCode = skuData.priceCurrencyCode;
        productInfo.formattedPrice = skuData.price;
        // The symbol is looked up from the currency code instead of being read from the price
        // text.
        productInfo.currencySymbol = RalrezoIAP.GetCurrencySign(skuData.priceCurrencyCode);
    }
    //--------------------------------------------------------------------------
    public override void Buy(string productId)
    {
        // No SKU needs storing here, because the purchase event carries productId.
        GoogleIAB.purchaseProduct(productId);
    }
    //--------------------------------------------------------------------------
    public override void RestorePurchases()
    {
        /*
        * We want to notify only when the restore has finalized, not before. 
        * However, Google plat doesn't provide a callback when the query has finalized.
        * In case of calling it on the queryInventorySucceededEvent, it might not be valid at the time.
        * In order to avoid extra libraries or patches, we rely with an anti-pattern.
        */
        RalrezoIAP.GetInstance().DispatchOnRestore(true);// Dispatch event that the restore has finalized. We need it because it will finalized with no issues, onPurchaseComplete event;
    }
    //--------------------------------------------------------------------------
    public override void RequestProducts(string[] productIds)
    {
        // Sku data
        GoogleIAB.queryInventory(productIds); // Probably query for non subs too, but we must need to validate latency for download.
    }
    //--------------------------------------------------------------------------
    public override void SubscribeEvents()
    {
        // Handlers are added with +=, so calling SubscribeEvents twice registers each twice and
        // every event is then handled twice.
        RalrezoIAP manager = RalrezoIAP.GetInstance();
        /*
        * [EVENT] Store supported the billing
        */
        GoogleIABManager.billingSupportedEvent += () =>
        {
            this.canMakePayments = true;
        };

        /*
        * [EVENT] Store does NOT supported the billing
        */
        GoogleIABManager.billingNotSupportedEvent += (error) =>
        {
            this.canMakePayments = false;
        };

        /*
        * [EVENT] Product List ready to sell response from the store
        */
        GoogleIABManager.queryInventorySucceededEvent += (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) =>
        {
            // Previous purchases are restored here. RestorePurchases itself makes no store call
            // and relies on the purchases this query returns.
            List<string> idCheckInstall = new List<string>(Config.StandaloneData.standalone.IAPProductsToCheck);
            for (int i = 0; i < purchases.Count; i++)
            {
                manager.AddPurchase(purchases[i].productId);
                //Check for install purpose
                 if (idCheckInstall.Contains(purchases[i].productId))
                 {
                     // Mark as installed!
                     PlayerPrefs.SetInt(RalrezoIAP.PLAYERPREFS_KEY_OLD_PURCHASE, 1);

                    WaitScreen.Hide();
                    // Go to the install/language screen on restore purchases
                    UIMgr.GetInstance().GetController<IHome>().RefreshUI();
                 }
            }

            // Only products the manager already knows by store id are filled in. Other returned
            // SKUs are ignored.
            for (int i = 0; i < skus.Count; i++)
            {
                String sku = skus[i].productId;
                if(manager.GetProductByStoreId(sku) != null){
                    RalrezoIAP.ProductInfo productInfo = manager.GetProductByStoreId(sku);
                    PopulateProduct(ref productInfo, skus[i]);
                }
            }
            // Set before the dispatch so DispatchOnRequestProducts handlers already see it as
            // true.
            this.productsReceivedFromStore = true;
            manager.DispatchOnRequestProducts(true);
        };

        /*
        * [EVENT] Product List is not ready to sell yet response from the store
        */
        GoogleIABManager.queryInventoryFailedEvent += (error) =>
        {
            DebugSystem.LogError("Item_Refresh_Fail","Error refreshing values because of => " + error);
            manager.DispatchOnRequestProducts(false);
        };

        /*
         * [EVENT] A product is purchased and waiting for verification (recommended for security reasons)
         */
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += (purchaseData, signature) =>
        {
            // Nothing is done here. CheckReceipt runs only from purchaseSucceededEvent.
            return;
        };

        /*
         * [EVENT] When the product is purchased success
         */
        GoogleIABManager.purchaseSucceededEvent += (purchase) =>
        {
            CheckReceipt(purchase);
        };

        /*
        * [EVENT] When the product has a failure purchasing
        */
        GoogleIABManager.purchaseFailedEvent += (error, response) =>
        {
            // Both the billing response and the helper's own result code count as a cancel. Cancel
            // and Fail are dispatched without a product.
            if(response == (int)IABHelper.BillingResponse.UserCanceled ||
               response == (int)IABHelper.IabHelperResult.IABHELPER_USER_CANCELLED){
                Logs.SendLogInfo("Purchase_Cancelled","User cancelled the purchase => " + error);
                manager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Cancelled);
            }else{
                DebugSystem.LogError("Purchase_Fail", "Error purchasing the product => " + error);
                manager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Fail);
            }
        };
    }
    //--------------------------------------------------------------------------
    /**
     * Method to check the purchase receipt in the store and then uploads it to our backend
     * @param purchase purchase object returned from the store
     */
    private void CheckReceipt(GooglePurchase purchase){
        // Same outcomes as the Amazon CheckReceipt, except that no fulfillment call is made after
        // the backend accepts.
        RalrezoIAP iapManager = RalrezoIAP.GetInstance();
        RalrezoManager ralrezoManager = RalrezoManager.GetInstance();
        RalrezoAPI ralrezoAPI = RalrezoAPI.getInstance();
        
        // Set before the product lookup, so the early return below also leaves the user
        // subscribed.
        ralrezoManager.user.Subscribed = true; // Always mark as subscribed even if receipt is not properly sent
        RalrezoIAP.ProductInfo product = iapManager.GetProductByStoreId(purchase.productId);
        if(product == null){
            DebugSystem.LogError("Send_Receipt","Error while sending receipt is null =>" + purchase.productId);
            iapManager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Fail);
            return;
        }
       
        ralrezoManager.user.currency = product.currencyCode;
        // purchaseToken and orderId fill the slots the Amazon version fills with its user id and
        // receipt id.
        JSON receiptJSON = ralrezoAPI.createReceipt(product.months, purchase.purchaseToken, purchase.orderId, purchase.productId, product.priceAmount, "google");
        ralrezoAPI.sendReceipt(receiptJSON, (bool result, string txt, int[] errorCodes) =>
        {
            // errorCodes must be non-null, because Array.Exists throws ArgumentNullException on
            // null.
            if(!result){
                // Find if the array contains an item
                bool checkEstateCode = Array.Exists(errorCodes, element => element == 601);
                
                // This error means that the user is subscribed erroneusly and the idea is to library receipt so the jobs retries it.
                // The another option is the code 998 (an answer without codes), it means that the WebService has not been reachable for any reason
                if(checkEstateCode || Array.Exists(errorCodes, element => element == 998)){
                    // The contuinuous Job with the pending receipts will try until sucecessfull
                    iapManager.pendingReceipts.Add(receiptJSON.serialized);
                    // Saved right after Add so the queued receipt survives a restart.
                    iapManager.SaveFile();

                    DebugSystem.LogError("Send_Receipt","Error while checking receipt => " + txt);
                }else{
                    // The receipt is wrong and it's not either completed, platform_hold or expire.
                    // We cant continue retrying, so rollback the estate and mark user as nonsubscribed to return properly the state.
                    RalrezoManager.GetInstance().user.Subscribed = false;
                }
                
                iapManager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Fail);
            }else{
                // Success is reported only after the backend accepts the receipt. No consume or
                // acknowledge call is made here.
                iapManager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Success, iapManager.GetProductByStoreId(purchase.productId));
            }
        });
    }
}
