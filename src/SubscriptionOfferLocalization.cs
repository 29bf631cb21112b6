/*
 * Fills the subscription offer screen's labels on Awake. The offer and default product IDs come
 * from SubscriptionData, each falling back to "default", and become key prefixes of the form
 * "product.<id>.offer.". Plain texts are read under the offer prefix. The price lines and the
 * second terms line are templates whose #PRICE# and #CURRENCY_SYMBOL# tokens are replaced with
 * prices and currency symbols.
 */
using UnityEngine;

public class SubscriptionOfferLocalization : MonoBehaviour
{
    [HideInInspector] public SubscriptionOfferComponents components;

    private string productID;
    private string offerID;
    private string localizationOfferID;
    private string localizationProductID;
    private void Awake()
    {
        offerID = SubscriptionData.GetOfferProduct();
        productID = SubscriptionData.GetDefaultProduct();
        if (string.IsNullOrEmpty(offerID))
        {
            offerID = "default";
        }
        if (string.IsNullOrEmpty(productID))
        {
            productID = "default";
        }
        localizationOfferID = string.Format ("product.{0}.offer.",offerID);
        // Built the same way as the offer prefix, so productID "monthly" gives
        // "product.monthly.offer.".
        localizationProductID = string.Format ("product.{0}.offer.",productID);
        SetLocalization ();
    }

    private void SetLocalization()
    {
        components.title.text = Localization.GetText (localizationOfferID+"title");
        components.subTitle.text = Localization.GetText (localizationOfferID+"subTitle");
        components.oldPrice.text = Localization.GetText (localizationOfferID+"oldPrice");
        components.newPrice.text = Localization.GetText (localizationOfferID+"newPrice");
        components.ok.text = Localization.GetText (localizationOfferID+"ok");
        components.terms1.text = Localization.GetText (localizationOfferID+"terms1");

        string oldPriceTxt = Localization.GetText (localizationProductID+"oldPrice");
        // The old price takes the active product's formatted month price and that product's
        // currency symbol.
        oldPriceTxt = oldPriceTxt.Replace ("#PRICE#", SubscriptionData.FormatMonthPrice (SubscriptionData.ActualPriceData.priceMonth));
        oldPriceTxt = oldPriceTxt.Replace ("#CURRENCY_SYMBOL#", SubscriptionData.GetActiveProductInfo().currencySymbol);
        components.oldPrice.text = oldPriceTxt;

        string newPriceTxt = Localization.GetText (localizationProductID+"newPrice");
        // The new price takes the offer product's formatted month price and symbol.
        newPriceTxt = newPriceTxt.Replace ("#PRICE#", SubscriptionData.FormatMonthPrice (SubscriptionData.OfferPriceData.priceMonth));
        newPriceTxt = newPriceTxt.Replace("#CURRENCY_SYMBOL#",SubscriptionData.GetOfferProductInfo().currencySymbol);
        components.newPrice.text = newPriceTxt;

        string termsTxt = Localization.GetText (localizationOfferID+"terms2");
        // The second terms line uses the offer's total price through ToString rather than
        // FormatMonthPrice.
        termsTxt = termsTxt.Replace ("#PRICE#",SubscriptionData.OfferPriceData.priceTotal.ToString());
        termsTxt = termsTxt.Replace ("#CURRENCY_SYMBOL#", SubscriptionData.GetOfferProductInfo().currencySymbol);
        components.terms2.text = termsTxt;
    }
}
