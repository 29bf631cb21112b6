/*
 * Connects the app to OneSignal push notifications: Init picks the production or development key,
 * registers the notification handler and requests the device ids. Incoming notifications record a
 * pushID from their extra data and are passed on to OnPushNotification.
 * IdentifyInPushNotificationSystem builds a tag set for the current user, including attribution
 * values that AdjustMgr stored in PlayerPrefs, and sends it through setTags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OneSignalManager
{
	/// <summary>
	/// Static, so the latest notification's pushID is visible app-wide; it keeps its old value when
	/// a notification has no pushID entry.
	/// </summary>
	public static string pushID = string.Empty;
	public static string oneSignalApiKeyProduction = "YOUR_ONESIGNAL_APP_ID";
	public static string oneSignalApiKeyDevelopment = "YOUR_ONESIGNAL_APP_ID";
	public static string googleProjectID = "YOUR_GOOGLE_PROJECT_ID";


	public void Init() 
	{
		string key = oneSignalApiKeyProduction;
		// The development key replaces the production key only when Config.DevEnv() is true.
		if (Config.DevEnv())
			key = oneSignalApiKeyDevelopment;
		//Tell OneSignal where you want to handle incoming notifications.
        OneSignal.Init(key, googleProjectID, HandleNotification, false);
        DebugSystem.Log("Register to one signal");
        // The ids arrive later through IdsAvailable, which stores the OneSignal user id in
        // PlayerPrefs.
        OneSignal.GetIdsAvailable(IdsAvailable); 
	}
	
	public void RegisterForPushNotifications()
	{
		OneSignal.RegisterForPushNotifications();
	}
	
	/// <summary>
	/// Set by other code to receive each notification's additional data; while it is null, a
	/// notification only updates pushID.
	/// </summary>
	public Action<Dictionary<string, object>> OnPushNotification;

	void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
	{
		// This local shadows the static field, which is why the assignment below names the class.
		object pushID;
		if(additionalData.TryGetValue("pushID", out pushID))
		{
			OneSignalManager.pushID=pushID.ToString();
		}

		if (OnPushNotification != null)
		{
			OnPushNotification(additionalData);
		}
		
	} 
	
	public void IdentifyInPushNotificationSystem()
	{
		// Logged-in users get a full tag set, anonymous ones a short set without personal fields.
		User user = RalrezoManager.GetInstance().user;
		if (!user.anonym) 
		{
			// PlayerPrefs.GetString returns an empty string for a missing key, so an attribution
			// that never arrived is sent as an empty tag value. The language tag here uses
			// deviceISOCode, while the anonymous set uses appLocale.
			Dictionary<string, string> tags = new Dictionary<string, string>
			{
				{"email", user.email.ToString()},
				{"id",user.id.ToString()},
				{"game",ContextAPI.game.ToString()},
				{"signup_provider",user.signup_provider.ToString()},
				{"premium",user.Subscribed.ToString()},
				{"cohort", user.cohort.ToString()},
				{"language", Localization.deviceISOCode.ToString()},
				{"attribution_name",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_TRACKERNAME) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_TRACKERNAME).ToString():string.Empty.ToString()},
				{"attribution_AdGroup",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_ADGROUP) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_ADGROUP).ToString():string.Empty},
				{"attribution_campaign",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_CAMPAIGN) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_CAMPAIGN).ToString():string.Empty},
				{"attribution_creative",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_CREATIVE) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_CREATIVE).ToString():string.Empty},
				{"attribution_network",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_NETWORK) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_NETWORK).ToString():string.Empty},
				{"attribution_trackerToken",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_TRACKERTOKEN) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_TRACKERTOKEN).ToString():string.Empty},
				{"created_at", user.createDateString.ToString()},
				{"currency", user.currency.ToString()},
			};
			// Only the child returned by getCurrentChild is tagged.
			if (user.hasChildren()) 
			{
				Child child = user.getCurrentChild ();
				tags.Add("child_name",child.name.ToString());
				tags.Add("child_age",child.age.ToString());
				tags.Add("child_gender",child.gender.ToString());
				tags.Add("child_id",child.id.ToString());
				
			}
			// Sticky users also carry the experiment id and name.
			if (user.Sticky) 
			{
				tags.Add ("sticky", true.ToString ());
				tags.Add ("eid", user.ExperimentID.ToString ());
				tags.Add ("experiment_name", user.ExperimentName.ToString ());
			}
			OneSignalManager.setTags(tags);
			
		} else 
		{
			Dictionary<string, string> tags = new Dictionary<string, string>
			{
				{"cohort", user.cohort.ToString()},
				{"name", "user not logged"},
				{"game",ContextAPI.game.ToString()},
				{"language", Localization.appLocale.ToString()},
				{"attribution_name",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_TRACKERNAME) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_TRACKERNAME):string.Empty},
				{"attribution_AdGroup",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_ADGROUP) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_ADGROUP):string.Empty},
				{"attribution_campaign",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_CAMPAIGN) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_CAMPAIGN):string.Empty},
				{"attribution_creative",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_CREATIVE) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_CREATIVE):string.Empty},
				{"attribution_network",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_NETWORK) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_NETWORK):string.Empty},
				{"attribution_trackerToken",PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_TRACKERTOKEN) != null?PlayerPrefs.GetString(AdjustMgr.PLAYERPREF_KEY_TRACKERTOKEN):string.Empty}
			};
			OneSignalManager.setTags(tags);
		}
		
	}
	
	/// <summary>
	/// Skips the SDK call for a null or empty tag set.
	/// </summary>
	private static void setTags(Dictionary<string, string> t)
	{
		if (t == null || t.Count == 0) return;
		OneSignal.SendTags(t);
	}

	/// <summary>
	/// Only the user id is stored; the push token is logged and not kept.
	/// </summary>
	private void IdsAvailable(string userID, string pushToken)
	{
		PlayerPrefs.SetString("oneSignalUserID", userID);
		DebugSystem.Log("UserID:" + userID);
		DebugSystem.Log("PushToken:" + pushToken);
	}
}
