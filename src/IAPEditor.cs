/*
 * Simulates a store without any SDK: Init enables payments, and each Buy call sends a purchase
 * result straight to the manager, alternating between cancelled and successful outcomes.
 */
using UnityEngine;

//------------------------------------------------------------------------------
// IAP Editor implementaion for developemt and testing purposes.
//------------------------------------------------------------------------------
public class IAPEditor : IAPBase
{
    public IAPEditor(){
    }
    /// <summary>
    /// Static, so all instances share one alternation counter that persists across calls; it starts
    /// at zero, so the first purchase is cancelled.
    /// </summary>
    private static int index = 0;
    public override void Init()
    {
        this.canMakePayments = true;
    }
    //--------------------------------------------------------------------------
    public override string GetConfigKey()
    {
        return "IAPkeyApple"; // CONFIG TEMPLATE IAPKEYS
    }
    //--------------------------------------------------------------------------
    public override void PopulateProduct(ref RalrezoIAP.ProductInfo productInfo, System.Object storeData)
    {
        
    }
    //--------------------------------------------------------------------------
    public override void Buy(string id)
    {
        RalrezoIAP manager = RalrezoIAP.GetInstance();
        // Set before the dispatch, so even a cancelled result leaves the user marked subscribed.
        RalrezoManager.GetInstance().user.Subscribed = true;// CUSTOM: Always mark as subscribed
        // Even counts cancel and odd ones succeed: calls 0, 2 and 4 cancel, and 1 and 3 succeed.
        if(index%2==0){
            manager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Cancelled, manager.GetProductByStoreId(id));
        }else{
            manager.DispatchOnBuy(RalrezoIAP.PurchaseStatus.Success, manager.GetProductByStoreId(id));
        }
        index++;
    }
    //--------------------------------------------------------------------------
    public override void RestorePurchases()
    {
    }
    //--------------------------------------------------------------------------
    public override void RequestProducts(string[] productIds)
    {
        
    }
    //--------------------------------------------------------------------------
    public override void SubscribeEvents(){
        
    }
}
