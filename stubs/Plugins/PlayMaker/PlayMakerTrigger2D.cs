// Stand-in for the proxy component PlayMaker adds to an object whose 2D trigger messages an FSM on another object listens to (the PlayMaker plug-in is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Passes its object's OnTriggerEnter2D on to the listening actions.</summary>
public class PlayMakerTrigger2D : MonoBehaviour
{
	readonly List<Action<Collider2D>> enterListeners = new List<Action<Collider2D>>();

	public void AddEnterListener(Action<Collider2D> listener)
	{
		if (!enterListeners.Contains(listener))
			enterListeners.Add(listener);
	}

	public void RemoveEnterListener(Action<Collider2D> listener)
	{
		enterListeners.Remove(listener);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Action<Collider2D>[] listeners = enterListeners.ToArray();
		for (int i = 0; i < listeners.Length; i++)
			listeners[i](other);
	}
}
