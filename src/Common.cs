using System.Collections;
using UnityEngine;

/// <summary>
/// Small helpers shared by the lessons.
/// </summary>
public static class Common {

	/// <summary>
	/// Width divided by height of the screen, read at every call so it follows screen changes.
	/// </summary>
	public static float ASPECT_RATIO {
		get {
			return (float)Screen.width / Screen.height;
		}
	}

	/// <summary>
	/// Coroutine that waits delay seconds of game time and then calls function once. Run it with
	/// StartCoroutine; stopping the coroutine before the delay ends skips the call.
	/// </summary>
	public static IEnumerator functionWithDelay(SimpleFunction function, float delay) {
		yield return new WaitForSeconds(delay);

		if (function != null) {
			function();
		}
	}
}
