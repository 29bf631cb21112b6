/*
 * Static purchase flow. BuySubscription can gate the purchase behind the parental-control check,
 * then shows the wait screen and asks the IAP service to buy. OnBuy, hooked by SubscribeEvents,
 * hides the wait screen and turns the store status into OnBuyEvent's bool. UnsubscribeEvents
 * unhooks it.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

public class SubscriptionPay : MonoBehaviour
{
    /// <summary>
    /// Raised with true when the store reports a purchase (OK, Success or IAB_PURCHASE_OK); any
    /// other status raises false.
    /// </summary>
    static public event System.Action<bool> OnBuyEvent;
    
    static public void SubscribeEvents() {
        // Each call adds the handler once more, so calls should be paired with UnsubscribeEvents.
        RalrezoIAP.GetInstance ().onBuy += OnBuy;
    }


    static public void UnsubscribeEvents() {
        RalrezoIAP.GetInstance ().onBuy -= OnBuy;
    }

	static public void BuySubscription(string buyOptionID, string eventSource, string eventFeature, string eventLesson, bool showParentalControl, string eventPartner) {
		if (showParentalControl) {
			ParentalControl.Create((bool success, object[] parameters) => {
				// The check's outcome is reported first, whether it passed or not.
				Subscription.SendSubscriptionParentalControl(eventSource,eventFeature,buyOptionID.ToString(),eventLesson,success.ToString(),SubscriptionData.GetActiveProductInfo().productID,eventPartner,Config.platform.ToString());
				if (success && NetworkMgr.GetInstance().HasInternetConnection()) {
					WaitScreen.Show();
					RalrezoIAP.GetInstance().Buy(buyOptionID);
				}
			});
		} else if (NetworkMgr.GetInstance().HasInternetConnection()) {
			WaitScreen.Show();
			RalrezoIAP.GetInstance().Buy(buyOptionID);
		}
	}

	static private void OnBuy(RalrezoIAP.PurchaseStatus status, RalrezoIAP.ProductInfo product) {
		WaitScreen.Hide ();
        if (status == RalrezoIAP.PurchaseStatus.OK || status == RalrezoIAP.PurchaseStatus.Success || status == RalrezoIAP.PurchaseStatus.IAB_PURCHASE_OK) {
			PlayerPrefs.SetString("ShowPostOnboarding","False");
            if (OnBuyEvent != null) OnBuyEvent.Invoke(true);
        } else {
            if (OnBuyEvent != null) OnBuyEvent.Invoke(false);
        }
    }
}
