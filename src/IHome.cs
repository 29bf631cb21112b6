/*
 * Base behaviour for the home screen, kept as a single instance registered with UIMgr that
 * survives scene loads. Awake either registers the first instance or shows the existing one and
 * destroys the duplicate. Start then prepares the screen and subscribes to network, subscription,
 * deep-link and push-notification events, which Destroy removes again. Subclasses supply Setup,
 * RefreshUI, the enter event and deep-link handling. The class also holds the shared playlist
 * playback controls and the rules that decide whether an activity can be played.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Belsadex.Bravetor.Analytics;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;
using UnityEngine.UI;

public abstract class IHome : MonoBehaviour {

    /// <summary>
    /// PlayerPrefs key whose presence means the old-purchases prompt has already been answered.
    /// </summary>
    protected static readonly string KEY_PLAYERPREFS_CHECK_PURCHASES = "re_check_purchases";

    [Header("Canvas")]
    public Canvas canvas;

    [Header("Playlist Controls")]
    public GameObject playlistControl;
    public CanvasGroup playlistControlPlayback;
    public Button playlistSkipButton;

    public abstract void RefreshUI();
    protected abstract void Setup();
    protected abstract void SendEnterEvent();
    protected abstract void CheckDeepLink();

    /// <summary>
    /// When a home controller is already registered, the existing one is shown and this new object
    /// is destroyed. The return skips DontDestroyOnLoad and SetupOnAwake, so only the registered
    /// instance ever runs them.
    /// </summary>
    private void Awake() {
        IHome iHome = UIMgr.GetInstance().GetController<IHome>();
        if (iHome == null){
            UIMgr.GetInstance().AddController<IHome>(this);
        }
        else{
            iHome.Show();
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        SetupOnAwake();
    }

    /// <summary>
    /// The order matters: controls and subclass setup run before the subscriptions, and
    /// CheckDeepLink runs last so a pending link is handled on a fully prepared screen.
    /// </summary>
    private void Start(){
        WaitScreen.Hide();

        AudioEngine.StopAll();

        AppController.GetInstance().appScreen = AppScreen.Home;

        SetupControls();

        Input.multiTouchEnabled = true;

        Setup();

        SendEnterEvent();

        SetupEventContext();

        ListenDeepLink();
        ListentPushNotifications();

        SubscriptionInterfaceMgr.OnFinishSuccessful += this.OnSubscriptionSuccessful;
        NetworkMgr.OnEnterOnline += this.OnEnterOnline;
        NetworkMgr.OnEnterOffline += this.OnEnterOffline;

        CheckDeepLink();
    }

    /// <summary>
    /// The playlist control is marked DontDestroyOnLoad as its own object, so it would outlive the
    /// home screen unless it is destroyed here.
    /// </summary>
    private void OnDestroy(){
        DestroyControls();
    }

    /// <summary>
    /// Rebinds the canvas to the current main camera before the screen becomes active, then
    /// refreshes it and hides the playlist controls.
    /// </summary>
    public virtual void Show(){
        canvas.worldCamera = Camera.main;
        this.gameObject.SetActive(true);

        RefreshUI();
        HideControls();
    }

    public void Hide(){
        this.gameObject.SetActive(false);
        AudioEngine.StopSound("Home_music");
    }

    /// <summary>
    /// Handlers are removed from the static and singleton events before destruction so that those
    /// events never call a destroyed home. Removing the UIMgr entry lets the next Awake register a
    /// new instance.
    /// </summary>
    public virtual void Destroy(){
        UnlistenDeepLink();
        UnlistenPushNotifications();

        NetworkMgr.OnEnterOnline -= this.OnEnterOnline;
        NetworkMgr.OnEnterOffline -= this.OnEnterOffline;
        SubscriptionInterfaceMgr.OnFinishSuccessful -= this.OnSubscriptionSuccessful;

        Destroy (this.gameObject);
        UIMgr.GetInstance ().RemoveController <IHome>();
    }

    #region ReferralScreen
    /// <summary>
    /// The referral screen opens only when no popup is visible; otherwise the request is dropped.
    /// </summary>
    public void ShowReferral() {
        if (!UIMgr.GetInstance().IsPopupVisible())
        {
            ReferralController.Create("home", string.Empty);
        }
    }
    #endregion

    #region NotificationScreen
    public void ShowPushNotificationRequest() {
        if (!UIMgr.GetInstance().IsPopupVisible())
        {
            NotificationController.TryShow();
        }
    }
    #endregion

    #region Playlist Control
    public void ShowControls(){
        playlistControl.SetActive(true);
    }

    public void HideControls(){
        playlistControl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any running fade is killed first so two fades never compete. Interactivity turns on when a
    /// fade-in starts and turns off only after a fade-out finishes. For example, DOFade(0, 0.3)
    /// keeps the buttons clickable until the end, and a target such as 0.5 leaves interactable
    /// unchanged.
    /// </summary>
    public void ShowButtonAnimation(float endValue, float time){
        playlistControlPlayback.DOKill ();

        playlistControlPlayback.DOFade (endValue, time).OnStart (()=>{
            if(endValue == 1)
                playlistControlPlayback.interactable = true;
        }).OnComplete(()=>{
            if(endValue == 0)
                playlistControlPlayback.interactable = false;
        });
    }

    public void SetSkipButtonActive(bool active){
        playlistSkipButton.interactable = active;
    }

    private void SetupControls(){
        DontDestroyOnLoad (playlistControl);

        HideControls();
    }

    private void DestroyControls(){
        Destroy (playlistControl);
    }

    private void OnSubscriptionSuccessful(){
        RefreshUI();
    }
    #endregion

    #region Play List Control Action
    public void ON_PLAYLIST_EXIT(){
        ActivityPlaylistMgr.GetInstance().StopActivity();
    }

    public void ON_PLAYLIST_NEXT(){
        ActivityPlaylistMgr.GetInstance().SkipActivity();
    }
    #endregion

    protected virtual void SetupOnAwake() {}
    protected virtual void SetupEventContext() {}


    #region Network

    /// <summary>
    /// Both network handlers open the offline-mode screen and refresh the UI from its callback; the
    /// online flag passed to the callback is not used.
    /// </summary>
    private void OnEnterOffline()       
    {
        OfflineModeController.GetInstance().Show((bool online)=>{
            RefreshUI();
        });
    }

    private void OnEnterOnline()
    {
        OfflineModeController.GetInstance().Show((bool online)=>{
            RefreshUI();
        });
    }
    #endregion
    #region DeepLinks
    private void ListenDeepLink()
    {
        DeepLinkMgr.OnDeeplinkFocus += this.CheckDeepLink;
    }

    private void UnlistenDeepLink()
    {
        DeepLinkMgr.OnDeeplinkFocus -= this.CheckDeepLink;
    }
    #endregion
    #region APNS
    private void ListentPushNotifications()
    {
        PushNotificationsMgr.GetInstance().OnPushNotification += this.ManagePushNotifications;
    }

    private void UnlistenPushNotifications()
    {
        PushNotificationsMgr.GetInstance().OnPushNotification -= this.ManagePushNotifications;
    }

    /// <summary>
    /// The current user is fetched before acting. Nothing happens if that request fails or the app
    /// is not on the Home screen. A "fromReferral" entry is read from its string form with
    /// bool.Parse, so a value of "True" opens the referral screen.
    /// </summary>
    private void ManagePushNotifications(Dictionary<string, object> data)
    {
        RalrezoAPI.getInstance().GetCurrentUser((success, txt, errors) => {
            if(success)
            {
                AppScreen appScreen = AppController.GetInstance().appScreen;
                bool isHomeScreen = appScreen == AppScreen.Home;
                if (!isHomeScreen)
                {
                    return;
                }

                object fromReferral;
                if (data.TryGetValue("fromReferral", out fromReferral))
                {
                    if (bool.Parse(fromReferral.ToString()))
                    {
                        ShowReferral();
                    }
                }
            }
        });
    }
    #endregion

    /// <summary>
    /// Returns true only when the confirmation prompt is shown. It is skipped when no IAP products
    /// are configured to check, when the prompt was answered before, or when the user is already
    /// subscribed.
    /// </summary>
    protected bool TryToCheckPurchases()
    {
        if (Config.StandaloneData.standalone.IAPProductsToCheck.Length == 0)
        {
            return false;
        }

        // Already done
        if (PlayerPrefs.HasKey(KEY_PLAYERPREFS_CHECK_PURCHASES))
        {
            return false;
        }

        // Not subscribed
        if (RalrezoManager.GetInstance().user.Subscribed)
        {
            return false;
        }

        ConfirmScreen.Create("confirmscreen.chinese.oldpurchases.title", "confirmscreen.chinese.oldpurchases.description", (success, parameters) =>
        {
            // The key is stored on either answer, so the prompt is offered once per install.
            PlayerPrefs.SetString(KEY_PLAYERPREFS_CHECK_PURCHASES, KEY_PLAYERPREFS_CHECK_PURCHASES);
            if (success)
            {
                WaitScreen.Show();

                // The restore callback is subscribed before Restore starts so the result is
                // caught; OnRestorePurchases hides the wait screen and unsubscribes itself.
                RalrezoIAP.GetInstance().onRestore += this.OnRestorePurchases;
                RalrezoIAP.GetInstance().Restore();
            }
        });
        return true;
    }

    private void OnRestorePurchases(bool success)
    {
        WaitScreen.Hide();
        RalrezoIAP.GetInstance().onRestore -= this.OnRestorePurchases;
    }

    /// <summary>
    /// True only when the old-purchase key exists in PlayerPrefs and the activity ID appears in the
    /// "activities" list of the "oldPurchaseLessons" feature config.
    /// </summary>
    public bool IsOldPurchaseGift(ActivityInterface activity)
    {
        bool isUserWithOldPurchase = PlayerPrefs.HasKey(RalrezoIAP.PLAYERPREFS_KEY_OLD_PURCHASE);
        if (isUserWithOldPurchase)
        {
            string[] oldActivities = ConfigJSONReader.getFeature("oldPurchaseLessons").ToArray<string>("activities");
            List<string> oldActivitiesList = new List<string>(oldActivities);
            isUserWithOldPurchase &= oldActivitiesList.Contains(activity.ID);
        }
        return isUserWithOldPurchase;
    }

    /// <summary>
    /// Coming-soon and not-enabled activities are never playable. Any other activity can be played
    /// if the user is subscribed, if basic mode allows it, or if it is an old-purchase gift.
    /// </summary>
    public bool IsActivityPlayable(ActivityInterface activity)
    {
        if (activity.LockType == ActivityInterface.LockedType.COMING_SOON ||
            activity.LockType == ActivityInterface.LockedType.NOT_ENABLED) {
            return false;
        }

        bool isSubscribed = RalrezoManager.GetInstance().user.Subscribed;
        bool isOldPurchase = IsOldPurchaseGift(activity);

        bool canBePlayed = isSubscribed ||
           BasicModeMgr.GetInstance().CanPlayActivity() ||
           isOldPurchase;
        return canBePlayed;
    }
}
