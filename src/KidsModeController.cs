using System;
using System.Collections.Generic;
using Belsadex;
using Belsadex.Bravetor;
using Belsadex.Bravetor.Analytics;
#if DEBUG
#endif
using UnityEngine;
using UnityEngine.UI;

public class KidsModeController : IHome
{
	private const int ACTIVITIES_SCROLL_INDEX = 1;
	private const int HISTORY_SCROLL_INDEX = 0;
	
	private const string FEATURE_KIDS_MODE = "kidsMode";
	private const string FEATURE_KEY_AUTOPLAY_TIME = "autoplayTime";
	private const string FEATURE_KEY_MIN_VIDEO_PLAYTIME_TO_HISTORY = "minVideoPlaytime";
	private const string FEATURE_KEY_SCROLL_THRESHOLD = "scrollThreshold";
	private const string FEATURE_KEY_MAX_NEW_CONTENT = "maxNewContent";

	[Header("Objects")]
	public GameObject selectImage;

	[Header("Scroll arrows")]
	public Button leftArrow;
	public Button rightArrow;

	[Header("Scripts")]
	public KidsModeActions actions;
	public KidsModeView view;
	public KidsVideoController kidsVideo;
	public KidsModeScroll scroll;
	public KidsModeAnimations animations;
	public ChangeScrollButtonController changeScrollButton;

	[Header("Preview Controls")]
	public PreviewModeContent videoMode;
	public PreviewModeContent interactableMode;
	public PreviewModeContent premiumMode;

	public ActivitiesMode m_activitiesMode = ActivitiesMode.Regular;
	private ActivityInterface m_playingActivity;
	private bool m_lastActivityCompleted;
	private bool m_lastActivityFullScreen;
	private bool countTime = true;
	private bool m_playlistFinished = true;
	private PreviewMode m_previewMode = PreviewMode.NONE;

	private static int m_AUTOPLAY_TIME = 5;
	public static int AUTOPLAY_TIME { get { return m_AUTOPLAY_TIME; } }

	private static int m_MIN_VIDEO_PLAYTIME_TO_HISTORY = 10;
	public static int MIN_VIDEO_PLAYTIME_TO_HISTORY { get { return m_MIN_VIDEO_PLAYTIME_TO_HISTORY; } }

	private static float m_SCROLL_THRESHOLD = 300f;
	public static float SCROLL_THRESHOLD { get { return m_SCROLL_THRESHOLD; } }

	private static int m_MAX_NEW_CONTENT = 5;
	public static int MAX_NEW_CONTENT { get { return m_MAX_NEW_CONTENT; } }

	private float timePassed;
	private bool m_showTutorial;
	private bool m_actionFromUser;
	private static bool m_firstInit = true;

    void Update()
	{
		if(m_showTutorial) {
			m_showTutorial = false;
			TutorialMgr.GetInstance().StartTutorial();
			//Avoid video start when tutorial is running on first start
			StopAutoplay();
		}
		else if(!TutorialMgr.GetInstance().IsTutorialRunning()) {
			Autoplay();
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (!paused && OfflinePopupController.ShouldShow())
		{
			OfflinePopupController.Open();
		}
	}

	protected override void SetupOnAwake()
	{
		UIMgr.GetInstance().AddController<KidsModeController>(this);

		view.controller = this;
	}

	protected override void Setup()
	{
		List<ActivityInterface> activities = AppController.GetInstance().GetActivities(true, false, true);
		DownloaderMgr.GetInstance().SetNewDownloadsPriority(true);
		FetchConfig();
		ActivityInterface lastActivity = null;
		if (!m_firstInit)
		{
			lastActivity = AppController.GetInstance().GetLastActivity();
		}
		scroll.OnScrollChanged += OnScrollChanged;
		scroll.OnActivitySelected += OnActivitySelected;
		scroll.OnDragStart += OnScrollDragStart;
		scroll.OnDragStop += OnScrollDragStop;
		scroll.Init(activities, lastActivity);
		if (!NetworkMgr.GetInstance().HasInternetConnection())
		{
			scroll.RemoveNotDownloadedActivities();
		}
		kidsVideo.OnEnd += OnVideoEnd;
		SubscribeEvents();

		if (!ActivityHistoryMgr.GetInstance().ShouldShowHistory())
		{
			scroll.AddLockedScroll(HISTORY_SCROLL_INDEX);
		}
		UIMgr.GetInstance().GetController<IHome>().HideControls();

		m_showTutorial = TutorialMgr.GetInstance().HasToShowTutorial();
		if (!TryToCheckPurchases() && !TutorialMgr.GetInstance().HasToShowTutorial())
		{
			ShowPushNotificationRequest();
			if (OfflinePopupController.ShouldShow())
			{
				OfflinePopupController.Open();
			}
		}
		if (!UIMgr.GetInstance().IsPopupVisible() && !TutorialMgr.GetInstance().HasToShowTutorial() && m_firstInit)
		{
			CheckNewContent();
		}

		m_firstInit = false;
		Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Source, "launcher");
	}

	private void SubscribeEvents()
	{
		ActivityPlaylistMgr.GetInstance().OnExit += OnExitPlaylist;
		ActivityHistoryMgr.GetInstance().OnAdd += OnHistoryAdded;
		ActivityHistoryMgr.GetInstance().OnRemove += OnHistoryRemoved;
		NetworkMgr.OnEnterOffline += OnEnterOffline;
		NetworkMgr.OnEnterOnline += OnEnterOnline;
		UIMgr.GetInstance().OnPopupOpen += OnPopupOpen;
		UIMgr.GetInstance().OnPopupClose += OnPopupClose;
		SubscriptionInterfaceMgr.OnFinishSuccessful += OnSubscriptionBuySuccessful;
	}

	private void UnsubscribeEvents()
	{
		ActivityPlaylistMgr.GetInstance().OnExit -= OnExitPlaylist;
		ActivityHistoryMgr.GetInstance().OnAdd -= OnHistoryAdded;
		ActivityHistoryMgr.GetInstance().OnRemove -= OnHistoryRemoved;
		NetworkMgr.OnEnterOffline -= OnEnterOffline;
		NetworkMgr.OnEnterOnline -= OnEnterOnline;
		UIMgr.GetInstance().OnPopupOpen -= OnPopupOpen;
		UIMgr.GetInstance().OnPopupClose -= OnPopupClose;
		SubscriptionInterfaceMgr.OnFinishSuccessful -= OnSubscriptionBuySuccessful;
	}

	private void FetchConfig() {
		JSON kidsModeConfig = ConfigJSONReader.getFeature(FEATURE_KIDS_MODE);
		if(kidsModeConfig != null) {
			if(kidsModeConfig.fields.ContainsKey(FEATURE_KEY_AUTOPLAY_TIME)) {
				m_AUTOPLAY_TIME = kidsModeConfig.ToInt(FEATURE_KEY_AUTOPLAY_TIME);
			}

			if(kidsModeConfig.fields.ContainsKey(FEATURE_KEY_MIN_VIDEO_PLAYTIME_TO_HISTORY)) {
				m_MIN_VIDEO_PLAYTIME_TO_HISTORY = kidsModeConfig.ToInt(FEATURE_KEY_MIN_VIDEO_PLAYTIME_TO_HISTORY);
			}

			if(kidsModeConfig.fields.ContainsKey(FEATURE_KEY_SCROLL_THRESHOLD)) {
				m_SCROLL_THRESHOLD = kidsModeConfig.ToFloat(FEATURE_KEY_SCROLL_THRESHOLD);
			}

			if(kidsModeConfig.fields.ContainsKey(FEATURE_KEY_MAX_NEW_CONTENT)) {
				m_MAX_NEW_CONTENT = kidsModeConfig.ToInt(FEATURE_KEY_MAX_NEW_CONTENT);
			}
		}
	}

	public override void Show()
	{
		base.Show();
		ResetAutoplay();
	}

	public override void Destroy()
	{
		ExitPlayingActivity();
		UnsubscribeEvents();
		UIMgr.GetInstance().RemoveController<KidsModeController>();
		base.Destroy();
	}

	public void GoToEducatorsMode()
	{
		if(m_playlistFinished == true) {
			ParentalControl.Create(delegate(bool success, object[] parameters) {
				Events.SendKidsModeParentalControl("launcher", "educatorsmode", "kidsmode", success);
				if(success) {
					AppController.GetInstance().SwitchHomeMode();
				}
			});
		}
	}

	public void ShowPremiumScreen()
	{
        ParentalControl.Create(delegate(bool success, object[] parameters) {
            if (success) {
                ActivityInterface activity = GetCurrentActivity();

                if (NetworkMgr.GetInstance().HasInternetConnection())
                {
                    Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Feature, "activity");

                    bool isRateUsRewardControllerShown = false;
                    var isReferralShown = false;

                    isRateUsRewardControllerShown = RateUsRewardController.TryCreate();

                    if (!isRateUsRewardControllerShown)
                    {
                        isReferralShown = ReferralController.TryCreate("launcher", "activity");
                    }

                    if (!isReferralShown && !isRateUsRewardControllerShown)
                    {
                        PaywallManager.ShowPaywall("launcher", "activity", activity.ID, true, activity.Partner);
                    }
                }
            }
        });
	}

	public void SelectNextActivity(bool userAction = false, bool animated = true)
	{
		m_actionFromUser = userAction;
		Events.SetContextParam(Events.Context.Activity, Events.Parameter.Source, Events.Value.Arrows);
		if(!IsLastActivitySelected()) {
			OnActivityChange(GetCurrentActivity());
			scroll.GoNext(animated);
		}
	}

	public void SelectPreviousActivity(bool userAction = false)
	{
		m_actionFromUser = userAction;
		Events.SetContextParam(Events.Context.Activity, Events.Parameter.Source, Events.Value.Arrows);
		if(!IsFirstActivitySelected()) {
			OnActivityChange(GetCurrentActivity());
			scroll.GoPrevious();
		}
	}

	public void SelectActivity(ActivityInterface activity, bool userAction = false)
	{
		m_actionFromUser = userAction;
		Events.SetContextParam(Events.Context.Activity, Events.Parameter.Source, Events.Value.Horizontal_Scroll);
		OnActivityChange(GetCurrentActivity());
		scroll.GoTo(activity);
	}

	private void CheckNewContent()
	{
		List<ActivityInterface> newActivities = AppController.GetInstance().GetNewActivities();
		if (newActivities.Count > 0)
		{
			int maxNewActivitiesToShow = Mathf.Min(newActivities.Count, MAX_NEW_CONTENT);
			newActivities.RemoveRange(maxNewActivitiesToShow, newActivities.Count - maxNewActivitiesToShow);
			SelectActivity(newActivities[0]);
			NewContentController.Open(newActivities);
			for (int i = 0; i < newActivities.Count; i++)
			{
				newActivities[i].GiftGiven = true;
			}
		}
	}

	public ActivityInterface GetCurrentActivity()
	{
		return scroll.GetCurrentActivity();
	}

	public void RunActivity(bool autoplayed = false)
	{
		if(!TutorialMgr.GetInstance().IsTutorialRunning() && !UIMgr.GetInstance().IsPopupVisible()) {
			StopAutoplay();
			ActivityInterface activity = scroll.GetCurrentActivity();
			if(activity.Type.ToLower() == "video") {
				kidsVideo.ToggleScreenMode();
			}
			else {
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				ActivityHistoryMgr.GetInstance().Add(activity);
				activity.EnterActivity(autoplayed);
				m_playlistFinished = false;
			}
		}
	}

	public void LoadVideo(string path)
	{
		kidsVideo.ChangeVideo(path, false);
	}

	public float GetPreviewDurationPercentage()
	{
		float percentage = 0;
		float videoPlayTime = kidsVideo.GetAccumulatedPlayTime();
		ActivityInterface activity = GetCurrentActivity();
		if(activity is ActivityVideoRaw && videoPlayTime > 0) {
			percentage = kidsVideo.GetAccumSmallscreenPlayTime() / videoPlayTime;
		}
		return percentage;
	}

	private void RunPreview(ActivityInterface activity)
	{
		if(activity is ActivityVideoRaw) {
			ChangePreviewMode(PreviewMode.VIDEO);
			activity.EnterActivity(true);
			StopAutoplay();
		}
		else {
			ChangePreviewMode(PreviewMode.INTERACTABLE);
			kidsVideo.ChangeVideo(activity.PreviewURL, true);
			PlayAutoplay();
		}
		m_playingActivity = activity;
	}

	private void ExitPlayingActivity()
	{
		if(m_playingActivity != null && m_playingActivity is ActivityVideoRaw) {
			AppController.GetInstance().ExitGame(kidsVideo.IsFullScreen());
		}

		if(TutorialMgr.GetInstance().IsTutorialRunning()) {
			TutorialMgr.GetInstance().FinishTutorial(kidsVideo.GetAccumulatedPlayTime());
		}
	}

	public void ChangeToHistory()
	{
		if(ActivityHistoryMgr.GetInstance().ShouldShowHistory()) {
			StopAutoplay();
			scroll.GotoScroll(HISTORY_SCROLL_INDEX);
			RefreshArrows();
		}
	}

	public void ChangeToActivities()
	{
		StopAutoplay();
		scroll.GotoScroll(ACTIVITIES_SCROLL_INDEX);
		RefreshArrows();
	}

	public bool IsOnHistory()
	{
		return scroll.GetCurrentIndex() == HISTORY_SCROLL_INDEX;
	}


	private int GetHistoryScrollCount()
	{
		return scroll.historyScroll.GetItemsCount();
	}

	private void OnHistoryAdded(ActivityInterface activity)
	{
		if(scroll.HasLockedScroll(HISTORY_SCROLL_INDEX) && ActivityHistoryMgr.GetInstance().ShouldShowHistory()) {
			changeScrollButton.Show();
			scroll.RemoveLockedScroll(HISTORY_SCROLL_INDEX);
		}
		scroll.historyScroll.AddItem(activity);
	}

	private void OnHistoryRemoved(ActivityInterface activity)
	{
		if(!scroll.HasLockedScroll(HISTORY_SCROLL_INDEX) && !ActivityHistoryMgr.GetInstance().ShouldShowHistory()) {
			changeScrollButton.Hide();
			scroll.AddLockedScroll(HISTORY_SCROLL_INDEX);
		}
		scroll.historyScroll.RemoveItem(activity);
	}

	public void PlayAutoplay()
	{
		countTime = true;
	}

	public void PauseAutoplay()
	{
		countTime = false;
	}

	public void ResetAutoplay()
	{
		timePassed = 0;
	}

	public void StopAutoplay()
	{
		countTime = false;
		timePassed = 0;
	}

	private void Autoplay()
	{
		if(countTime) {
			timePassed += Time.deltaTime;
		}
		if(timePassed >= AUTOPLAY_TIME) {
			StopAutoplay();

			if(!UIMgr.GetInstance().IsPopupVisible() && 
					IsActivityPlayable(GetCurrentActivity()) &&
					!kidsVideo.IsFullScreen()) {
				RunActivity(true);
			}
		}
	}

	public override void RefreshUI() {
		scroll.RefreshUI();
	}

	protected override void SendEnterEvent()
	{
		Events.Home.SendLauncherEnter(Events.Value.KidsMode.ToString());
	}

	protected override void SetupEventContext()
	{
		Events.SetContextParam(Events.Context.Launcher, Events.Parameter.Source, Events.Value.Kids_Launcher);
	}

	protected override void CheckDeepLink()
	{
		const string DEEP_LINK_ACTION = "action";
		const string DEEP_LINK_ACTION_LAUNCH_ACTIVITY = "launch_activity";
		const string DEEP_LINK_ACTION_SHOW_FOR_PARENTS = "show_forparents";

		string act = DeepLinkMgr.GetInstance().GetParam(DEEP_LINK_ACTION);
		AppScreen currentScreen = AppController.GetInstance().appScreen;
		bool fromHomeScreen = currentScreen == AppScreen.Home;

		if(act != null && fromHomeScreen) {
			switch(act) {
				case DEEP_LINK_ACTION_LAUNCH_ACTIVITY:
					DeepLinkActivity();
					break;
				case DEEP_LINK_ACTION_SHOW_FOR_PARENTS:
					GoToEducatorsMode();
					break;
			}
		}
	}

	private void DeepLinkActivity()
	{
		const string deeplinkParamActivityId = "activity_id";
		string activityId = DeepLinkMgr.GetInstance().GetParam(deeplinkParamActivityId);
		if (activityId != null)
		{
			ActivityInterface activity = AppController.GetInstance().GetActivity(activityId);
			if (activity != null)
			{
				SelectActivity(activity);
			}
		}

		DeepLinkMgr.GetInstance().Clear();
	}

	private void OnScrollDragStart()
	{
		StopAutoplay();
	}

	private void OnScrollDragStop()
	{
		animations.OnScrollDragStop();
	}

	private void OnScrollChanged(int scrollIndex)
	{
		StopAutoplay();

		if(scrollIndex == ACTIVITIES_SCROLL_INDEX)
		{
			Events.History.SendHistoryExit();

			changeScrollButton.ChangeButtonState(ChangeScrollButtonController.ButtonState.Activities);
			m_activitiesMode = ActivitiesMode.Regular;
		}
		else if(scrollIndex == HISTORY_SCROLL_INDEX)
		{
			Events.History.SendHistoryEnter();
			changeScrollButton.ChangeButtonState(ChangeScrollButtonController.ButtonState.History);
			m_activitiesMode = ActivitiesMode.History;
		}

		m_actionFromUser = true;
		Events.SetContextParam(Events.Context.Activity, Events.Parameter.Source, Events.Value.Arrows);
		OnActivityChange(GetCurrentActivity());
		scroll.GoTo(HISTORY_SCROLL_INDEX, false);
		RefreshArrows();
	}

	private void OnVideoEnd()
	{
		ExitPlayingActivity();
	}

	private void OnActivityChange(ActivityInterface activity)
	{
		view.DoMouthElementsFade(0.0f, 0.2f);
		ExitPlayingActivity();
		ChangePreviewMode(PreviewMode.NONE);
		kidsVideo.Stop();
		StopAutoplay();
		kidsVideo.SetAllowInput(false);
	}

	private void OnActivitySelected(ActivityInterface activity)
	{
		bool playableActivity = IsActivityPlayable(activity);
		if(m_playlistFinished) {
			if(playableActivity) {
				if(!(activity is ActivityVideoRaw) && !activity.IsDownloaded(false)) {
					activity.Download();
				}
				RunPreview(activity);
			}
			else {
				kidsVideo.Stop();
				ChangePreviewMode(PreviewMode.PREMIUM);
			}
		}
		RefreshArrows();
		view.DoMouthElementsFade(1.0f, 0.2f);

		if(m_actionFromUser) {
			Events.Home.SendActivitySelect(activity.ID, activity.Type, activity._categoryManager.Name, activity._categoryManager._topicManager.ID, activity.Partner, !playableActivity);
		}
		AppController.GetInstance().SetLastActivity(activity);
	}

	private void OnExitPlaylist(ActivityInterface lastActivity, bool completed, bool lastActivityFullScreen)
	{
		m_playingActivity = null;
		m_lastActivityCompleted = completed;
		m_lastActivityFullScreen = lastActivityFullScreen;
		m_playlistFinished = true;
		m_actionFromUser = false;
		if(lastActivity != null) {
			if(lastActivity is ActivityVideoRaw) {
				float playTime = kidsVideo.GetAccumulatedPlayTime();
				if(playTime >= KidsModeController.m_MIN_VIDEO_PLAYTIME_TO_HISTORY) {
					ActivityHistoryMgr.GetInstance().Add(lastActivity);
				}
				kidsVideo.ExitFullScreen(0.25f);
			}
		}

		if(IsLastActivitySelected()) {
			ChangePreviewMode(PreviewMode.NONE);
			kidsVideo.ExitFullScreen(0.0f);
		}

		if(lastActivity != null && lastActivity.ID != AppController.GetInstance().GetLastActivity().ID)
		{
			scroll.GoTo(lastActivity, false);
			StopAutoplay();
		}

		if(m_lastActivityCompleted) {
			SelectNextActivity(false, !lastActivityFullScreen);
		}
	}

	private void OnEnterOffline()
	{
		if(OfflinePopupController.ShouldShow()) {
			OfflinePopupController.Open();
		}
		scroll.RemoveNotDownloadedActivities();
		StopAutoplay();
	}

	private void OnEnterOnline()
	{
		scroll.RestoreAllActivities();
	}

	private void OnPopupOpen(UIPopupName popup)
	{
		StopAutoplay();
		if(kidsVideo.IsVisible()) {
			kidsVideo.Pause();
		}
	}

	private void OnPopupClose(UIPopupName popup)
	{
		PlayAutoplay();
		if(kidsVideo.IsVisible()) {
			kidsVideo.Play(true);
		}
	}

    [System.Serializable]
    public struct PreviewModeContent
    {
        public Content[] content;
        private bool show;
        private int m_index;
        private int m_nextIndex;

        public void Show()
        {
            if (show)
            {
                Hide();
            }
            m_index = m_nextIndex;
            content[m_index].background.SetActive(true);
            content[m_index].foreground.SetActive(true);
            show = true;
            m_nextIndex = (m_index + 1) % content.Length;

        }

        public void Hide()
        {
            content[m_index].background.SetActive(false);
            content[m_index].foreground.SetActive(false);
            show = false;
        }

        public void SetTitle(ActivityInterface activity)
        {
            string title = string.Format("{0} - {1}", Localization.GetText(activity._categoryManager._topicManager.KeyTranslate), activity.DisplayName);
            if (content[m_index].title != null)
            {
                content[m_index].title.text = title;
            }
        }

        [Serializable]
        public struct Content
        {
            public GameObject background;
            public GameObject foreground;
            public Text title;
        }
    }

	private bool IsFirstActivitySelected()
	{
		return (scroll.GetCurrentIndex() == 0)? scroll.IsLastSelected() : scroll.IsFirstSelected();
	}

	private bool IsLastActivitySelected()
	{
		return (scroll.GetCurrentIndex() == 0)? scroll.IsFirstSelected() : scroll.IsLastSelected();
	}

	private void RefreshArrows()
	{
		leftArrow.interactable = true;
		rightArrow.interactable = true;

		if (scroll.IsFirstSelected())
		{
			if (scroll.GetCurrentIndex() == 0)
			{
				rightArrow.interactable = false;
			}
			else
			{
				leftArrow.interactable = false;
			}
		}
		else if (scroll.IsLastSelected())
		{
			if (scroll.GetCurrentIndex() == 0)
			{
				leftArrow.interactable = false;
			}
			else
			{
				rightArrow.interactable = false;
			}
		}
	}

	private void ChangePreviewMode(PreviewMode mode)
	{
		videoMode.Hide();
		interactableMode.Hide();
		premiumMode.Hide();
		switch(mode) {
			case PreviewMode.NONE:
				break;

			case PreviewMode.VIDEO:
				kidsVideo.Show();
				videoMode.Show();
				videoMode.SetTitle(GetCurrentActivity());
				break;

			case PreviewMode.INTERACTABLE:
				kidsVideo.Show();
				interactableMode.Show();
				interactableMode.SetTitle(GetCurrentActivity());
				break;

			case PreviewMode.PREMIUM:
				kidsVideo.Hide();
				premiumMode.Show();
				break;
		}
		m_previewMode = mode;
	}

	public ActivitiesMode GetActivitiesMode()
	{
		return m_activitiesMode;
	}

	public enum ActivitiesMode
	{ 
		Regular,
		History
	}

	private enum PreviewMode
	{
		NONE,
		VIDEO,
		INTERACTABLE,
		PREMIUM
	}

	private void OnSubscriptionBuySuccessful()
	{
		SelectActivity(GetCurrentActivity(), false);
	}
}
