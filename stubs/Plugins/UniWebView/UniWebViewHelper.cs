// Stand-in for UniWebView 2's UniWebViewHelper (plug-in not available here).
using UnityEngine;

public static class UniWebViewHelper
{
	/// <summary>The screen height the web view is laid out in (here the engine's Screen.height).</summary>
	public static int screenHeight
	{
		get { return Screen.height; }
	}
}
