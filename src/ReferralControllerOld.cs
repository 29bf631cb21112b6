/*
 * Runs the older referral screen, which is built by instantiating a prefab from Resources and is
 * tracked through UIMgr rather than a scene. TryCreate shows it on a call cycle kept in
 * PlayerPrefs, with the count taken from the referral config. Each share builds a link from
 * localized text, a config value and the current user id, and reports it with a fixed source
 * label. Facebook and WhatsApp shares then close the screen, while the generic Android share
 * leaves it open. Closing sends the exit event and tears down through the static Destroy.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Analytics;
using Facebook.Unity;

public class ReferralControllerOld : MonoBehaviour
{
    #region Public delegates

    public delegate void OnCreateDelegate();
    public static event OnCreateDelegate OnCreate;

    public delegate void OnDestroyDelegate();
    public static event OnDestroyDelegate OnDestroy;

    #endregion

    #region Private properties

    private bool shareSomething;

    private static string screenPath = "Interface/Referral/Referral";
    private static string playerPrefTimes = "referal_screen_times";

    #endregion

    private void Start()
    {
        AppController.AddBack(OnDone);
    }

    /// <summary>
    /// With timesToShow 2, a stored 0 gives 0 &gt;= 1, which is false, and stores 1. The next call
    /// gives true and stores 0, so every second call shows. The count is read from config on each
    /// call and must be at least 1, because it is the modulus.
    /// </summary>
    public static bool TryCreate(string source = "")
    {
        int shown = PlayerPrefs.GetInt(playerPrefTimes, 0);
        int timesToShow = ConfigJSONReader.getFeature("referral").ToInt("timesToShow");
        bool show = shown >= (timesToShow - 1);

        if (show)
        {
            Create(source);
        }

        shown = (shown + 1) % timesToShow;
        PlayerPrefs.SetInt(playerPrefTimes, shown);

        return show;
    }

    /// <summary>
    /// The prefab's root must carry ReferralControllerOld, since the controller registered with
    /// UIMgr is found on the instance with GetComponent. The feature argument only goes to the
    /// enter event.
    /// </summary>
    public static void Create(string source = "", string feature = "")
    {
        Events.Referral.SendReferralEnter(source, feature);

        GameObject referralPrefab = ResourcesMgr.instance.LoadFromResources<GameObject>(screenPath);
        GameObject instance = Instantiate(referralPrefab);

        ReferralControllerOld controller = instance.GetComponent<ReferralControllerOld>();
        UIMgr.GetInstance().AddController(controller);

        if (OnCreate != null) OnCreate();
    }

    /// <summary>
    /// Finds the instance through UIMgr rather than a held reference, destroys its GameObject and
    /// then unregisters it.
    /// </summary>
    public static void Destroy()
    {
        Destroy(UIMgr.GetInstance().GetController<ReferralControllerOld>().gameObject);

        UIMgr.GetInstance().RemoveController<ReferralControllerOld>();

        if (OnDestroy != null) OnDestroy();
    }

    #region Public methods

    /// <summary>
    /// The share event is sent before the SDK is ready, so it is recorded even when initialization
    /// fails. In that case only a log follows and the screen stays open.
    /// </summary>
    public void OnShareFacebook()
    {
        Events.Referral.SendShareSent("fb", "i'm old");

        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(() =>
            {
                if (FB.IsInitialized)
                {
                    // Signal an app activation App Event
                    FB.ActivateApp();
                    ShareOnFacebook();
                }
                else
                {
                    DebugSystem.Log("Failed to Initialize the Facebook SDK");
                }
            });
        }
        else
        {
            ShareOnFacebook();
        }
    }

    private void ShareOnFacebook()
    {
        string link = Localization.GetText("referral.shareFBLink") + ConfigJSONReader.getFeature("referral").ToString("shareFBLink") + RalrezoManager.GetInstance().user.id;
        FB.ShareLink(new System.Uri(link),
                        Localization.GetText("referral.shareFBTitle"),
                        Localization.GetText("referral.shareFBBody"),
                        new System.Uri(ConfigJSONReader.getFeature("referral").ToString("shareFBImage")),
                        ShareCallback);
    }

    /// <summary>
    /// Every outcome, including cancelled and failed shares, counts as shared and closes the
    /// screen; the branches differ only in what they log.
    /// </summary>
    private void ShareCallback(IShareResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
            // Print post identifier of the shared content
            Debug.Log(result.PostId);
        }
        else
        {
            // Share succeeded without postID
            Debug.Log("ShareLink success!");
        }

        shareSomething = true;
        AppController.RemoveBack(OnDone);
        closeScreen();
    }

    /// <summary>
    /// The screen closes as soon as WhatsApp is opened, with no way to know whether the message was
    /// sent.
    /// </summary>
    public void OnShareWhatsapp()
    {
        Events.Referral.SendShareSent("whatsapp", "i'm old");
        string message = WWW.EscapeURL(Localization.GetText("referral.shareWSLink") + ConfigJSONReader.getFeature("referral").ToString("shareWSLink") + RalrezoManager.GetInstance().user.id);
        Application.OpenURL("whatsapp://send?text=" + message);

        shareSomething = true;
        AppController.RemoveBack(OnDone);
        closeScreen();
    }

    public bool IsWhatsappEnabled()
    {
        return ExtMethods.IsAppInstalled("com.whatsapp");
    }

    /// <summary>
    /// Android only: builds an ACTION_SEND text/plain intent and starts it from Unity's current
    /// activity. Unlike the other shares, it leaves the screen and the back handler in place.
    /// </summary>
    public void OnOtherShare()
    {
        Events.Referral.SendShareSent("other", "i'm old");
        string message = Localization.GetText("referral.shareOtherLink") + ConfigJSONReader.getFeature("referral").ToString("shareOtherLink") + RalrezoManager.GetInstance().user.id;

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);

        shareSomething = true;
    }

    /// <summary>
    /// Removes the back handler before closing, as the share-driven closes also do.
    /// </summary>
    public void OnDone()
    {
        AudioEngine.Sound("Referral/Button", "Button", string.Empty).SetFormat(AudioFormat.aif).Play(true);
        AppController.RemoveBack(OnDone);
        closeScreen();
    }

    #endregion

    #region Private methods

    private void closeScreen()
    {
        string shared = "no";
        if (shareSomething)
        {
            shared = "yes";
        }
        // Reports the exit with a fixed source label and an empty feature, then destroys the
        // screen.
        Events.Referral.Exit(shareSomething, "i'm old", string.Empty);
        Destroy();
    }

    #endregion
}
