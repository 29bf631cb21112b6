/*
 * Tracks lazily loaded components in an active list and an inactive list, and unloads inactive
 * ones when their memory adds up past a limit. The singleton is created, with its lists, on first
 * access on a new GameObject. SetInactive triggers a cleanup that unloads inactive items in the
 * order they were deactivated until their total is within maxMemorySize megabytes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LazyloadingMgr : MonoBehaviour {

	/// <summary>
	/// maxMemorySize is multiplied by this, so each memoryUsed value is compared as bytes.
	/// </summary>
	private const float MB_BYTES = 1000000;
	private static LazyloadingMgr _instance = null;
	public static LazyloadingMgr instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("LazyloadingMgr");
				_instance = go.AddComponent<LazyloadingMgr>();
				// Setup runs right after AddComponent, so the lists exist before any caller gets
				// the instance.
				_instance.Setup();
			}
			return _instance;
		}
	}
	 
	private List<LazyloadingComponent> activeItems;
	private List<LazyloadingComponent> inactiveItems;

	public float maxMemorySize = 30;//Mbytes


	private void Setup() {
		activeItems = new List<LazyloadingComponent>();

		inactiveItems = new List<LazyloadingComponent>();
	}

	public void SetActive(LazyloadingComponent item) {
		if (inactiveItems.Contains(item)) {
			inactiveItems.Remove(item);
		}

		if (!activeItems.Contains(item)) {
			activeItems.Add(item);
		}
	}

	public void SetInactive(LazyloadingComponent item) {
		if (activeItems.Contains(item)) {
			activeItems.Remove(item);
		}

		if (!inactiveItems.Contains(item)) {
			inactiveItems.Add(item);
		}

		CleanupMemory();
	}

	/// <summary>
	/// Drops the item from whichever list holds it before unloading it.
	/// </summary>
	public void Clean(LazyloadingComponent item) {
		if (activeItems.Contains(item)) {
			activeItems.Remove(item);
		}

		if (inactiveItems.Contains(item)) {
			inactiveItems.Remove(item);
		}

		item.Unload();
	}

	/// <summary>
	/// For example, with the default 30 the limit is 30,000,000. If the inactive items hold
	/// 20,000,000 and 15,000,000, the first is unloaded and 15,000,000 remains.
	/// </summary>
	private void CleanupMemory() {
		float maxMemory = maxMemorySize * MB_BYTES;
		float unusedMemory = GetMemoryUnused();

		while (unusedMemory > maxMemory && inactiveItems.Count > 0) {

			Clean(inactiveItems[0]);
			unusedMemory = GetMemoryUnused(); 
		}

	}

	private float GetMemoryUsed() {
		float memory = 0;
		for (int i = 0; i < activeItems.Count; ++i) {
			memory += activeItems[i].memoryUsed;
		}

		return memory;
	}

	private float GetMemoryUnused() {
		float memory = 0;
		for (int i = 0; i < inactiveItems.Count; ++i) {
			memory += inactiveItems[i].memoryUsed;
		}

		return memory;
	}

	private float GetTotalMemory() {
		return GetMemoryUsed() + GetMemoryUnused();
	}
	


}
