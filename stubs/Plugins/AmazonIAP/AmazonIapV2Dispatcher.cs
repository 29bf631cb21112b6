// Stand-in helper for the Amazon IAP v2 Unity plug-in (plug-in not available here): a hidden object
// that hands the store's answers to the listeners on the frame after the request, as the plug-in's
// native side does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
	internal class AmazonIapV2Dispatcher : MonoBehaviour
	{
		private static readonly object gate = new object();
		private static readonly List<Action> pending = new List<Action>();
		private static AmazonIapV2Dispatcher host;

		internal static void Post(Action answer)
		{
			lock (gate)
			{
				pending.Add(answer);
			}
			if (host == null)
			{
				GameObject go = new GameObject("AmazonIapV2Dispatcher");
				DontDestroyOnLoad(go);
				host = go.AddComponent<AmazonIapV2Dispatcher>();
			}
		}

		internal static void Clear()
		{
			lock (gate)
			{
				pending.Clear();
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
	}
}
