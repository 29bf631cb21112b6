using System.Collections.Generic;
using UnityEngine;
using com.amazon.device.iap.cpt;
using System;
using System.Text.RegularExpressions;
using System.Globalization;
//------------------------------------------------------------------------------
// SCRIPT ON THE AMAZON FILE IMPLEMENTING THE BASE CLASS IAPBASE
//------------------------------------------------------------------------------
public class IAPAmazon : IAPBase
{
    /// <summary>
    /// Holds only the SKU of the latest Buy call, so purchases are taken one at a time. A second
    /// Buy before the first response replaces it, and that receipt is then checked against the
    /// newer SKU.
    /// </summary>
    private IAmazonIapV2 iapService; // Amazon IAP service
    private string marketplace; // User marketplace
    private String currentSkuBuying; // SKU is needed after buying, but it's not returned in the Buy method

    // Response status for product data
    private enum GetProductStatus
    {
        /// <summary>
        /// Member names must match the store's status strings exactly, because the listeners turn
        /// them into values with Enum.Parse. A string with no matching member throws
        /// ArgumentException inside the listener.
        /// </summary>
        SUCCESSFUL,
        NOT_SUPPORTED,
        FAILED
    }

    // Response status for purchase
    private enum PURCHASE_UPDATE_STATUS
    {
        SUCCESSFUL,
        NOT_SUPPORTED,
        FAILED
    }

    // Response status for purchase
    private enum PurchaseStatus
    {
        /// <summary>
        /// Same rule as GetProductStatus: each name must equal a status string the purchase
        /// listener can receive.
        /// </summary>
        SUCCESSFUL,
        NOT_SUPPORTED,
        INVALID_SKU,
        FAILED,
        ALREADY_PURCHASED
    }

    // Response status for user data
    private enum UserDataStatus
    {
        SUCCESSFUL,
        NOT_SUPPORTED,
        FAILED
    }

    public IAPAmazon()
    {
    }

    /**
     * This method should be called at the very beggining of the implentatiom.
     * It typically configures the credentials and configurtions.
     */
    public override void Init()
    {
        // SubscribeEvents registers its listeners on this field, so Init must run before it.
        iapService = AmazonIapV2Impl.Instance; // Set the amazon service
        // The answer arrives asynchronously through the user-data listener. Until it reports
        // SUCCESSFUL, marketplace stays null and canMakePayments stays false. PopulateProduct
        // reads marketplace.
        iapService.GetUserData(); // We need the user's marketplace for the IAP data we must send to the store
    }

    /**
     * Return the key of the prefab that will be instantiated for the popup
     */
    public override string GetConfigKey()
    {
        return "IAPkeyAmazon";
    }

     /**
     * Fill SKU data with the proper format
     * @param storeInfo to fill
     * @param skuInfo to populate the new SKUInfo
     */
    public override void PopulateProduct(ref RalrezoIAP.ProductInfo productInfo, System.Object storeData)
    {
        // storeData must be a ProductData; any other type throws InvalidCastException.
        ProductData productData = (ProductData)storeData;
        
        // DEFAULT RESULTS
        productInfo.title = productData.Title;
        productInfo.description = productData.Description;
        productInfo.price = productData.Price;
        productInfo.formattedPrice = productData.Price; //productData is provide contatenated with currency code and currency symbol.
        
        //CURRENCY DATA & FORMAT
        Regex regex = new Regex(@"^(\D*)([0-9][0-9.,\s]*?)([.,][0-9]{1,2})?(\D*)$");
        // Splits Price into symbol before, integer part, an optional separator with 1 or 2
        // decimals, and symbol after. "$1,299.99" gives "$", "1,299", ".99", "". "12,50 €" gives
        // "", "12", ",50", " €". "1.299" has three digits after the dot, so all of it counts as
        // integer part and reads as 1299.
        Match match = regex.Match(productData.Price);
        
        //For currency codes and currency sign with both best practices currencycode is before amount and currency sign is after and viceversa
        string beforeCurrencySign = match.Groups[1].Value.Trim();
        // Keeps only the digits, so thousands separators and spaces go: "1,299" becomes "1299". If
        // Price holds no digit the match fails, both parts are empty, and double.Parse below
        // throws FormatException.
        string priceAmountMicros = Regex.Replace(match.Groups[2].Value, "[^0-9]", ""); // Integer 
        // The decimal comma becomes a dot so the invariant-culture parse reads it as a decimal
        // point: ",50" becomes ".50".
        string coma = match.Groups[3].Value.Trim().Replace(',', '.'); // Decimal
        string afterCurrencySign = match.Groups[4].Value.Trim();
        
        // Amazon IAP service doesn't provide the amount of micros per item but we need it in the future. We can calculate it.
        // PRICE AMOUNT micros)
        productInfo.priceAmount = double.Parse(priceAmountMicros + coma, CultureInfo.InvariantCulture);//We need to keep full amount for some analytics and create clean formated price afterwards
        // The amount is scaled to millionths: 12.5 becomes 12500000 and 1299.99 becomes
        // 1299990000. Math.Round comes before the cast because the cast alone truncates, and a
        // product just below a whole number would lose a micro.
        productInfo.priceAmountMicros = (long)Math.Round(productInfo.priceAmount * 1000000);
        
        // CURRENCY SIGN
        if(!String.IsNullOrEmpty(beforeCurrencySign)){
            productInfo.currencySymbol = beforeCurrencySign;
        }else if(!String.IsNullOrEmpty(afterCurrencySign)){
            productInfo.currencySymbol = afterCurrencySign;
        }
        
        // CURRENCY CODE (ISO FORMAT"
        // Amazon doesn't provide it, so we have to get it manually
        string currencyCode;
        // When marketplace is not a key, TryGetValue leaves currencyCode null and the product gets
        // a null currency code.
        RalrezoIAP.CountryToCurrency.TryGetValue(marketplace, out currencyCode);
        productInfo.currencyCode = currencyCode;
    }

    /**
     * Method to buy a product
     * @param productId id of the product to buy
     */
    public override void Buy(string productId)
    {
        SkuInput input = new SkuInput();
        input.Sku = productId;
        // Set before Purchase so the value is in place when the purchase listener runs.
        currentSkuBuying = productId;
        iapService.Purchase(input);
    }

    /**
     * Restore user purchases
     */
    public override void RestorePurchases()
    {
        ResetInput input = new ResetInput();
        input.Reset = false; // Because reset costs money
        iapService.GetPurchaseUpdates(input);
        // Fires right away, before the purchase-updates response arrives. The restored SKUs are
        // added later by that listener.
        RalrezoIAP.GetInstance().DispatchOnRestore(true); // Dispatch event that the restore has finalized. We need it because it will finalized with no issues, onPurchaseComplete event;
    }

    /**
     * Method to buy a product
     * @param productId id of the product to buy
     */
    public override void RequestProducts(string[] productIds)
    {
        SkusInput input = new SkusInput();
        input.Skus = new List<String>(productIds); // Convert to a list
        iapService.GetProductData(input);
    }

    /**
     * SUBSCRIBE TO THE EVENTS
     * We declare the events and the callbacks
     */
    public override void SubscribeEvents()
    {
        RalrezoIAP manager = RalrezoIAP.GetInstance();
        
        /*
        * [EVENT] UserData response from the store
        */
        iapService.AddGetUserDataResponseListener((GetUserDataResponse result) =>
        {
            AmazonUserData amazonUserData = result.AmazonUserData;

            Debug.LogFormat("[Amazon IAP] GetUserData requestId={0}, status={1}", result.RequestId, result.Status);
            // Status strings that match no member throw here, before the switch can run.
            UserDataStatus status = (UserDataStatus)Enum.Parse(typeof(UserDataStatus), result.Status);
            switch (status)
            {
                case UserDataStatus.SUCCESSFUL:
                    Debug.LogFormat("[Amazon IAP- GetUserData] userID={0}, marketplace={1})",
                        amazonUserData.UserId, amazonUserData.Marketplace);
                    // Only a SUCCESSFUL answer enables payments and sets marketplace. Any other
                    // status disables payments and keeps the earlier marketplace.
                    this.canMakePayments = true;
                    this.marketplace = amazonUserData.Marketplace;
                    break;
                default:
                    this.canMakePayments = false;
                    break;
            }
        });

        /*
        * [EVENT] Product List ready to sell response from the store
        */
        iapService.AddGetProductDataResponseListener((GetProductDataResponse result) =>
        {
           Dictionary<string, ProductData> productDataMap = result.ProductDataMap;
           List<string> unavailableSkus = result.UnavailableSkus;

           Debug.LogFormat("[Amazon IAP] GetProductData requestId={0}, status={1}", result.RequestId, result.Status);
           GetProductStatus status = (GetProductStatus)Enum.Parse(typeof(GetProductStatus), result.Status);
           switch (status)
            {
                case GetProductStatus.SUCCESSFUL:
                    Debug.LogFormat("[Amazon IAP - GetProductData] Unavailable SKUS= {0}",
                        String.Join(",",unavailableSkus.ToArray())
                    );
                    // Only SKUs already known to the manager are filled in. Other returned SKUs
                    // and the unavailable ones are only logged.
                    foreach (KeyValuePair<string, ProductData> productEntry in productDataMap) {
                        ProductData productData = productEntry.Value;
                        Debug.LogFormat("[Amazon IAP - GetProductData] ProductData: sku={0}, productType={1}, price={2}, title={3}, description={4}, smallIcon={5}",
                            productData.Sku, productData.ProductType, productData.Price, 
                            productData.Title, productData.Description, productData.SmallIconUrl
                        );

                        String sku = productData.Sku;
                        if(manager.GetProductByStoreId(sku) != null){
                            RalrezoIAP.ProductInfo productInfo = manager.GetProductByStoreId(sku);
                            PopulateProduct(ref productInfo, productData);
                        }
                    }
                    // Set before the dispatch so handlers of DispatchOnRequestProducts already see
                    // it as true.
                    this.productsReceivedFromStore = true;
                    manager.DispatchOnRequestProducts(true);
                    break;
                default:
                    DebugSystem.LogError("Item_Refresh_Fail", "Error refreshing values because of => " + result.Status);
                    manager.DispatchOnRequestProducts(false);
                    break;
            }
        });

        /*
        * [EVENT] A product has been purchased
        */
        iapService.AddPurchaseResponseListener((PurchaseResponse result) =>
        {
            AmazonUserData amazonUserData = result.AmazonUserData;
            PurchaseReceipt receipt = result.PurchaseReceipt;

           Debug.LogFormat("[Amazon IAP] PurchaseResponse requestId={0}, status={1}", result.RequestId, result.Status);
            // The receipt is checked against the SKU given to Buy. receipt.Sku is only logged,
            // under the skuParent label.
            PurchaseStatus status = (PurchaseStatus)Enum.Parse(typeof(PurchaseStatus), result.Status);
            switch (status)
            {
                case PurchaseStatus.SUCCESSFUL:
                    Debug.LogFormat("[Amazon IAP - PurchaseResponse] UserData: userId={0}, marketplace={1}",
                        amazonUserData.UserId, amazonUserData.Marketplace);
                    Debug.LogFormat("[Amazon IAP - PurchaseResponse] Receipt: sku={0}, skuParent={1}, receiptId={2}, purchaseDate={3}, productType={4}, cancelDate={5}",
                        this.currentSkuBuying, receipt.Sku, receipt.ReceiptId, receipt.PurchaseDate, receipt.ProductType, receipt.CancelDate
                    );
                    CheckReceipt(receipt, this.currentSkuBuying, amazonUserData); 
                    break;
                // Every status except SUCCESSFUL, ALREADY_PURCHASED included, reports a failed
                // buy.
                default:
                    DebugSystem.LogError("Purchase_Fail", "Error purchasing the product => " + result.Status);
                    manager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Fail);
                    break;
            }
        });

        /*
        * [EVENT] Previos purchased-returned
        */
        iapService.AddGetPurchaseUpdatesResponseListener((GetPurchaseUpdatesResponse result) =>
        {
            AmazonUserData amazonUserData = result.AmazonUserData;
            List<PurchaseReceipt> purchaseReceipts = result.Receipts;
            bool hasMore = result.HasMore;
            List<string> idCheckInstall = new List<string>(Config.StandaloneData.standalone.IAPProductsToCheck);
            for (int i = 0; i < purchaseReceipts.Count; i++)
            {
                // Every returned receipt is recorded. CancelDate is only logged.
                manager.AddPurchase(purchaseReceipts[i].Sku);
                //Check for install purpose
                 if (idCheckInstall.Contains(purchaseReceipts[i].Sku))
                 {
                     // Mark as installed!
                     PlayerPrefs.SetInt(RalrezoIAP.PLAYERPREFS_KEY_OLD_PURCHASE, 1);
                        
                     // With several matching receipts, the flag, Hide and RefreshUI run once for
                     // each of them.
                     WaitScreen.Hide();
                     // Go to the install/language screen on restore purchases
                     UIMgr.GetInstance().GetController<IHome>().RefreshUI();
                 }
            }
            Debug.LogFormat("[Amazon IAP] GetPurchaseUpdates requestId={0}, status={1}", result.RequestId, result.Status);
            Debug.LogFormat("[Amazon IAP - GetPurchaseUpdates] UserData: userId={0}, marketplace={1}",
                amazonUserData.UserId, amazonUserData.Marketplace);
            for(int i = 0; i < purchaseReceipts.Count; i++) {
                PurchaseReceipt purchase = purchaseReceipts[i];
                Debug.LogFormat("[Amazon IAP - GetPurchaseUpdates] Receipt: sku={0}, receiptId={1}, purchaseDate={2}, productType={3}, cancelDate={4}",
                    purchase.Sku, purchase.ReceiptId, purchase.PurchaseDate, purchase.ProductType, purchase.CancelDate
                );
             }
             // hasMore is only logged. No further GetPurchaseUpdates request is made here.
             Debug.LogFormat("[Amazon IAP - GetPurchaseUpdates] HasMore: userId={0}", hasMore);
        });
    }

    /**
     * Method to check the purchase receipt in the store and then uploads it to our backend
     * @param purchase purchase object returned from the store
     */
    private void CheckReceipt(PurchaseReceipt purchase, String productSku, AmazonUserData amazonUserData)
    {
        // Outcomes: unknown SKU reports Fail and leaves Subscribed true. Backend codes 601 or 998
        // queue the receipt for retry, keep Subscribed and report Fail. Any other backend failure
        // clears Subscribed and reports Fail. Success notifies fulfillment and then reports
        // Success.
        RalrezoIAP iapManager = RalrezoIAP.GetInstance();
        RalrezoManager ralrezoManager = RalrezoManager.GetInstance();
        RalrezoAPI ralrezoAPI = RalrezoAPI.getInstance();
        
        // Set before the product lookup, so the early return below also leaves the user
        // subscribed.
        ralrezoManager.user.Subscribed = true; // Always mark as subscribed even if receipt is not properlu send, and grant learner
        RalrezoIAP.ProductInfo product = iapManager.GetProductByStoreId(productSku);
        if(product == null){
            DebugSystem.LogError("Send_Receipt","Error while sending receipt is null =>" + productSku);
            iapManager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Fail);
            return;
        }
       
        ralrezoManager.user.currency = product.currencyCode;
        // The Amazon user id and receipt id fill the two slots the Google version fills with
        // purchaseToken and orderId.
        JSON receiptJSON = ralrezoAPI.createReceipt(product.months, amazonUserData.UserId, purchase.ReceiptId, productSku, product.priceAmount, "amazon");
        ralrezoAPI.sendReceipt(receiptJSON, (bool result, string txt, int[] errorCodes) =>
        {
            // Array.Exists throws ArgumentNullException on a null array, so errorCodes must be an
            // array here, empty when there are no codes.
            if(!result){
                // Find if the array contains an item
                bool checkEstateCode = Array.Exists(errorCodes, element => element == 601);
                
                // This error means that the user is subscribed erroneusly and the idea is to library receipt so the jobs retries it.
                // The another option is the code 998 (an answer without codes), it means that the WebService has not been reachable for any reason
                if(checkEstateCode || Array.Exists(errorCodes, element => element == 998)){
                    // The contuinuous Job with the pending receipts will try until sucecessfull
                    iapManager.pendingReceipts.Add(receiptJSON.serialized);
                    // Saved right after Add so the queued receipt survives a restart before the
                    // retry job sends it.
                    iapManager.SaveFile();

                    DebugSystem.LogError("Send_Receipt","Error while checking receipt => " + txt);
                }else{
                    // The receipt is wrong and it's not either completed, platform_hold or expire.
                    // We cant continue retrying, so rollback the estate and mark user as nonsubscribed to return properly the state.
                    RalrezoManager.GetInstance().user.Subscribed = false;
                }
                
                // Reported as a failed buy even when the receipt was queued and the user stays
                // subscribed.
                iapManager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Fail);
            }else{
                // Notify fulfillment to amazon after a sucvessfull purchase
                NotifyFulfillmentInput input = new NotifyFulfillmentInput();
                input.ReceiptId = purchase.ReceiptId;
                input.FulfillmentResult = "FULFILLED";
                // Fulfillment is sent only after the backend accepts the receipt. Failure paths
                // never send it.
                iapService.NotifyFulfillment(input);
                //CUSTOM: Send dispatch so we can mark as purchased and show the package CONTENT!
                iapManager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Success, iapManager.GetProductByStoreId(productSku));
            }
        });
    }
}
