using UnityEngine;

/// <summary>
/// The student profile page of the parents area (config feature "multiprofile", key "url"). One
/// instance, created on first use; the page closes itself with the message "close".
/// </summary>
public class MultiprofileWebview : Webview
{
	private const string METHOD_CLOSE = "close";

	public delegate void OnDestroyDelegate();

	/// <summary>
	/// Raised when the page is closed, whichever instance showed it.
	/// </summary>
	public static new event OnDestroyDelegate OnDestroy;

	private static MultiprofileWebview m_instance;

	public static MultiprofileWebview GetInstance()
	{
		if (m_instance == null)
		{
			GameObject obj = new GameObject("MultiprofileWebview");
			m_instance = obj.AddComponent<MultiprofileWebview>();
		}
		return m_instance;
	}

	private void Awake()
	{
		base.OnDestroy += OnWebviewDestroyed;
	}

	/// <summary>
	/// Without a configured URL nothing opens and the parents area is told the screen is closed.
	/// </summary>
	public void Show()
	{
		JSON feature = ConfigJSONReader.getFeature("multiprofile");
		string url = feature != null ? feature.ToString("url") : null;
		if (string.IsNullOrEmpty(url))
		{
			DebugSystem.LogError("Multiprofile_NoURL", "No url configured for the student profile");
			OnWebviewDestroyed();
			return;
		}

		CreateWebview(url, true, true);
		m_webView.OnWebViewShouldClose += OnWebViewShouldClose;
		AppController.AddBack(Close);
	}

	public void Close()
	{
		AppController.RemoveBack(Close);
		DestroyWebview();
	}

	protected override void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
		if (message.path == METHOD_CLOSE)
		{
			Close();
		}
	}

	private bool OnWebViewShouldClose(UniWebView webView)
	{
		Close();
		return false;
	}

	private void OnWebviewDestroyed()
	{
		if (OnDestroy != null)
		{
			OnDestroy();
		}
	}
}
