/*
 * Shows a Zendesk help page in a UniWebView with a button panel above it. Create instantiates the
 * prefab, and Show blocks app input, opens the page and subscribes to load and close events. Both
 * close paths end in FinalTasks, which unsubscribes, restores input, runs the caller's callback
 * and destroys this object. GetZendeskURL picks the page URL for the app language from the config.
 */
using System;
using UnityEngine;

public class ZendeskWebViewController : Webview
{
    private const string METHOD_GOBACK = "GoBack";

    private const string URL_RESOURCES =
        "Interface/Zendesk/ZendeskWebView";

    public ZendeskWebViewComponents m_components = null;

    public Action m_closeWebView = null;


    protected override void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
    }

    public static ZendeskWebViewController Create()
    {
        // The prefab's root must carry this component, or Create returns null.
        GameObject prefab = ResourcesMgr.instance.LoadFromResources<GameObject>(URL_RESOURCES);
        GameObject instance = GameObject.Instantiate(prefab);
        return instance.GetComponent<ZendeskWebViewController>();
    }

    public void Show(string url, Action closeWebView = null)
    {
        m_components.ButtonPanel.SetActive(true);
        m_components.UICollider.SetActive(true);
        // Back stays hidden until a completed load reports history to go back to.
        m_components.BackButton.SetActive(false);
        gameObject.SetActive(true);

		AppController.SetInputBlocked (true);
        CreateWebview(url, true, true, false);

        //We convert the banner height from px to pt and we add it to the "ButtonPanelHeight" 
        //so that the close button does not take part of the webview
        float buttonPanelHeight = 64 * UniWebViewHelper.screenHeight / 440;
        m_webView.insets = new UniWebViewEdgeInsets(Mathf.RoundToInt(buttonPanelHeight - 1f), 0, 0, 0);
        m_webView.zoomEnable = false;
        m_closeWebView = closeWebView;
        SubscribeWebViewEvents();
    }

    private void SubscribeWebViewEvents()
    {
        m_webView.OnWebViewShouldClose += OnWebViewShouldClose;
        m_webView.OnLoadComplete += OnLoadComplete;
    }

    private void UnSubscribeWebViewEvents()
    {
        m_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
        m_webView.OnLoadComplete -= OnLoadComplete;
    }

    // Be called when load finishes.
    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        // A failed load leaves the back button as it was.
        if (success)
        {
            if (webView.CanGoBack())
            {
                m_components.BackButton.SetActive(true);
            }
            else
            {
                m_components.BackButton.SetActive(false);
            }
        }
    }

    public void GraphicBackPressed()
    {
        m_webView.GoBack();
    }

    public void GraphicClosePressed()
    {
        // The close button destroys the web view here; the should-close path instead returns true
        // and only runs FinalTasks.
        DestroyWebview();
        FinalTasks();
    }

    // Be called when the WebView witch shoudle close itself.
    bool OnWebViewShouldClose(UniWebView webView)
    {
        FinalTasks();
		return true;
    }

    private void FinalTasks()
    {
        UnSubscribeWebViewEvents();

        AppController.SetInputBlocked(false);

        if (m_closeWebView != null)
        {
            m_closeWebView();
        }

        GameObject.Destroy(gameObject);
    }

    public static string GetZendeskURL()
    {
        JSON jsonZendesk = ConfigJSONReader.getFeature("zendesk");

        string appLocale = Localization.appLocale;
        // Only the language part is used, so es-MX becomes es; if there is no URL for it, the
        // English entry is used.
        appLocale = appLocale.Split('-')[0];

        string url = jsonZendesk.ToString(appLocale);

        if (string.IsNullOrEmpty(url))
        {
            url = jsonZendesk.ToString("en");
        }

        return url;
    }
}
