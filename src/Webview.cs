using System;
using UnityEngine;

/// <summary>
/// Base of the screens that show a page in a UniWebView: it creates the view on this object, loads
/// the page, forwards the page's messages to OnReceivedMessage and tears the view down again.
/// </summary>
public abstract class Webview : MonoBehaviour
{
	protected UniWebView m_webView;

	// Set while a view made by CreateWebview is there and DestroyWebview has not removed it.
	private bool m_open;

	/// <summary>
	/// Raised each time DestroyWebview removes the view, and when the view closes by itself (the
	/// device's back key), on the frame after.
	/// </summary>
	public event Action OnDestroy;

	/// <summary>
	/// Creates the view (or reuses the one already there) and loads the url; show makes it visible
	/// at once, showSpinner shows the native spinner while the page loads.
	/// </summary>
	protected void CreateWebview(string url, bool show, bool showSpinner, bool immersiveMode = true)
	{
		if (m_webView == null)
		{
			m_webView = gameObject.AddComponent<UniWebView>();
			m_webView.OnReceivedMessage += OnReceivedMessage;
		}

		m_webView.insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
		m_webView.SetShowSpinnerWhenLoading(showSpinner);
		m_webView.immersiveMode = immersiveMode;
		m_webView.url = url;
		m_webView.Load();
		m_open = true;

		if (show)
		{
			m_webView.Show();
		}
	}

	public void DestroyWebview()
	{
		if (m_webView != null)
		{
			m_open = false;
			m_webView.OnReceivedMessage -= OnReceivedMessage;
			m_webView.Hide();
			Destroy(m_webView);

			if (OnDestroy != null)
			{
				OnDestroy();
			}
		}
	}

	private void Update()
	{
		if (m_open && m_webView == null)
		{
			m_open = false;
			if (OnDestroy != null)
			{
				OnDestroy();
			}
		}
	}

	protected abstract void OnReceivedMessage(UniWebView webView, UniWebViewMessage message);
}
