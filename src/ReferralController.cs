/*
 * Runs the referral screen in an additive scene. The static Create stores source and feature in
 * static fields before loading, so the new instance's Start can report them and ReferralShare can
 * read them through Source and Feature. Start registers the instance, fills the UI from
 * ReferralMgr's current reward and enables the share buttons. Each share click sets shareSomething
 * and hands off to ReferralShare. OnBackClick undoes the registration, reports whether anything
 * was shared and refreshes the user.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Belsadex.Bravetor.Analytics;

public class ReferralController : MonoBehaviour
{
    private const string SCENE_NAME = "Referral";

    #region Public delegates

    public delegate void OnCreateDelegate();
    public static event OnCreateDelegate OnCreate;

    public delegate void OnDestroyDelegate();
    public static event OnDestroyDelegate OnDestroy;

    #endregion

    #region Serialize properties

    public ReferralComponents components;
    public ReferralShare share;

    #endregion

    #region Private properties

    [HideInInspector]
    private bool shareSomething;
	private ReferralMgr m_manager;

	private bool?[] signalsAnimation = new bool?[4];

	private static string screenPath = "Interface/Referral/Referral";
    private static string playerPrefTimes = "referal_screen_times";

    /// <summary>
    /// These are static so the values carry over from Create to the instance; each Create call
    /// overwrites them.
    /// </summary>
    private static string eventSource;
	private static string eventFeature;

	#endregion

	#region Public methods

	public string Source { get { return eventSource; } }
	public string Feature { get { return eventFeature; } }

	public void OnMailClick()
	{
		shareSomething = true;
		share.ShareOnMail();
    }
    
	public void OnFacebookClick()
	{
		shareSomething = true;
		share.ShareOnFacebook();
	}
    
	public void OnWhatsAppClick()
	{
		shareSomething = true;
		share.ShareOnWhatsApp();
    }

	public void OnOtherClick()
	{
		shareSomething = true;
		share.ShareOnOther();
	}

	/// <summary>
	/// Serves both the back button and the back handler registered in Start. It removes that
	/// handler so it is not called again after the scene is gone.
	/// </summary>
	public void OnBackClick()
	{
		SceneManager.UnloadScene(SCENE_NAME);

		UIMgr.GetInstance().RemoveController<ReferralController>();
		AppController.RemoveBack(OnBackClick);

		Events.Referral.Exit(shareSomething, eventSource, eventFeature);

		UIMgr.GetInstance().ClosePopup();

		if (OnDestroy != null) OnDestroy();

		RefreshUser();
	}

	#endregion

	#region Private methods

	private void Start()
	{
		// The manager is cached first because SetUI and InitializeButtons both read it.
		m_manager = ReferralMgr.GetInstance();

		Setup();
		SetUI();
		InitializeButtons();

		AppController.AddBack(OnBackClick);
	}

	private void RefreshUser()
	{
		RalrezoAPI.getInstance().GetCurrentUser((success, txt, errors) =>
		{
			if (success)
			{
				DebugSystem.Log("Current User Refreshed");
			}
			else
			{
				DebugSystem.LogError("MultiProfile Error", "Can't refresh user info");
			}
		});
	}
	
	private void Setup()
	{
		Events.Referral.SendReferralEnter(eventSource, eventFeature);

		UIMgr.GetInstance().AddController(this);

		if (OnCreate != null) OnCreate();
	}

	/// <summary>
	/// With no current reward, the non-rewarded canvas is shown; otherwise the rewarded one is
	/// shown with its countdown.
	/// </summary>
	private void SetUI()
	{
		RewardDef rewardDef = m_manager.CurrentReward();
		if (rewardDef == null)
		{
			SetNonRewardedUI();
		}
		else
		{
			SetRewardedUI();
		}
	}

	private void SetNonRewardedUI()
	{
		SetCanvasGroup(components.canvasNoRewarded, true);
		SetCanvasGroup(components.canvasRewarded, false);
	}

	private void SetRewardedUI()
	{
		SetCanvasGroup(components.canvasNoRewarded, false);
		SetCanvasGroup(components.canvasRewarded, true);

		RewardDef rewardDef = m_manager.CurrentReward();
		PromotionDef promoRewarded = m_manager.CurrentPromotionRewarded();

		System.DateTime now = System.DateTime.Now;
        // Days left counts from midnight today to the expiry and keeps whole days only. The clamp
        // turns a past expiry into 0, so an expiry 10 days and 6 hours ahead gives 10.
        System.TimeSpan timeLeft = rewardDef.ExpirationAt.Subtract(System.DateTime.Today);
        int daysLeft = (int)Mathf.Clamp(timeLeft.Days, 0, Mathf.Infinity);

		ReferralMgr.Duration promoType = m_manager.ParseDuration(promoRewarded.duration);

		// This is the slider maximum in days, taking a month as 30 days and a year as 365. A
		// two-month promotion gives 60, so 10 days left fills a sixth of the slider. A duration
		// outside the four cases leaves it at 0.
		int totalDays = 0;

		switch (promoType)
        {
			case ReferralMgr.Duration.Year:
                {
					totalDays = promoRewarded.amount * 365;
				}
				break;
			case ReferralMgr.Duration.Month:
                {
					totalDays = promoRewarded.amount * 30;
				}
				break;
			case ReferralMgr.Duration.Week:
                {
					totalDays = promoRewarded.amount * 7;
				}
				break;
			case ReferralMgr.Duration.Day:
                {
					totalDays = promoRewarded.amount;
				}
                break;
        }

		string text = string.Empty;
		// The no-time-left text is picked from the clamped value, but #TIME# receives the
		// unclamped timeLeft.Days.
		if (daysLeft == 0)
        {
			text = Localization.GetText("referralV3.sliderNoTimeLeftText");
			text = text.Replace("#TIME#", timeLeft.Days.ToString());
		}
		else
        {
			text = Localization.GetText("referralV3.sliderText");
			text = text.Replace("#TIME#", timeLeft.Days.ToString());
		}

		components.sliderText.text = text;
		components.daysLeftSlider.maxValue = totalDays;
		components.daysLeftSlider.value = daysLeft;
	}

	private void SetCanvasGroup(CanvasGroup canvasGroup, bool enabled)
	{
		if (enabled)
		{
			canvasGroup.alpha = 1.0f;
			canvasGroup.blocksRaycasts = true;
			canvasGroup.interactable = true;
		}
		else
		{
			canvasGroup.alpha = 0.0f;
			canvasGroup.blocksRaycasts = false;
			canvasGroup.interactable = false;
		}
	}

	private void InitializeButtons()
	{
		components.buttonEmail.SetActive(m_manager.ButtonEnabled("email"));
		components.buttonFacebook.SetActive(m_manager.ButtonEnabled("facebook"));
		// WhatsApp needs both the manager's switch and the app installed on the device.
		components.buttonWhatsApp.SetActive(m_manager.ButtonEnabled("whatsapp") && share.IsWhatsappEnabled());
		components.buttonOther.SetActive(m_manager.ButtonEnabled("other"));
	}

	#endregion

	#region Static methods

	/// <summary>
	/// ReferralMgr.ShouldShow decides whether to show; source and feature only reach analytics.
	/// </summary>
	public static bool TryCreate(string source = "", string feature = "")
    {
        bool show = ReferralMgr.GetInstance().ShouldShow();

        if (show)
        {
			Create(source, feature);
        }

        return show;
    }

	public static void Create(string source = "", string feature = "")
	{
		eventSource = source;
		eventFeature = feature;

		SceneManager.LoadScene(SCENE_NAME, LoadSceneMode.Additive);

		UIMgr.GetInstance().CurrentPopup = UIPopupName.Referral;
	}

	#endregion
}
