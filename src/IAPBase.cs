/*
 * Abstract contract for store backends: each subclass connects its store's SDK to the shared IAP
 * manager through these methods, and reports readiness through the two public flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------------------------------
// Abstract class with the base of all IAP implementations
//------------------------------------------------------------------------------
public abstract class IAPBase
{
    public bool canMakePayments;
    public bool productsReceivedFromStore;
    public abstract void Init();
    public abstract void Buy(string id);
    public abstract void RequestProducts(string[] productIds);
    public abstract void RestorePurchases();
    public abstract string GetConfigKey();
    public abstract void SubscribeEvents();
    /// <summary>
    /// Copies store-specific data, cast by the subclass, into the shared product record.
    /// </summary>
    public abstract void PopulateProduct(ref RalrezoIAP.ProductInfo productInfo, System.Object storeData);
    protected IAPBase(){
        
    }
}
