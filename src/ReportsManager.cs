/*
 * Shows a reports page in a web view once three things settle: the page load, the reports data
 * request and an optional parental-control check. ShowWebViewReports starts all three, and each
 * writes a nullable flag that stays null until answered. waitForAll polls those flags every frame,
 * then either shows the page with the data injected or tears it down. DestroyWebView hides and
 * removes the view, logs time spent and raises the static OnDestroy event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using static Belsadex.Bravetor.Analytics.Events;

public class ReportsManager : MonoBehaviour {

	private bool webViewVisible;
	public delegate void OnDestroyDelegate();

	private UniWebView m_webView;

	public static event OnDestroyDelegate OnDestroy;

	/// <summary>
	/// Null means still pending and true or false is the outcome; all three are reset to null
	/// before each load.
	/// </summary>
	private bool? webDownloaded;
	private bool? jsonDownloaded;
	private bool? parentalControlOK;
	private string json;
	private bool reports;
	private bool loadingData;
	private string source;

	/// <summary>
	/// loadTime adds up frame time while data and page are awaited; usingTime counts seconds the
	/// page is visible and is reported and reset on destroy.
	/// </summary>
	private float loadTime;
	private float usingTime;

	void Start()
	{
		webViewVisible = false;
		loadingData = false;
		json = "";
	}

	void Update()
	{
		if(webViewVisible)
			usingTime += Time.deltaTime;
	}

	/// <summary>
	/// Runs on both pause and resume. A load still in progress is first marked as a failed page
	/// load, so waitForAll takes its failure path; then the view is destroyed.
	/// </summary>
	void OnApplicationPause( bool paused )
	{
		if(loadingData)
			webDownloaded = false;
		DestroyWebView();
	}
	
	public void ShowWebViewReports(string source, bool withParentalControl)
	{
		this.source = source;
		this.reports = true;
		WaitScreen.Show();
		this.showWebViewCoroutine(RalrezoAPI.URL_RERPORTS, true, withParentalControl);
		global::Belsadex.Bravetor.Analytics.Events.Reports.SendReportsEnter(source);
	}

	/// <summary>
	/// A plain method despite its name: it starts the data request, or marks data ready when
	/// reports is false, creates the view, asks for parental control if needed, then starts
	/// waitForAll.
	/// </summary>
	void showWebViewCoroutine(string url, bool dataFromServer, bool withParentalControl)
	{
		loadingData = true;
		webDownloaded = null;
		jsonDownloaded = null;
		parentalControlOK = null;

		if(reports)
			RalrezoAPI.getInstance().getReportsData((bool result, string txt, int[] errorCodes) => {
				jsonDownloaded = result;
				json = txt;
			});
		else
			jsonDownloaded = true;

		// Loads the URL only when no view exists yet.
		_createWebView(url);

		if(withParentalControl)
			ParentalControl.Create(new ParentalControl.Callback(OpenURLParentalControl), url);
		else
			parentalControlOK = true;
	
		StartCoroutine(waitForAll());
	}

	IEnumerator waitForAll()
	{
		// This first wait covers data and page only, and its time is logged before the
		// parental-control wait, which is not timed.
		while( jsonDownloaded == null || webDownloaded == null)
		{
			loadTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		global::Belsadex.Bravetor.Analytics.Events.Reports.SendReportsLoad(source, loadTime.ToString(), "True");

		loadTime = 0;

		while( parentalControlOK == null)
		{
			yield return new WaitForEndOfFrame();
		}

		loadingData = false;

		if(jsonDownloaded == false || webDownloaded == false || parentalControlOK == false)
		{
			global::Belsadex.Bravetor.Analytics.Events.Reports.SendReportsLoad(source, loadTime.ToString(), "False");
			loadTime = 0;
			DestroyWebView();
			WaitScreen.Hide();
		}
		else
		{
			if(reports)
				m_webView.EvaluatingJavaScript("replacer(" + json + "," + RalrezoManager.GetInstance().user.getCurrentChild().id + ")");

            m_webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
			webViewVisible = true;
			WaitScreen.Hide();
		}
	}

	/// <summary>
	/// Parental-control callback; its result is the third flag waitForAll waits on.
	/// </summary>
	public void OpenURLParentalControl(bool success, object[] parameters)
	{
		 parentalControlOK = success;
		global::Belsadex.Bravetor.Analytics.Events.Reports.SendReportsParentalControl(source, success.ToString());
	}

	private void _createWebView(string url) 
	{
		if (m_webView == null) {
			
			m_webView = gameObject.AddComponent<UniWebView>();
			m_webView.OnReceivedMessage += OnReceivedMessage;
			m_webView.OnLoadComplete += OnLoadComplete;
			m_webView.OnWebViewShouldClose += OnWebViewShouldClose;
			m_webView.insets = new UniWebViewEdgeInsets (0,0,0,0);

			m_webView.SetShowSpinnerWhenLoading(true);
			m_webView.SetSpinnerLabelText("Loading ...");
			m_webView.url = url; 
			m_webView.immersiveMode = true;
			m_webView.Load();
		}
	}

	void OnLoadComplete(UniWebView webView, bool success, string errorMessage) 
	{
		// Only the first load result is kept, so later navigations inside the page do not change
		// the recorded outcome.
		if(webDownloaded == null)
			webDownloaded = success;

		if(!success)
			DebugSystem.LogError("WebView_Load_Error",  "Something wrong in webview loading: " + errorMessage);
	}

	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) 
	{
		if (string.Equals(message.path, "close")) {    
			DestroyWebView();
		}
	}

	/// <summary>
	/// Returns true only for the managed view, letting it close after teardown; any other view is
	/// refused, though the managed one is still destroyed.
	/// </summary>
	bool OnWebViewShouldClose(UniWebView webView) 
	{
        webViewVisible = false;

		if (webView == m_webView) {
			DestroyWebView();
			return true;
		}

		if (m_webView != null)
            DestroyWebView();

		return false;
	}

	/// <summary>
	/// Hide is given a completion callback that destroys the component and clears the reference;
	/// OnDestroy fires whether or not a view existed.
	/// </summary>
	void DestroyWebView()
	{
		if(m_webView != null)
		{
            global::Belsadex.Bravetor.Analytics.Events.Reports.SendReportsExit(source, Mathf.Round(usingTime).ToString());
			usingTime = 0;

            m_webView.Hide(false, UniWebViewTransitionEdge.None, 0, delegate { 
                Destroy(m_webView);
                m_webView = null;
            });
            
			
		}

		webViewVisible = false;

		if(OnDestroy != null)
			OnDestroy();
	}
}
