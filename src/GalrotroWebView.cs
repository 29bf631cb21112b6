/*
 * Shows the external checkout page in a web view and checks each finished page load against the
 * success and fail callback URLs from config. Show blocks input, opens the page and reads those
 * URLs from the "galrotro" feature. A success or fail match reports to the caller's callback and
 * tears the web view down. Closing the view reports a failure, while a GoBack message from the
 * page tears it down without reporting.
 */
using UnityEngine;
using System;


public class GalrotroWebView : Webview
{
	public delegate void OnSubscriptionEnded(bool success, string status_response);
	private OnSubscriptionEnded _callback;

	private const string METHOD_GOBACK = "GoBack";

	private static GalrotroWebView instance;

	public static GalrotroWebView GetInstance()
	{
		return instance;
	}

	private string oldURL;
	private string successURL;
	private string failURL;

	/// <summary>
	/// Keeps a single instance: a newer one destroys the previous instance's web view and object
	/// before taking the static slot.
	/// </summary>
	void Awake()
	{
		if (instance != null)
		{
			instance.DestroyWebview();        
			Destroy(instance.gameObject);
		}
		instance = this;
	}

	public void Show(string url,OnSubscriptionEnded callback)
	{
		AppController.SetInputBlocked(true);
		_callback = callback;
        CreateWebview(url,true,true);
		m_webView.insets = new UniWebViewEdgeInsets (0,0,0,0);

		oldURL = ConfigJSONReader.getFeature("galrotro").ToString("urlCallback");
		successURL = ConfigJSONReader.getFeature("galrotro").ToString("urlCallbackSuccess");
		failURL = ConfigJSONReader.getFeature("galrotro").ToString("urlCallbackFail");

		SubscribeEvents();
	}

	void SubscribeEvents()
	{
		m_webView.OnLoadComplete += OnLoadComplete;
		m_webView.OnWebViewShouldClose += OnWebViewShouldClose;
	}
	void UnSubscribeEvents()
	{
		m_webView.OnLoadComplete -= OnLoadComplete;
	}

	void OnLoadComplete( UniWebView webView, bool success, string errorMessage )
	{
		if (success)
		{
			string current_url = webView.currentUrl;
			// Case-insensitive substring match; an empty configured URL would match every page,
			// which the IsNullOrEmpty test rules out.
			if (current_url.ToLower().Contains(successURL.ToLower()) && !string.IsNullOrEmpty(successURL))
			{
				SubscriptionEnded(true, string.Empty);
				DestroyWebview();
				UnSubscribeEvents();
			}
			else if(current_url.ToLower().Contains(failURL.ToLower())&& !string.IsNullOrEmpty(failURL))
			{
				// Takes the text that starts 7 characters after "status", e.g.
				// ".../fail?status=declined" gives "declined". If "status" is absent, LastIndexOf
				// gives -1 and the substring starts at index 6.
				string status_response = current_url.Substring(current_url.LastIndexOf("status") + 7);
				SubscriptionEnded(false, status_response);
				DestroyWebview();
				UnSubscribeEvents();
			}
		}
	}

	/// <summary>
	/// Returning true lets the view close; the caller hears this as a failure with a fixed message.
	/// </summary>
	bool OnWebViewShouldClose(UniWebView webView)
	{
		AppController.SetInputBlocked(false);
		_callback(false, "Close the webview");
		UnSubscribeEvents();
		return true;
	}

	void SubscriptionEnded( bool result, string status_response )
	{
		DebugSystem.Log("subscription galrotro ended");
		_callback(result, status_response);
	}

	protected override void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
		if (message.path == METHOD_GOBACK) 
			GoBack();
	}

	private void GoBack()
	{
		DestroyWebview();
		UnSubscribeEvents();
	}
}
