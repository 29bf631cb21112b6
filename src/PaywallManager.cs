/*
 * Keeps one lazily created subscription interface alive across scenes and opens it on demand.
 * Creating it subscribes to the purchase and destroy events, and the destroy handler removes both
 * subscriptions. A successful purchase refreshes the current user from the server and marks it
 * subscribed.
 */
using UnityEngine;

public class PaywallManager : MonoBehaviour 
{

	private static SubscriptionInterfaceMgr m_subscriptionInstance;

	public static void ShowPaywall (string source, string feature, string lessonID, bool withParentalControl, string partner)
	{
		if (m_subscriptionInstance == null) {
			CreatePaywall();
		}
		m_subscriptionInstance.OpenSubscription(source, feature, lessonID, withParentalControl, partner);
	}

	public static void CreatePaywall()
	{
		// Any existing interface is destroyed before a new one replaces it.
		if(m_subscriptionInstance != null){ m_subscriptionInstance.Destroy(); }
		m_subscriptionInstance = SubscriptionInterfaceMgr.Create();
		GameObject.DontDestroyOnLoad(m_subscriptionInstance);
		SubscriptionPay.OnBuyEvent += OnSubscriptionBuy;
		SubscriptionInterfaceMgr.OnDestroy += OnSubscriptionDestroy;
	}

	public static void OnSubscriptionBuy (bool buySuccess)
	{
		if (buySuccess)
		{
			// A failed purchase does nothing, and a failed refresh is only logged.
			RalrezoAPI.getInstance().GetCurrentUser((success, txt, errors) => {
				if(success) {
					User tempUser = RalrezoManager.GetInstance().user;
					tempUser.Subscribed = true;
					DebugSystem.Log("Current User Refreshed");
				} else {
					DebugSystem.LogError("MultiProfile Error", "Can't refresh user info");
				}
			});
		}
	}

	public static void OnSubscriptionDestroy()
	{
		SubscriptionPay.OnBuyEvent -= OnSubscriptionBuy;
		SubscriptionInterfaceMgr.OnDestroy -= OnSubscriptionDestroy;
	}

}
