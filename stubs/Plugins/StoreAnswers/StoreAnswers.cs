// Shared by the store stand-ins (Prime31 Google IAB, Amazon IAP v2; the plug-ins are not available here):
// a hidden object that hands a store's answers to the game on the frame after the request, as the
// plug-ins' native sides do.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class StoreAnswers : MonoBehaviour
{
	private static readonly object gate = new object();
	private static readonly List<Action> pending = new List<Action>();
	private static StoreAnswers host;

	/// <summary>Queues an answer for the next frame.</summary>
	internal static void Post(Action answer)
	{
		lock (gate)
		{
			pending.Add(answer);
		}
		if (host == null)
		{
			GameObject go = new GameObject("StoreAnswers");
			DontDestroyOnLoad(go);
			host = go.AddComponent<StoreAnswers>();
		}
	}

	/// <summary>Drops the queued answers (between tests).</summary>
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
