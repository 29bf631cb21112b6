/*
 * Runs the discounted offer purchase: Init switches the paywall's product id to the offer, and
 * BuyProduct buys it.
 */
using Belsadex.Bravetor.Analytics;
using UnityEngine;

public class SubscriptionOfferController : MonoBehaviour
{
	[HideInInspector]
	public SubscriptionOfferComponents components;

	public string productID;

	/// <summary>
	/// Must run before BuyProduct; a non-empty productID also makes
	/// SubscriptionInterfaceMgr.OnBuyCallback report the offer's prices.
	/// </summary>
	public void Init()
	{
		productID = SubscriptionData.GetOfferProduct();
		components.mainController.SetProductID(productID);
	}

	public void BuyProduct()
	{
		var canPayment = RalrezoIAP.GetInstance().CanMakePayments() || Application.isEditor;
		if (canPayment)
		{
			Events.Subscription.SendSubscriptionPurchaseClick(components.mainController.sourceForEvent, components.mainController.featureForEvent, productID.ToString(), components.mainController.lessonIdForEvent, SubscriptionData.GetOfferProductInfo().productID, components.mainController.partnerForEvent, Config.platform.ToString());
			components.mainController.PaymentScreen = "payment_feedback_expensive";
			// This purchase passes null for the analytics context and false for parental control.
			SubscriptionPay.BuySubscription(productID, null, null, null, false, null);
		}
	}
	
	public void OnTerms(string url)
	{
		Events.Subscription.SendSubscriptionTos();
		Application.OpenURL(url);
	}
}
