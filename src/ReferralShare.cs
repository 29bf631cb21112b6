/*
 * Carries out the new referral screen's shares. Each channel takes its text from ReferralMgr and
 * replaces #URL# with that channel's URL. GetURL fills the user id into that URL, and analytics
 * use the source held by controller.
 */
using UnityEngine;
using Facebook.Unity;

public class ReferralShare : MonoBehaviour
{
    #region Serialize properties

    public ReferralController controller;

	#endregion

	#region Public methods

	public void ShareOnMail()
	{
		Belsadex.Bravetor.Analytics.Events.Referral.SendShareSent("email", controller.Source);

        string subject = WWW.EscapeURL(ReferralMgr.GetInstance().GetText("email_subject"));
        string message = WWW.EscapeURL(ReferralMgr.GetInstance().GetText("email_body").Replace("#URL#", GetURL("email")));

        message = message.Replace("+", "%20");
        subject = subject.Replace("+", "%20");

        Application.OpenURL("mailto:?subject=" + subject +
                            "&body=" + message);
    }

	public void ShareOnFacebook()
	{
		FB.ShareLink(new System.Uri(GetURL("facebook")),
						Localization.GetText("referral.shareFBTitle"),
						Localization.GetText("referral.shareFBBody"),
						new System.Uri(GetURL("facebookImage")),
						ShareFBCallback);
	}

    /// <summary>
    /// The share event is sent only when Facebook returns a post id. Cancels and errors are logged,
    /// and a success without a post id sends nothing.
    /// </summary>
    private void ShareFBCallback(IShareResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
			Belsadex.Bravetor.Analytics.Events.Referral.SendShareSent("fb", controller.Source);
			Debug.Log("ShareLink success! with postID: " + result.PostId);
        }
    }

    public void ShareOnWhatsApp()
	{
		Belsadex.Bravetor.Analytics.Events.Referral.SendShareSent("whatsapp", controller.Source);

        // The text is escaped and each '+' is swapped for %20, as in ShareOnMail, so spaces
        // survive in the whatsapp: link.
        string message = WWW.EscapeURL(ReferralMgr.GetInstance().GetText("whatsapp").Replace("#URL#", GetURL("whatsapp")));

        message = message.Replace("+", "%20");

        Application.OpenURL("whatsapp://send?text=" + message);

        DebugSystem.Log("Send by whatsapp => " + message);
    }

    public bool IsWhatsappEnabled()
	{
        return ExtMethods.IsAppInstalled("com.whatsapp");
    }

    /// <summary>
    /// Android only: sends the unescaped message through an ACTION_SEND text/plain intent started
    /// from Unity's current activity.
    /// </summary>
    public void ShareOnOther()
	{
		Belsadex.Bravetor.Analytics.Events.Referral.SendShareSent("other", controller.Source);

		string message = ReferralMgr.GetInstance().GetText("other").Replace("#URL#", GetURL("other"));

        message = message.Replace("+", "%20");

        DebugSystem.Log("Send by other => " + message);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

	/// <summary>
	/// Replaces #USERID# in the channel's URL with the current user id, so a URL ending in
	/// ref=#USERID# with user id 42 becomes ref=42.
	/// </summary>
	private string GetURL(string source)
    {
		return ReferralMgr.GetInstance().GetUrl(source).Replace("#USERID#", RalrezoManager.GetInstance().user.id);
    }

	#endregion
}
