/*
 * Sets up Adjust attribution tracking from static settings and handles the callbacks the SDK
 * reports back. Init copies the static fields into an AdjustConfig, registers this instance's six
 * callbacks and starts the SDK, so those fields must be set before Init runs. Attribution changes
 * are applied on the main thread: non-null values are saved to PlayerPrefs under the keys declared
 * here, then analytics and push identification are refreshed and OnAttributionChange is raised.
 * Event callbacks also log a forget-device link built from the reported adid, while session and
 * deeplink callbacks only log.
 */
using UnityEngine;
using System;
using com.adjust.sdk;
using UnityEngine.UI;

public class AdjustMgr : ILogicMgr
{
	/// <summary>
	/// Raised last in an attribution update, once PlayerPrefs are saved; it passes no arguments, so
	/// handlers get the values from the PlayerPrefs keys below.
	/// </summary>
	public delegate void OnAttributionChangeDelegate();
	public event OnAttributionChangeDelegate OnAttributionChange;
	/// <summary>
	/// PlayerPrefs keys for the last non-null attribution values; OneSignalManager reads them back
	/// by these names, so renaming a key orphans values already saved on devices.
	/// </summary>
	public static readonly string PLAYERPREF_KEY_TRACKERNAME = "attributionTrackerName";
	public static readonly string PLAYERPREF_KEY_TRACKERTOKEN = "attributionTrackerToken";
	public static readonly string PLAYERPREF_KEY_NETWORK = "attributionNetwork";
	public static readonly string PLAYERPREF_KEY_CAMPAIGN = "attributionCampaign";
	public static readonly string PLAYERPREF_KEY_ADGROUP = "attributionAdgroup";
	public static readonly string PLAYERPREF_KEY_CREATIVE = "attributionCreative";
	public static readonly string PLAYERPREF_KEY_CLICKLABEL = "attributionClickLabel";
	/// <summary>
	/// Names for attribution data of the invitation kind; none of them is read within this class.
	/// </summary>
	public static readonly string ATTRIBUTION_CREATIVE_INVITATION = "invitation";
	public static readonly string ATTRIBUTION_DATA_FIELD_TYPE = "type";
	public static readonly string ATTRIBUTION_DATA_FIELD_USERID = "user_id";
	public static readonly string ATTRIBUTION_DATA_TYPE_INVITATION = "invitation";

	/// <summary>
	/// Read by Init when building the config; after that, only environment (in LogURL) and appToken
	/// (in the event callbacks) are read again here.
	/// </summary>
	public static string appToken = string.Empty;
	public static AdjustEnvironment environment;
	/// <summary>
	/// Init overwrites this with Verbose in the sandbox environment, and because it is static the
	/// change lasts for the rest of the run.
	/// </summary>
	public static AdjustLogLevel logLevel = AdjustLogLevel.Assert;
	public static bool sendInBackground = false;
	public static bool eventBuffering = false;
	public static bool launchDeferredDeeplink = true;

	/// <summary>
	/// In-memory copies of the latest non-null attribution values, set alongside the PlayerPrefs
	/// entries; a null value in a later update leaves the earlier one in place.
	/// </summary>
	private string m_trackerName;
	private string m_trackerToken;
	private string m_network;
	private string m_campaign;
	private string m_adgroup;
	private string m_creative;
	private string m_clickLabel;
	/// <summary>
	/// Goes through AppMgr's instance rather than a static field of this class.
	/// </summary>
	public static AdjustMgr GetInstance()
	{
		return AppMgr.GetInstance().GetAdjustMgr();
	}
	
	// Use this for initialization
	public void Init()
	{
		// The setters below only fill in this object, and Adjust.start receives it last, so any
		// new option belongs before that call.
		AdjustConfig adjustConfig = new AdjustConfig(appToken, environment);
		// Sandbox runs always log verbosely, whatever logLevel was set to.
		if (environment == AdjustEnvironment.Sandbox)
		{
			logLevel = AdjustLogLevel.Verbose;
		}
		adjustConfig.setLogLevel(logLevel);
		adjustConfig.setSendInBackground(sendInBackground);
		adjustConfig.setEventBufferingEnabled(eventBuffering);
		adjustConfig.setLaunchDeferredDeeplink(launchDeferredDeeplink);
		adjustConfig.setEventSuccessDelegate(this.EventSuccessCallback, "Adjust");
		adjustConfig.setEventFailureDelegate(this.EventFailureCallback, "Adjust");
		adjustConfig.setSessionSuccessDelegate(this.SessionSuccessCallback, "Adjust");
		adjustConfig.setSessionFailureDelegate(this.SessionFailureCallback, "Adjust");
		adjustConfig.setDeferredDeeplinkDelegate(this.DeferredDeeplinkCallback, "Adjust");
		adjustConfig.setAttributionChangedDelegate(this.AttributionChangedCallback, "Adjust");
		Adjust.start(adjustConfig);
	}

	void AttributionChangedCallback(AdjustAttribution attributionData)
	{
        // The whole update is queued through RunOnMainThread, so PlayerPrefs, which Unity allows
        // only on the main thread, and every listener run there.
        RalrezoManager.RunOnMainThread(() => {
            UnityEngine.Debug.Log("Attribution changed!");
            // Each field is written only when non-null, so an update carrying, for example, only a
            // new campaign keeps the saved network, adgroup and the rest from earlier updates.
            if (attributionData.trackerName != null)
            {
                DebugSystem.Log("trackerName " + attributionData.trackerName);
                PlayerPrefs.SetString(PLAYERPREF_KEY_TRACKERNAME, attributionData.trackerName);
                m_trackerName = attributionData.trackerName;
            }
            if (attributionData.trackerToken != null)
            {
                DebugSystem.Log("trackerToken " + attributionData.trackerToken);
                PlayerPrefs.SetString(PLAYERPREF_KEY_TRACKERTOKEN, attributionData.trackerToken);
                m_trackerToken = attributionData.trackerToken;
            }
            if (attributionData.network != null)
            {
                DebugSystem.Log("network " + attributionData.network);
                PlayerPrefs.SetString(PLAYERPREF_KEY_NETWORK, attributionData.network);
                m_network = attributionData.network;

            }
            if (attributionData.campaign != null)
            {
                DebugSystem.Log("campaign " + attributionData.campaign);
                PlayerPrefs.SetString(PLAYERPREF_KEY_CAMPAIGN, attributionData.campaign);
                m_campaign = attributionData.campaign;
            }

            if (attributionData.adgroup != null)
            {
                DebugSystem.Log("adgroup " + attributionData.adgroup);
                PlayerPrefs.SetString(PLAYERPREF_KEY_ADGROUP, attributionData.adgroup);
                m_adgroup = attributionData.adgroup;
            }

            if (attributionData.creative != null)
            {
                DebugSystem.Log("creative " + attributionData.creative);
                PlayerPrefs.SetString(PLAYERPREF_KEY_CREATIVE, attributionData.creative);
                m_creative = attributionData.creative;
            }

            if (attributionData.clickLabel != null)
            {
                DebugSystem.Log("clickLabel " + attributionData.clickLabel);
                PlayerPrefs.SetString(PLAYERPREF_KEY_CLICKLABEL, attributionData.clickLabel);
                m_clickLabel = attributionData.clickLabel;
            }

            // Save comes before the analytics and push steps, so stored values are current when
            // they report attribution, and OnAttributionChange is raised only after both.
            PlayerPrefs.Save();
            DebugSystem.Log("try to save to one signal");
            Belsadex.Bravetor.Analytics.Events.SessionEvents.SendAttribution();
            PushNotificationsMgr.GetInstance().IdentifyInPushNotificationSystem();

            if (OnAttributionChange != null)
                OnAttributionChange();
            return;
        });

	}

	void EventSuccessCallback(AdjustEventSuccess eventSuccessData)
	{
		DebugSystem.Log("Event tracked successfully!");
		if (eventSuccessData.Message != null) {
			DebugSystem.Log("Message: " + eventSuccessData.Message);
		}
		if (eventSuccessData.Timestamp != null) {
			DebugSystem.Log("Timestamp: " + eventSuccessData.Timestamp);
		}
		if (eventSuccessData.Adid != null) {
			DebugSystem.Log("Adid: " + eventSuccessData.Adid);
			// A successful event can log two links: one from the reported adid with the static
			// appToken, and one from the adid and app_token parsed from the JSON response.
			LogURL (eventSuccessData.Adid, appToken);
		}
		if (eventSuccessData.EventToken != null) {
			DebugSystem.Log("EventToken: " + eventSuccessData.EventToken);
		}
		if (eventSuccessData.JsonResponse != null) {
			DebugSystem.Log("JsonResponse: " + eventSuccessData.GetJsonResponse());
			var jsonResponse = new JSON ();
			jsonResponse.serialized = eventSuccessData.GetJsonResponse ();
			LogURL (jsonResponse.ToString("adid"), jsonResponse.ToString("app_token"));
		}

	}

	void EventFailureCallback(AdjustEventFailure eventFailureData)
	{
		DebugSystem.Log("Event tracking failed!");
		if (eventFailureData.Message != null) {
			DebugSystem.Log("Message: " + eventFailureData.Message);
		}
		if (eventFailureData.Timestamp != null) {
			DebugSystem.Log("Timestamp: " + eventFailureData.Timestamp);
		}
		if (eventFailureData.Adid != null) {
			DebugSystem.Log("Adid: " + eventFailureData.Adid);
			LogURL (eventFailureData.Adid, appToken);
		}
		if (eventFailureData.EventToken != null) {
			DebugSystem.Log("EventToken: " + eventFailureData.EventToken);
		}
		// WillRetry is logged on every failure, without the null check the other fields get.
		DebugSystem.Log("WillRetry: " + eventFailureData.WillRetry.ToString());
		if (eventFailureData.JsonResponse != null) {
			DebugSystem.Log("JsonResponse: " + eventFailureData.GetJsonResponse());
			var jsonResponse = new JSON ();
			jsonResponse.serialized = eventFailureData.GetJsonResponse ();
			LogURL (jsonResponse.ToString("adid"), jsonResponse.ToString("app_token"));
		}
	}

	/// <summary>
	/// Builds the Adjust forget_device link for this device and, in the sandbox environment only,
	/// copies it to the clipboard on the main thread as a debugging aid.
	/// </summary>
	void LogURL(string adid, string apptoken)
	{
		// The two markers are swapped in by plain Replace with no URL escaping, so the values
		// enter the query string exactly as given.
		string url = "https://app.adjust.com/forget_device?app_token=#APPTOKEN#&adid=#ADID#";
		url = url.Replace ("#ADID#", adid);
		url = url.Replace ("#APPTOKEN#", apptoken);
		DebugSystem.Log ("to delete the attribution, plesase enter here: "+url);
		// When one event builds both links, the second queued copy replaces the first in the
		// clipboard.
		if (environment == AdjustEnvironment.Sandbox)
		{
			RalrezoManager.RunOnMainThread(() => { GUIUtility.systemCopyBuffer = url; });
		}
	}

	/// <summary>
	/// Session results are only logged; unlike the event callbacks, no forget-device link is built
	/// here.
	/// </summary>
	void SessionSuccessCallback(AdjustSessionSuccess sessionSuccessData)
	{
		DebugSystem.Log("Session tracked successfully!");
		if (sessionSuccessData.Message != null) {
			DebugSystem.Log("Message: " + sessionSuccessData.Message);
		}
		if (sessionSuccessData.Timestamp != null) {
			DebugSystem.Log("Timestamp: " + sessionSuccessData.Timestamp);
		}
		if (sessionSuccessData.Adid != null) {
			DebugSystem.Log("Adid: " + sessionSuccessData.Adid);
		}
		if (sessionSuccessData.JsonResponse != null) {
			DebugSystem.Log("JsonResponse: " + sessionSuccessData.GetJsonResponse());
		}
	}

	void SessionFailureCallback(AdjustSessionFailure sessionFailureData)
	{
		DebugSystem.Log("Session tracking failed!");
		if (sessionFailureData.Message != null) {
			DebugSystem.Log("Message: " + sessionFailureData.Message);
		}
		if (sessionFailureData.Timestamp != null) {
			DebugSystem.Log("Timestamp: " + sessionFailureData.Timestamp);
		}
		if (sessionFailureData.Adid != null) {
			DebugSystem.Log("Adid: " + sessionFailureData.Adid);
		}
		DebugSystem.Log("WillRetry: " + sessionFailureData.WillRetry.ToString());
		if (sessionFailureData.JsonResponse != null) {
			DebugSystem.Log("JsonResponse: " + sessionFailureData.GetJsonResponse());
		}
	}

	/// <summary>
	/// Only logs the link; nothing here opens or routes it.
	/// </summary>
	void DeferredDeeplinkCallback(string deeplinkURL)
	{
		DebugSystem.Log("Deferred deeplink reported!");

		if (deeplinkURL != null)
		{
			DebugSystem.Log("Deeplink URL: " + deeplinkURL);
		}
		else
		{
			DebugSystem.Log("Deeplink URL is null!");
		}
	}

}
