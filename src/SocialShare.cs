/*
 * Holds static sharing helpers: a Facebook link share through the Facebook SDK, a plain-text
 * Android send intent, and a WhatsApp URL. The Facebook share builds its link and image URLs from
 * the "share" feature config and appends the current user's id to the link.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using Facebook.Unity;

public class SocialShare : MonoBehaviour
{
	static InitDelegate initCall;
    public static void ShareOnFacebook(string title, string description, string url, FacebookDelegate<IShareResult> onShare)
	{
		if (!FB.IsInitialized)
		{	
			// FB.Init's callback only activates the app or logs an error; sharing does not wait
			// for it and continues below as soon as FB.Init returns.
			FB.Init(delegate()
			{
				if (FB.IsInitialized)
				{
					FB.ActivateApp();
				}
				else
				{
					DebugSystem.LogError("Facebook SDK Init failed", "Failed to Initialize the Facebook SDK");
					return;
				}

			}, null, null);
		}
		
		// The shared link is the configured shareFBLink with the current user's id appended. The
		// title and body come from localization keys, and the image URL comes from config.
		string share = ConfigJSONReader.getFeature("share").ToJSON("payment").ToString("shareFBLink") + RalrezoManager.GetInstance().user.id;
		FB.ShareLink(
		new Uri(share),
			Localization.GetText("subscription.sharelove.shareFBTitle"),
			Localization.GetText("subscription.sharelove.shareFBBody"),
		new Uri(ConfigJSONReader.getFeature("share").ToJSON("payment").ToString("shareFBImage")), onShare);
	}

	public static void ShareOnOther(string text)
	{
		//android
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");

		// Builds an ACTION_SEND intent of type text/plain that carries the given text and a fixed
		// subject, then starts it from Unity's current activity through JNI.
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		intentObject.Call<AndroidJavaObject>("setType", "text/plain");

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);

		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}

	public static void ShareOnWhatsapp(string text)
	{
		Application.OpenURL ("whatsapp://send?text="+text);
	}
}
