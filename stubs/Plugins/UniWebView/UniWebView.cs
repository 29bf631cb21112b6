// Stand-in for UniWebView 2's UniWebView component (plug-in not available here). Nothing is drawn.
// Load() records the url as currentUrl and raises OnLoadComplete(this, true, null) on the next frame;
// a page of this machine (http on the loopback address: the backend stand-in's) is fetched first,
// following its redirects: the page it ends on becomes currentUrl, and a failed fetch raises
// OnLoadComplete(this, false, error). Show/Hide only flip a flag and call their
// finish action on the next frame; scripts given to EvaluatingJavaScript are kept. While shown it
// takes the device's back key (Input.NativeView), as the native view does: on the next frame it goes
// back in its page history if it can, otherwise it asks OnWebViewShouldClose and, unless a handler
// answers false, hides and removes itself.
//
// The SDK's UniWebViewTransitionEdge enum lives in the game's own assembly (src/UniWebview.cs), which
// this assembly cannot see, so Show/Hide take the edge as a generic enum argument.
//
// Test-only hooks: SimulateMessage(url) raises OnReceivedMessage; SimulateNavigate(url) plays a page
// navigation (a "uniwebview://" url becomes a message, as in the SDK).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	private const string MessageScheme = "uniwebview://";

	private static readonly HttpClient http = new HttpClient();

	private readonly List<Action> pending = new List<Action>();
	private readonly List<string> history = new List<string>();
	private readonly List<string> evaluatedScripts = new List<string>();
	private bool shown;

	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public string url;
	public bool immersiveMode = true;
	public bool zoomEnable;

	private bool showSpinnerWhenLoading = true;
	private string spinnerLabelText = "Loading...";

	/// <summary>The url of the page now loaded ("" before the first load).</summary>
	public string currentUrl
	{
		get { return history.Count > 0 ? history[history.Count - 1] : string.Empty; }
	}

	public void Load()
	{
		Load(url);
	}

	public void Load(string aUrl)
	{
		url = aUrl;
		if (string.IsNullOrEmpty(aUrl))
		{
			pending.Add(() => RaiseLoadComplete(false, "No url to load"));
			return;
		}
		history.Add(aUrl);
		Uri uri;
		if (Uri.TryCreate(aUrl, UriKind.Absolute, out uri) && uri.IsLoopback && uri.Scheme.StartsWith("http", StringComparison.Ordinal))
		{
			EngineLoop.BackgroundWorkStarted();
			Task<HttpResponseMessage> fetch = http.GetAsync(uri);
			fetch.ContinueWith(t => EngineLoop.BackgroundWorkFinished());
			pending.Add(() => Loaded(aUrl, fetch));
			return;
		}
		pending.Add(() => RaiseLoadComplete(true, null));
	}

	// Each frame until the fetch of a page loaded by Load(pageUrl) is done; a later navigation drops it.
	private void Loaded(string pageUrl, Task<HttpResponseMessage> fetch)
	{
		if (!fetch.IsCompleted)
		{
			pending.Add(() => Loaded(pageUrl, fetch));
			return;
		}
		if (currentUrl != pageUrl)
		{
			return;
		}
		if (fetch.Status != TaskStatus.RanToCompletion)
		{
			RaiseLoadComplete(false, fetch.IsFaulted ? fetch.Exception.GetBaseException().Message : "The load was cancelled");
			return;
		}
		using (HttpResponseMessage response = fetch.Result)
		{
			history[history.Count - 1] = response.RequestMessage.RequestUri.ToString();
		}
		RaiseLoadComplete(true, null);
	}

	public void Show()
	{
		SetShown(true, null);
	}

	public void Show<TEdge>(bool fade, TEdge direction, float duration = 0.4f, Action finishAction = null) where TEdge : struct, Enum
	{
		SetShown(true, finishAction);
	}

	public void Hide()
	{
		SetShown(false, null);
	}

	public void Hide<TEdge>(bool fade, TEdge direction, float duration = 0.4f, Action finishAction = null) where TEdge : struct, Enum
	{
		SetShown(false, finishAction);
	}

	public void EvaluatingJavaScript(string javaScript)
	{
		evaluatedScripts.Add(javaScript);
	}

	public void SetShowSpinnerWhenLoading(bool show)
	{
		showSpinnerWhenLoading = show;
	}

	public void SetSpinnerLabelText(string text)
	{
		spinnerLabelText = text;
	}

	public bool CanGoBack()
	{
		return history.Count > 1;
	}

	public void GoBack()
	{
		if (!CanGoBack())
		{
			return;
		}
		history.RemoveAt(history.Count - 1);
		pending.Add(() => RaiseLoadComplete(true, null));
	}

	#region Test-only hooks

	/// <summary>Test-only: raises OnReceivedMessage at once, as if the page had opened the url.</summary>
	public void SimulateMessage(string messageUrl)
	{
		ReceivedMessageDelegate handler = OnReceivedMessage;
		if (handler != null)
		{
			handler(this, new UniWebViewMessage(messageUrl));
		}
	}

	/// <summary>
	/// Test-only: the page navigated to the url. A "uniwebview://" url is a message
	/// (SimulateMessage); any other becomes currentUrl and OnLoadComplete(this, true, null) is raised
	/// at once.
	/// </summary>
	public void SimulateNavigate(string pageUrl)
	{
		if (pageUrl != null && pageUrl.StartsWith(MessageScheme, StringComparison.OrdinalIgnoreCase))
		{
			SimulateMessage(pageUrl);
			return;
		}
		history.Add(pageUrl ?? string.Empty);
		RaiseLoadComplete(true, null);
	}

	#endregion

	private void SetShown(bool show, Action finishAction)
	{
		shown = show;
		if (show)
		{
			Input.NativeView = OnKey;
		}
		else if (Input.NativeView == (Action<KeyCode>)OnKey)
		{
			Input.NativeView = null;
		}
		if (finishAction != null)
		{
			pending.Add(finishAction);
		}
	}

	private void OnKey(KeyCode key)
	{
		if (key == KeyCode.Escape)
		{
			pending.Add(BackKey);
		}
	}

	private void BackKey()
	{
		if (CanGoBack())
		{
			GoBack();
			return;
		}
		bool close = true;
		WebViewShouldCloseDelegate handler = OnWebViewShouldClose;
		if (handler != null)
		{
			foreach (WebViewShouldCloseDelegate ask in handler.GetInvocationList())
			{
				close = ask(this) && close;
			}
		}
		if (close)
		{
			Hide();
			Destroy(this);
		}
	}

	private void RaiseLoadComplete(bool success, string errorMessage)
	{
		LoadCompleteDelegate handler = OnLoadComplete;
		if (handler != null)
		{
			handler(this, success, errorMessage);
		}
	}

	private void Update()
	{
		if (pending.Count == 0)
		{
			return;
		}
		Action[] due = pending.ToArray();
		pending.Clear();
		foreach (Action action in due)
		{
			action();
		}
	}

	private void OnDestroy()
	{
		SetShown(false, null);
		pending.Clear();
	}
}
