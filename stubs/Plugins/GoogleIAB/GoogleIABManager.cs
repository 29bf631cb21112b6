// Stand-in for the Prime31 Google IAB plug-in's Prime31.GoogleIABManager (plug-in not available
// here): the store's answers, raised as static events on the frame after the call (queued through
// StoreAnswers, as the plug-in's native side answers on a later frame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GoogleIABManager : MonoBehaviour
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;

		internal static void RaiseBillingSupported()
		{
			Action handler = billingSupportedEvent;
			if (handler != null) handler();
		}

		internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			Action<List<GooglePurchase>, List<GoogleSkuInfo>> handler = queryInventorySucceededEvent;
			if (handler != null) handler(purchases, skus);
		}

		internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
		{
			Action<GooglePurchase> handler = purchaseSucceededEvent;
			if (handler != null) handler(purchase);
		}

		internal static void RaisePurchaseFailed(string error, int response)
		{
			Action<string, int> handler = purchaseFailedEvent;
			if (handler != null) handler(error, response);
		}

		/// <summary>Drops queued answers and all event subscribers (between tests).</summary>
		internal static void Reset()
		{
			StoreAnswers.Clear();
			billingSupportedEvent = null;
			billingNotSupportedEvent = null;
			queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null;
			purchaseCompleteAwaitingVerificationEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
		}
	}
}
