/*
 * Runs the For Parents screen, which lives in its own scene loaded additively: Open loads it, and
 * Close unloads it, restores the home music and refreshes the home UI. Awake registers with UIMgr,
 * wires actions and view, and subscribes to purchase and sub-screen close events. Start raises
 * OnShow, then sets up buttons, back handling, deep links and push notifications. The subscreen
 * field records which child screen is open: Open methods set it, and close events, regaining app
 * focus and some Close methods reset it to None. Deep links and referral push notifications route
 * into the same Open methods, and deep links act only while subscreen is None.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Belsadex.Bravetor.Core.Audio;

using Ionic.Zip;

using Belsadex.Bravetor.Analytics;

public class ForParentsController : MonoBehaviour {
	/// <summary>
	/// Teaser is recorded whenever a non-subscriber is shown a teaser prefab in place of the
	/// feature itself.
	/// </summary>
	public enum SubScreen {
		None,
		StudentProfile,
		ProgressReports,
		OfflineMode,
		LearningGears,
		StudyPlan,
		OurMethod,
		HelpSupport,
		RateUs,
		Premium,
		InviteFriend,
		Teaser,
		Galrotro,
		Printables,
		BravetorLive
	}
	
	public delegate void OnShowDelegate();
	/// <summary>
	/// Raised from Start, before Setup, each time an instance of the scene starts.
	/// </summary>
	public static event OnShowDelegate OnShow;

	public delegate void OnCloseDelegate();
	/// <summary>
	/// Raised last in Close, after the unload is requested and the home UI is refreshed.
	/// </summary>
	public static event OnCloseDelegate OnClose;

	[ReadOnly] public SubScreen subscreen;

	[Header("Scripts")]
	public ForParentsActions actions;
	public ForParentsComponents components;
	public ForParentsView view;

	/// <summary>
	/// Printables URL cache, built on the first OpenPrintables call. A null or empty value makes it
	/// rebuild from config.
	/// </summary>
	string m_urlPrintables;

	/// <summary>
	/// Registers with UIMgr first so other code can reach this controller through GetController,
	/// then sets back-references before any UI callback can use them.
	/// </summary>
	void Awake () {
		UIMgr.GetInstance().AddController<ForParentsController>(this);
		SetVariables();
		SubscribeEvents();
	}

	/// <summary>
	/// Runs after Awake, so OnShow listeners find a registered controller. Setup then reads user
	/// state and may open a sub-screen from a pending deep link.
	/// </summary>
	void Start () {
		CallEvents();
		Setup();
	}

	/// <summary>
	/// Mirrors Awake and Setup by removing the static and singleton subscriptions, so their
	/// handlers no longer target this destroyed instance, then unregisters from UIMgr.
	/// </summary>
	void OnDestroy () {
		UnsubscribeEvents();
		UnlistenDeepLink();
		UnlistenPushNotifications();
		UIMgr.GetInstance().RemoveController<ForParentsController>();
	}

	/// <summary>
	/// Static entry point: appScreen is set immediately, while the controller inside the scene only
	/// runs once the scene has loaded.
	/// </summary>
	public static void Open() {
		SceneManager.LoadScene("ForParents", LoadSceneMode.Additive);
		AppController.GetInstance().appScreen = AppScreen.ForParents;
	}

	/// <summary>
	/// Static so the same method can be registered with and removed from the back stack. It plays
	/// the click sound, logs the exit, and unloads the scene before restoring the home state.
	/// </summary>
	public static void Close() {
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		AppController.RemoveBack(Close);
		Events.ForParents.SendExit();
		SceneManager.UnloadScene("ForParents");

		// Home music restarts looping at volume 20 as the home screen returns.
		AudioEngine.Sound("Home/music", "Home_music").SetFormat(AudioFormat.aif).SetVolume(20).Loop(true).Play(true);

		AppController.GetInstance().appScreen = AppScreen.Home;
		// Assumes an IHome controller is registered with UIMgr at this point.
		UIMgr.GetInstance().GetController<IHome>().RefreshUI();

		if(OnClose != null) {
			OnClose();
		}
	}

	/// <summary>
	/// Teaser and None have no case here and do nothing. OurMethod and BravetorLive open an external
	/// URL.
	/// </summary>
	public void OpenSubScreen(SubScreen screen) {
		
		// Each case hands off to an Open method that plays the click sound, checks connectivity or
		// subscription where it needs to, and may set subscreen. Premium passes null, so no
		// product is forced.
		switch(screen) {
			
			case SubScreen.StudentProfile:
				OpenStudentProfile();
				break;
				
			case SubScreen.ProgressReports:
				OpenProgressReports();
				break;
				
			case SubScreen.OfflineMode:
				OpenOfflineMode();
				break;
				
			case SubScreen.LearningGears:
				OpenLearningGears();
				break;
				
			case SubScreen.OurMethod:
				OpenOurMethod();
				break;
				
			case SubScreen.HelpSupport:
				OpenHelpSupport();
				break;
				
			case SubScreen.RateUs:
				OpenRateUs();
				break;
				
			case SubScreen.Premium:
				OpenPremium(null);
				break;
				
			case SubScreen.InviteFriend:
				OpenInviteFriend();
				break;

			case SubScreen.Printables:
				OpenPrintables();
				break;

			case SubScreen.BravetorLive:
				OpenBravetorLive();
				break;
		}
	}
	
	/// <summary>
	/// Closes only the child screen named by subscreen. OfflineMode and unlisted values do nothing.
	/// LearningGears and Premium reset subscreen here. RateUs and InviteFriend do not; for them
	/// subscreen changes only when a subscribed close event reaches OnCloseSubscreen.
	/// </summary>
	public void CloseSubscreen() {
		switch(subscreen) {
			
			case SubScreen.OfflineMode:
				break;
				
			case SubScreen.LearningGears:
				CloseLearningGears();
				break;
				
			case SubScreen.RateUs:
				CloseRateUs();
				break;
				
			case SubScreen.Premium:
				ClosePremium();
				break;
				
			case SubScreen.InviteFriend:
				CloseInviteFriend();
				break;
		}
	}
	
	/// <summary>
	/// Must run before any UI callback, because view dereferences controller in its render toggles.
	/// </summary>
	void SetVariables() {
		actions.controller = this;
		view.controller = this;
	}

	/// <summary>
	/// Both purchase sources refresh through OnBuy, and each listed destroy or close event resets
	/// subscreen. Every += here has a matching -= in UnsubscribeEvents.
	/// </summary>
	void SubscribeEvents() {
		SubscriptionPay.OnBuyEvent += OnBuy;
		GalrotroSubscriptionController.OnBuyEvent += OnBuy;
		
		RateUsController.OnDestroy += OnCloseSubscreen;
		LearningGearController.OnDestroy += OnCloseSubscreen;
		ReferralController.OnDestroy += OnCloseSubscreen;
		MultiprofileWebview.OnDestroy += OnCloseSubscreen;
		ReportsManager.OnDestroy += OnCloseSubscreen;
		TeaserMgr.OnDestroy += OnCloseSubscreen;
		SubscriptionInterfaceMgr.OnClose += OnCloseSubscreen;
	}

	void UnsubscribeEvents() {
		SubscriptionPay.OnBuyEvent -= OnBuy;
		GalrotroSubscriptionController.OnBuyEvent -= OnBuy;
		
		RateUsController.OnDestroy -= OnCloseSubscreen;
		LearningGearController.OnDestroy -= OnCloseSubscreen;
		ReferralController.OnDestroy -= OnCloseSubscreen;
		MultiprofileWebview.OnDestroy -= OnCloseSubscreen;
		ReportsManager.OnDestroy -= OnCloseSubscreen;
		TeaserMgr.OnDestroy -= OnCloseSubscreen;
		SubscriptionInterfaceMgr.OnClose -= OnCloseSubscreen;
	}

	/// <summary>
	/// Buttons are set first so they reflect the current user. Deep-link listening starts before
	/// CheckDeepLink, which handles a link that was already pending when the scene opened.
	/// </summary>
	void Setup() {
		SetupButtons();
		AppController.AddBack(Close);
		ListenDeepLink();
		ListentPushNotifications();
		ManageGalrotroView();
		CheckDeepLink();
		// A versionCode of 123 shows as v123.
		components.versionLabel.text = string.Format("v{0}", ContextAPI.versionCode);
		// Tags later rate-us reward analytics with source parents.
		Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Source, "parents");
	}

	void CallEvents() {
		if(OnShow != null) {
			OnShow();
		}
	}
	
	/// <summary>
	/// Only the invite button is ever re-shown here, so calling it again after a purchase can only
	/// hide more. The basic check runs after the subscription check, so a subscribed basic customer
	/// still sees invite. Printables is hidden when its feature flag is false.
	/// </summary>
	void SetupButtons () {
		if(RalrezoManager.GetInstance().user.Subscribed) {
			components.premium.SetActive(false);
			components.invite.SetActive(false);
		}

		if(RalrezoManager.GetInstance().user.CustomerStatus == "basic") {
			components.invite.SetActive(true);
		}

		bool enabled = ConfigJSONReader.getFeature("printables").ToBoolean("enabled");
		if(!enabled) {
			components.printables.SetActive(false);
		}
	}

	/// <summary>
	/// Offline, nothing happens beyond the click sound. Subscribers get the multi-profile web view.
	/// Others get a teaser prefab tagged with source and feature, and subscreen becomes Teaser
	/// until the teaser's destroy event resets it.
	/// </summary>
	void OpenStudentProfile() {
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		bool hasConnection = NetworkMgr.GetInstance().HasInternetConnection();
		if(hasConnection)
		{
			if(RalrezoManager.GetInstance().user.Subscribed) {
				Events.ForParents.SendProfileEnter("parents");
				MultiprofileWebview.GetInstance().Show();
				subscreen = SubScreen.StudentProfile;
			}
			else {
				Events.Teaser.SendTeaserEnter("parents", "multi_profile", string.Empty);
				// The prefab must exist under Resources and carry a TeaserMgr for the field
				// assignments below to work.
				TeaserMgr teaserScreen = (Instantiate(Resources.Load("Interface/Teaser/UI - Teaser MultiProfile")) as GameObject).GetComponent<TeaserMgr>();
				teaserScreen.source = "parents";
	            teaserScreen.feature = "multi_profile";
	            teaserScreen.activity = string.Empty;
	            teaserScreen.partner = string.Empty;
				subscreen = SubScreen.Teaser;
				Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Feature, "multi_profile");
			}
		}
	}

	/// <summary>
	/// Follows the same pattern as OpenStudentProfile: subscribers get the reports web view and
	/// others get the reports teaser.
	/// </summary>
	void OpenProgressReports() {
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		bool hasConnection = NetworkMgr.GetInstance().HasInternetConnection();
		if(hasConnection) {
			if(RalrezoManager.GetInstance().user.Subscribed) {
				components.reportsManager.ShowWebViewReports("parents", false);
				subscreen = SubScreen.ProgressReports;
			}
			else {
				Events.Teaser.SendTeaserEnter("parents", "reports", string.Empty);
				TeaserMgr teaserScreen = (Instantiate(Resources.Load("Interface/Teaser/UI - Teaser Reports")) as GameObject).GetComponent<TeaserMgr>();
				teaserScreen.source = "parents";
	            teaserScreen.feature = "reports";
	            teaserScreen.activity = string.Empty;
	            teaserScreen.partner = string.Empty;
				subscreen = SubScreen.Teaser;
				Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Feature, "reports");
			}
		}
	}

	/// <summary>
	/// Subscribers get only the click sound and subscreen stays unchanged. Online non-subscribers
	/// see the offline teaser.
	/// </summary>
	void OpenOfflineMode() {
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		if(RalrezoManager.GetInstance().user.Subscribed) {
			return;
		}
		
		bool hasConnection = NetworkMgr.GetInstance().HasInternetConnection();
		if(hasConnection && !RalrezoManager.GetInstance().user.Subscribed) {
			Events.Teaser.SendTeaserEnter("parents", "offline", string.Empty);
			TeaserMgr teaserScreen = (Instantiate(Resources.Load("Interface/Teaser/UI - Teaser Offline")) as GameObject).GetComponent<TeaserMgr>();
			teaserScreen.source = "parents";
            teaserScreen.feature = "offline";
            teaserScreen.activity = string.Empty;
            teaserScreen.partner = string.Empty;
			subscreen = SubScreen.Teaser;
			Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Feature, "offline");
		}
	}
	
	void CloseOfflineMode() {
		
	}

	/// <summary>
	/// Opens whatever the connection or subscription state.
	/// </summary>
	void OpenLearningGears() {
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		LearningGearController.Create();
		
		Events.ForParents.SendLearningGears("parents", string.Empty);
		subscreen = SubScreen.LearningGears;
	}
	
	/// <summary>
	/// Resets subscreen here, because the learning gears controller is torn down directly.
	/// </summary>
	void CloseLearningGears() {
		LearningGearController.Destroy();
		subscreen = SubScreen.None;
	}

	/// <summary>
	/// Sets subscreen to OurMethod even when the config is missing. OnApplicationFocus clears it
	/// when the app regains focus after the external URL.
	/// </summary>
	void OpenOurMethod() {
		Events.ForParents.SendMethodEnter("parents");
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		JSON forparents = ConfigJSONReader.getForParentsConfig();
		if(forparents != null) {
			object url;
			forparents.fields.TryGetValue("ourMethodUrl", out url);
			Application.OpenURL(url.ToString());
		}
		subscreen = SubScreen.OurMethod;
	}
	
	/// <summary>
	/// The support web view opens only online, and only then are the analytics event and subscreen
	/// recorded.
	/// </summary>
	void OpenHelpSupport() {
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		bool hasConnection = NetworkMgr.GetInstance().HasInternetConnection();
		if(hasConnection) {
			ZendeskWebViewController.Create().Show(ZendeskWebViewController.GetZendeskURL(), null);
			Events.ForParents.SendSupportEnter("parents");
			subscreen = SubScreen.HelpSupport;
		}
	}
	
	/// <summary>
	/// Offline, only the click sound plays and subscreen stays unchanged.
	/// </summary>
	void OpenRateUs() {
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		bool hasConnection = NetworkMgr.GetInstance().HasInternetConnection();
		if(hasConnection) {
			RateUsController.Create("parents", false);
			subscreen = SubScreen.RateUs;
		}
	}

	void CloseRateUs() {
		RateUsController.Destroy();
	}
	
	/// <summary>
	/// forceProduct is either a deep link's product parameter or null from the menu. It is stored
	/// on SubscriptionInterfaceMgr before the paywall shows. An already subscribed user gets the
	/// buttons refreshed instead.
	/// </summary>
	void OpenPremium(string forceProduct = null) {
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		bool hasConnection = NetworkMgr.GetInstance().HasInternetConnection();
		if(hasConnection) {
			if(!RalrezoManager.GetInstance().user.Subscribed) {
				SubscriptionInterfaceMgr.getInstance().ForceProduct = forceProduct;
				PaywallManager.ShowPaywall("parents", "premium", string.Empty, false, string.Empty);
				subscreen = SubScreen.Premium;
			}
			else {
				SetupButtons();
			}
		}
	}

	/// <summary>
	/// Asks the subscription interface to close, then clears subscreen directly.
	/// </summary>
	void ClosePremium() {
		SubscriptionInterfaceMgr.getInstance().CloseSubscription();
		subscreen = SubScreen.None;
	}
	
	void OpenInviteFriend() {
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		bool hasConnection = NetworkMgr.GetInstance().HasInternetConnection();
		if(hasConnection) {
			ReferralController.Create("parents", string.Empty);
			subscreen = SubScreen.InviteFriend;
		}
	}

	/// <summary>
	/// Delegates to the referral controller's own back handling, which requires that controller to
	/// be registered with UIMgr.
	/// </summary>
	void CloseInviteFriend() {
		UIMgr.GetInstance().GetController<ReferralController>().OnBackClick();
	}

	void CloseDiskManagement() {
		DiskMgrController.Close();
	}

	/// <summary>
	/// subscreen is set first, so it reads Printables even though the page opens externally through
	/// OpenURL. Example: with game abc and version 5, the text #GAME#-#APPVERSION# becomes abc-5.
	/// </summary>
	void OpenPrintables() {
		subscreen = SubScreen.Printables;
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		InAppBrowser.DisplayOptions dos;
		dos = new InAppBrowser.DisplayOptions();
		dos.displayURLAsPageTitle = false;
		dos.pageTitle = "Bravetor Printables";

		if (string.IsNullOrEmpty(m_urlPrintables)) {
			m_urlPrintables = ConfigJSONReader.getFeature("printables").ToString("url");
			m_urlPrintables = m_urlPrintables.Replace ("#GAME#", ContextAPI.game);
			m_urlPrintables = m_urlPrintables.Replace ("#APPVERSION#", ContextAPI.versionCode);

			DebugSystem.Log(string.Format("[OpenPrintables] url={0}", m_urlPrintables));
		}

		Application.OpenURL (m_urlPrintables);
	}

	/// <summary>
	/// #EMAIL# in the configured URL is replaced with the user's email before opening. subscreen is
	/// set even when the config is missing.
	/// </summary>
	void OpenBravetorLive() {
		Events.ForParents.SendLiveEnter("parents");
		AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play(true);
		
		JSON forparents = ConfigJSONReader.getForParentsConfig();
		if(forparents != null) {
			string url = forparents.ToString("bravetorLiveUrl");
			url = url.Replace("#EMAIL#", RalrezoManager.GetInstance().user.email);
			Application.OpenURL(url);
		}
		subscreen = SubScreen.BravetorLive;
	}

	void ClosePrintables() {
		OnCloseSubscreen();
	}

	/// <summary>
	/// Target of every subscribed destroy and close event. It only resets state and tears nothing
	/// down.
	/// </summary>
	void OnCloseSubscreen() {
		subscreen = SubScreen.None;
	}
	
	/// <summary>
	/// On regaining focus, only OurMethod, HelpSupport, Printables and BravetorLive are treated as
	/// closed. Any other value waits for its own close event.
	/// </summary>
	void OnApplicationFocus(bool focus) {
		if(focus) {
			switch(subscreen) {
				
				case SubScreen.OurMethod:
					subscreen = SubScreen.None;
					break;
					
				case SubScreen.HelpSupport:
					subscreen = SubScreen.None;
					break;

				case SubScreen.Printables:
				case SubScreen.BravetorLive:
					subscreen = SubScreen.None;
					break;
			}
		}
	}

	/// <summary>
	/// Only a successful purchase refreshes the Galrotro panel and the buttons. A failed one leaves
	/// them unchanged.
	/// </summary>
	public void OnBuy(bool buySuccess)
	{
		if (buySuccess)
		{
			ManageGalrotroView();
			SetupButtons();
		}
	}

	/// <summary>
	/// Lets a link that arrives while this scene is open be handled the same way as one pending at
	/// start.
	/// </summary>
	void ListenDeepLink()
    {
        DeepLinkMgr.OnDeeplinkFocus += CheckDeepLink;
    }

    void UnlistenDeepLink()
    {
        DeepLinkMgr.OnDeeplinkFocus -= CheckDeepLink;
    }

    /// <summary>
    /// Acts only on action show_forparents, only from Home or ForParents, and only with no child
    /// screen open. Otherwise the link stays pending, because Clear runs only inside DeepLinkShow.
    /// </summary>
    void CheckDeepLink()
    {
        string action = DeepLinkMgr.GetInstance().GetParam("action");
        AppScreen appScreen = AppController.GetInstance().appScreen;

        bool inSelectionProfileParentScreen = appScreen == AppScreen.Home || appScreen == AppScreen.ForParents;
        if(action != null && inSelectionProfileParentScreen && subscreen == SubScreen.None)
        {
            switch (action)
            {
                case "show_forparents":
                    DeepLinkShow();
                    break;
            }
        }
    }

    /// <summary>
    /// A missing or unknown screen_name opens nothing, but the link is cleared either way so it is
    /// not handled twice. Offline mode and printables have no deep-link name. Example: screen_name
    /// premium with product p opens the paywall forcing p.
    /// </summary>
    void DeepLinkShow()
    {
        string screen_name = DeepLinkMgr.GetInstance().GetParam("screen_name");

        if(screen_name != null)
        {
            switch(screen_name)
            {
                case "student_profile":
                    OpenStudentProfile();
                    break;
                case "progress_reports":
                    OpenProgressReports();
                    break;
                case "learning_gears":
                    OpenLearningGears();
                    break;
                case "our_method":
                    OpenOurMethod();
                    break;
                case "help_support":
                    OpenHelpSupport();
                    break;
                case "rate_us":
                    OpenRateUs();
                    break;
                case "premium":
                    OpenPremium(DeepLinkMgr.GetInstance().GetParam("product"));
                    break;
                case "invite_friend":
                    OpenInviteFriend();
                    break;
                case "bravetor_live":
                    OpenBravetorLive();
                    break;
            }
        }

        DeepLinkMgr.GetInstance().Clear();
    }

    /// <summary>
    /// The management panel shows only for subscribers whose subscription came from Galrotro. OnBuy
    /// reruns this after a purchase.
    /// </summary>
    void ManageGalrotroView()
	{
		components.galrotroManagement.SetActive(RalrezoManager.GetInstance().user.Subscribed && RalrezoManager.GetInstance().user.FromGalrotro);
	}

	/// <summary>
	/// Asks for confirmation first. Only a confirmed dialog calls the cancel API, and either API
	/// outcome shows a result screen whose close is logged.
	/// </summary>
	public void CancelGalrotro()
	{
		Events.Galrotro.SendGalrotroManagementClick();
		ConfirmScreen.Create("confirmscreen.galrotro.title",
							 "confirmscreen.galrotro.text",
							 (bool success, object[] parameters) => 
							 {
							 	Events.Galrotro.SendGalrotroCancelResult(success);
							 	if (success)
							 	{
									RalrezoAPI.getInstance().GalrotroCancelSubscription((bool success_galrotro, string txt, int[] errors) => 
									{
										string title = success_galrotro ? "APIResponse.success" : "APIResponse.fail";
										TextScreen.Create(title, ()=> { Events.Galrotro.SendGalrotroCancelExit(); });
									});
							 	}
							 });
	}

	void ListentPushNotifications()
    {
        PushNotificationsMgr.GetInstance().OnPushNotification += ManagePushNotifications;
    }

    void UnlistenPushNotifications()
    {
        PushNotificationsMgr.GetInstance().OnPushNotification -= ManagePushNotifications;
    }

    /// <summary>
    /// Refreshes the current user before acting. Invite opens only if that refresh succeeds, the
    /// app is still on For Parents, and fromReferral parses as true. bool.Parse accepts true or
    /// false text in any case and throws on anything else.
    /// </summary>
    void ManagePushNotifications(Dictionary<string, object> data)
    {
        RalrezoAPI.getInstance().GetCurrentUser((bool success, string txt, int[] errors) =>
        {
            if (success)
            {
                AppScreen appScreen = AppController.GetInstance().appScreen;

                bool inForParent = appScreen == AppScreen.ForParents;
                if (!inForParent)
                    return;

                object fromRefferer;
                if (data.TryGetValue("fromReferral", out fromRefferer) && bool.Parse(fromRefferer.ToString()))
                {
                    OpenInviteFriend();
                }
            }
        });
    }
}
