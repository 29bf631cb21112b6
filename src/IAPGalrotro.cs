using UnityEngine;
using System;
using Ionic.Zlib;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

//------------------------------------------------------------------------------
// Galrotro IAP implementation
//------------------------------------------------------------------------------
public class IAPGalrotro : IAPBase
{
    /// <summary>
    /// Every override in this class is empty. No store call is made and no event fires.
    /// canMakePayments and productsReceivedFromStore keep their default false. Buy, RequestProducts
    /// and RestorePurchases never dispatch a result, so anything waiting on DispatchOnBuy,
    /// DispatchOnRequestProducts or DispatchOnRestore gets no callback from here.
    /// </summary>
    private string marketplace; // User marketplace
    private String currentSkuBuying; // SKU is needed after buying, but it's not returned in the Buy method

    // Response status for product data
    private enum GetProductStatus
    {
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

    public IAPGalrotro()
    {
    }

    /**
     * This method should be called at the very beggining of the implentatiom.
     * It typically configures the credentials and configurtions.
     */
    public override void Init()
    {
        
    }

    /**
     * Return the key of the prefab that will be instantiated for the popup
     */
    public override string GetConfigKey()
    {
        // Has its own config key, separate from the Amazon and Google ones.
        return "IAPkeyGalrotro";
    }

     /**
     * Fill SKU data with the proper format
     * @param storeInfo to fill
     * @param skuInfo to populate the new SKUInfo
     */
    public override void PopulateProduct(ref RalrezoIAP.ProductInfo productInfo, System.Object storeData)
    {
       
    }

    /**
     * Method to buy a product
     * @param productId id of the product to buy
     */
    public override void Buy(string productId)
    {
        
    }

    /**
     * Restore user purchases
     */
    public override void RestorePurchases()
    {
        
    }

    /**
     * Method to buy a product
     * @param productId id of the product to buy
     */
    public override void RequestProducts(string[] productIds)
    {
       
    }

    /**
     * SUBSCRIBE TO THE EVENTS
     * We declare the events and the callbacks
     */
    public override void SubscribeEvents()
    {
        
    }
}
