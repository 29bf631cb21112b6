// Stand-in for the Prime31 Google IAB plug-in's Prime31.GoogleIABManager (plug-in not available
// here): the store's answers, raised as static events on the frame after the call, from a hidden
// object named "GoogleIABManager" (as the plug-in's native side answers through such an object).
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

		private static readonly object gate = new object();
		private static readonly List<Action> pending = new List<Action>();
		private static GoogleIABManager host;

		/// <summary>Queues an answer for the next frame.</summary>
		internal static void Post(Action answer)
		{
			lock (gate)
			{
				pending.Add(answer);
			}
			if (host == null)
			{
				GameObject go = new GameObject("GoogleIABManager");
				DontDestroyOnLoad(go);
				host = go.AddComponent<GoogleIABManager>();
			}
		}

		private void Update()
		{
			List<Action> due;
			lock (gate)
			{
				if (pending.Count == 0) return;
				due = new List<Action>(pending);
				pending.Clear();
			}
			foreach (Action answer in due)
			{
				answer();
			}
		}

		internal static void RaiseBillingNotSupported(string error)
		{
			Action<string> handler = billingNotSupportedEvent;
			if (handler != null) handler(error);
		}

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

		internal static void RaiseQueryInventoryFailed(string error)
		{
			Action<string> handler = queryInventoryFailedEvent;
			if (handler != null) handler(error);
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
			lock (gate)
			{
				pending.Clear();
			}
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
