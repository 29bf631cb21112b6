/*
 * Runs the educators home screen. On setup it starts the home music, loads favourite activity IDs
 * from PlayerPrefs, has the view build one topic item per app topic, and selects the last used
 * topic and activity. Topic selection goes through ChangeTopic, which tracks currentTopic and
 * previousTopic, saves the choice in AppController and drives the view's top bar and scrolls;
 * Update then reports the selection once scrolling has settled. Favourites live in
 * m_favoriteActivities and are written back to PlayerPrefs after every add or remove. Deep-link
 * actions are handled only while the app screen is Home, and Destroy removes the static event
 * subscriptions made in Setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Analytics;
using UnityEngine.SceneManagement;

public class EducatorsModeController : IHome
{
    // INSPECTOR VARS
    public EducatorsModeComponents components;
    public EducatorsModeView view;
    public EducatorsModeActions actions;

    // PUBLIC VARS
    public List<TopicItemController> topicItems;

    // DELEGATES
    public event Action<String> OnTopicChange;

    // PRIVATE VARS
    private TopicItemController currentTopic;
    /// <summary>
    /// The topic that was current before the last ChangeTopic(int) call; after a repeat selection
    /// it equals currentTopic, and SendChangeTopicEvent then reports nothing.
    /// </summary>
    private TopicItemController previousTopic;

    /// <summary>
    /// Favourite activity IDs in insertion order, filled by ReadFavoritesFromPlayerPrefs and saved
    /// by UpdateFavoritesListInPlayerPrefs.
    /// </summary>
    private List<string> m_favoriteActivities;

    /// <summary>
    /// Set by a completed topic change and cleared once SendChangeTopicEvent has sent the analytics
    /// event, so each change is reported at most once.
    /// </summary>
    private bool sendTopicEvent;

    // INIT
    protected override void SetupOnAwake()
    {
        // Una vez que se ha inicializado, agregamos el controlador a la UIMgr.
        UIMgr.GetInstance().AddController(this);
    }

    protected override void Setup()
    {
        AudioEngine.Sound("Home/music", "Home_music", string.Empty)
            .SetFormat(AudioFormat.aif).SetVolume(20).Loop(true).Play();
        DownloaderMgr.GetInstance().SetNewDownloadsPriority(false);

        // SetVariables must run before DrawTopics, because it wires view.controller and creates
        // the topicItems list that AddTopicItem appends to; favourites are read before
        // CreateFavorites hands the list to the favourites scroll.
        SetVariables();
        ReadFavoritesFromPlayerPrefs();
        SubscribeEvents();

        view.DrawTopics();
        components.contentScroll.Init();
        components.topicScrollSnap.Init();

        // Subscribed after both scrolls are initialised: a page change selects the topic at the
        // snapped page index, and a stopped scroll shows the selection marker again.
        components.topicScrollSnap.onPageChange += OnTopicScrollChange;
        components.topicScrollSnap.onScrollStop += OnTopicScrollStop;

        TopicMgr lastTopic = AppController.GetInstance().GetLastTopic();

        // Both calls pass initial true, so the view plays InitialScrollAnimation from the top
        // instead of MoveTopicScroll; with no saved topic, the first app topic is used.
        if (lastTopic != null)
        {
            components.topicScrollSnap.GetScroll().verticalNormalizedPosition = 1;
            ChangeTopic(lastTopic, true, true, true);
        }
        else
        {
            components.topicScrollSnap.GetScroll().verticalNormalizedPosition = 0f;
            ChangeTopic(AppController.GetInstance()._topics[0], true, true, true);
        }

        ActivityInterface lastActivity = AppController.GetInstance().GetLastActivity();

        // A saved activity selects its topic again with no animation and no content-scroll move,
        // then the content scrolls straight to that activity; if that topic is already current,
        // ChangeTopic(int) returns early, but the overload still hides favourites.
        if (lastActivity != null)
        {
            ChangeTopic(lastActivity.GetTopicMgr(), false, true, false);
            components.contentScroll.MoveScrollToActivity(lastActivity.ID);
        }

        view.CreateFavorites(m_favoriteActivities);

        Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Source, "launcher");

        // Registers OpenKidsMode as the back action, and OpenKidsMode removes it again before
        // switching modes.
        AppController.AddBack(OpenKidsMode);
    }

    public override void Destroy()
    {
        // Unsubscribes first, so the static events keep no reference to this controller once it is
        // destroyed.
        UnsubscribeEvents();
        UIMgr.GetInstance().RemoveController<EducatorsModeController>();
        base.Destroy();
    }

    private void SubscribeEvents()
    {
        // These handlers are attached to static events, so each one must be removed in
        // UnsubscribeEvents with the same method group, since delegate removal matches by target
        // and method.
        DownloaderMgr.OnCacheOverloaded += RefreshUI;
        ForParentsController.OnShow += view.DisableRender;
        ForParentsController.OnClose += view.EnableRender;
        DiskMgrController.OnDestroy += RefreshUI;
    }

    private void UnsubscribeEvents()
    {
        DownloaderMgr.OnCacheOverloaded -= RefreshUI;
        ForParentsController.OnShow -= view.DisableRender;
        ForParentsController.OnClose -= view.EnableRender;
        DiskMgrController.OnDestroy -= RefreshUI;
    }

    public override void Show()
    {
        AudioEngine.Sound("Home/music", "Home_music", string.Empty)
            .SetFormat(AudioFormat.aif).SetVolume(20).Loop(true).Play();
        base.Show();
    }

    private void Update()
    {
        // Polled every frame, so the topic analytics event waits until input and content scrolling
        // have stopped.
        SendChangeTopicEvent();
    }

    private void OnLevelWasLoaded(int level)
    {
        // Cambiamos el worldCamera del HomeCanvas porque a veces se pierde la referencia de la cámara
        if (SceneManager.GetActiveScene().name == "Home")
        {
            components.homeCanvas.worldCamera = Camera.main;
        }

        // HomeExperiment gets the same camera reset only for users in the ScrollAtRight
        // experiment.
        if (RalrezoManager.GetInstance().experimentController.inExperiment("ScrollAtRight"))
        {
            if (SceneManager.GetActiveScene().name == "HomeExperiment")
            {
                components.homeCanvas.worldCamera = Camera.main;
            }
        }
    }

    // PUBLIC METHODS
    public TopicItemController GetTopicItem(string topicID)
    {
        // Returns null when no topic item has that ID.
        TopicItemController topicItemController = topicItems.Find((item) =>
        {
            return item.topic.ID == topicID;
        });

        return topicItemController;
    }

    public TopicItemController GetTopicItem(int index)
    {
        // Throws ArgumentOutOfRangeException for an index outside topicItems.
        return topicItems[index];
    }

    public GameObject GetActivityItem(string activityID)
    {
        return components.contentScroll.GetActivityItem(activityID);
    }

    public TopicItemController GetCurrentTopicItem()
    {
        return currentTopic;
    }

    public TopicItemController GetPreviousTopicItem()
    {
        return previousTopic;
    }

    public int GetTopicItemIndex(TopicItemController topicItem)
    {
        // Returns -1 when the item is not in topicItems.
        return topicItems.IndexOf(topicItem);
    }

    public void OpenKidsMode()
    {
        // Removed first, so the back stack no longer points at this controller after the home mode
        // switches.
        AppController.RemoveBack(OpenKidsMode);
        AppController.GetInstance().SwitchHomeMode();
    }

    public void ShowFavorites()
    {
        // The active-state check stops a repeated call, made while favourites are already open,
        // from sending a second enter event.
        if (!components.favoritesNode.activeInHierarchy)
        {
            view.ShowFavorites();

            components.favoritesScroll.RefreshUI();
            // The empty-state icon shows only when no favourite IDs are stored.
            components.favoritesEmptyIcon.SetActive(m_favoriteActivities.Count == 0);

            Events.Favorites.SendFavoritesEnter();
        }
    }

    public void HideFavorites()
    {
        view.HideFavorites();
        // The forced refresh restores the topic title and topic scroll that ShowFavorites
        // replaced.
        view.RefreshUI(true);
    }

    public void AddFavorite(ActivityItemController aic)
    {
        string activity = aic.activity.ID;

        // There is no duplicate check here; ActivityItemController.OnFavoriteClick calls this only
        // after IsFavorite returned false.
        m_favoriteActivities.Add(activity);
        UpdateFavoritesListInPlayerPrefs();

        view.AddFavorite(activity);
        view.AnimateFavorite(aic);
    }

    public void RemoveFavorite(string activityId)
    {
        // List.Remove drops only the first matching ID and does nothing if the ID is absent; the
        // empty icon is then updated to match the new count.
        m_favoriteActivities.Remove(activityId);
        UpdateFavoritesListInPlayerPrefs();

        view.RemoveFavorite(activityId);
        components.favoritesEmptyIcon.SetActive(m_favoriteActivities.Count == 0);
    }

    public bool IsFavorite(string activityId)
    {
        return m_favoriteActivities.Contains(activityId);
    }

    /// <summary>
    /// Both topic fields and the highlighted item update before the repeat check, so reselecting
    /// the current topic without force leaves previousTopic equal to currentTopic and skips the
    /// rest. Example: with A current, ChangeTopic(1) for B sets previous to A and current to B,
    /// saves B, fires OnTopicChange, moves the scrolls and flags the analytics event; a second
    /// ChangeTopic(1) only re-highlights B and returns.
    /// </summary>
    public void ChangeTopic(int index, bool animated = true, bool initial = false, bool force = false, bool moveScroll = true)
    {
        TopicItemController selectedTopic = topicItems[index];

        previousTopic = GetCurrentTopicItem();
        currentTopic = selectedTopic;

        view.SetTopicSelected(selectedTopic);

        if (GetPreviousTopicItem() != null && GetPreviousTopicItem().topic.ID == selectedTopic.topic.ID && !force)
        {
            return;
        }

        // The marker stays hidden until a topic scroll transition completes or the scroll stops.
        components.selectedMarker.SetActive(false);

        AppController.GetInstance().SaveLastTopic(GetCurrentTopicItem().topic.ID);

        if (OnTopicChange != null)
        {
            OnTopicChange(selectedTopic.topic.ID);
        }

        view.RefreshTopbar(selectedTopic);

        // initial chooses the opening animation from the top; otherwise the topic scroll moves
        // only when the snap is on another page.
        if (!initial)
        {
            view.MoveTopicScroll(index, animated);
        }
        else
        {
            view.InitialScrollAnimation(index);
        }

        if (moveScroll)
        {
            view.MoveContentScroll(selectedTopic.topic);
        }

        // Picked up by SendChangeTopicEvent on a later frame, once scrolling stops.
        sendTopicEvent = true;
    }

    /// <summary>
    /// Finds the item by topic ID and forwards with force false; an unknown topic changes nothing,
    /// while a found one also hides the favourites panel.
    /// </summary>
    public void ChangeTopic(TopicMgr topic, bool animated = true, bool initial = false, bool moveScroll = true)
    {
        int index = topicItems.FindIndex((obj) =>
        {
            return obj.topic.ID == topic.ID;
        });

        if (index != -1)
        {
            this.ChangeTopic(index, animated, initial, false, moveScroll);
            this.HideFavorites();
        }
    }

    public void SendChangeTopicEvent()
    {
        if (GetCurrentTopicItem() == null) return;

        // All four conditions must hold: the primary mouse button is up, the content scroll
        // velocity is exactly zero, a change is pending, and the previous topic differs from the
        // current one.
        if (!Input.GetMouseButton(0) &&
            sendTopicEvent &&
            components.contentScroll.scroll.GetVelocity() == 0 &&
            GetPreviousTopicItem() != GetCurrentTopicItem())
        {
            sendTopicEvent = false;
            Events.Home.SendTopicSelect(GetCurrentTopicItem().topic.ID, "scroll");
        }
    }

    public void AddTopicItem(TopicItemController topicItem)
    {
        topicItems.Add(topicItem);
        // Also registers the item with the topic scroll's visibility notifier; indices in
        // topicItems follow the order in which DrawTopics creates the items.
        components.topicScrollNotifyVisible.AddChild(topicItem);
    }

    public void OpenForParents(bool parentalControl = true)
    {
        Events.Home.SendParentsEnter("launcher");

        AudioEngine.Sound("Home/Button", "Button", string.Empty).SetFormat(AudioFormat.aif).Play();
        this.OpenForParentsSuccess();
    }

    public void OpenDownloaderMgr()
    {
        DiskMgrController.Open("laucher");
    }

    public override void RefreshUI()
    {
        view.RefreshUI();
        components.favoritesScroll.RefreshUI();
    }

    public void OnTopicScrollDragBegin()
    {
        // Hides the marker and clears every highlight while dragging; OnTopicScrollStop shows the
        // marker again.
        components.selectedMarker.SetActive(false);
        view.ResetTopicsSelected();
    }

    // PRIVATE METHODS
    private void OnTopicScrollChange()
    {
        // The snap page number is used directly as the topicItems index, which depends on
        // DrawTopics adding topics in scroll order.
        int currentPage = components.topicScrollSnap.GetCurrentPage();
        this.ChangeTopic(currentPage, false, false);
    }

    private void OnTopicScrollStop()
    {
        components.selectedMarker.SetActive(true);
    }

    private void SetVariables()
    {
        view.controller = this;
        actions.controller = this;

        topicItems = new List<TopicItemController>();
    }

    protected override void SendEnterEvent()
    {
        Events.Home.SendLauncherEnter(Events.Value.EducatorsMode.ToString());
    }

    protected override void SetupEventContext()
    {
        Events.SetContextParam(Events.Context.Launcher, Events.Parameter.Source,
            Events.Value.Educators_Launcher);
    }

    /// <summary>
    /// Writes every ID followed by '|', so ["a","b"] becomes "a|b|"; IDs must not contain '|', or
    /// they split apart when read back.
    /// </summary>
    private void UpdateFavoritesListInPlayerPrefs()
    {
        string favoritesListString = string.Empty;
        for (int i = 0; i < m_favoriteActivities.Count; i++)
        {
            favoritesListString += m_favoriteActivities[i] + "|";
        }

        PlayerPrefs.SetString("FAVORITES_LIST", favoritesListString);
    }

    private void ReadFavoritesFromPlayerPrefs()
    {
        m_favoriteActivities = new List<string>();

        // A missing key yields an empty string, and splitting "a|b|" gives "a", "b" and a trailing
        // empty entry, which the empty check drops.
        string[] splitString = PlayerPrefs.GetString("FAVORITES_LIST").Split('|');
        for (int i = 0; i < splitString.Length; i++)
        {
            if (splitString[i] != string.Empty)
            {
                m_favoriteActivities.Add(splitString[i]);
            }
        }
    }

    private void OpenForParentsSuccess()
    {
        ForParentsController.Open();

        // Paramos la música de Home
        AudioEngine.StopSound("Home_music");
    }

    protected override void CheckDeepLink()
    {
        string action = DeepLinkMgr.GetInstance().GetParam("action");

        AppScreen appScreen = AppController.GetInstance().appScreen;
        bool isAppScreenHome = appScreen == AppScreen.Home;

        // Links are acted on only while the app is on the Home screen, and an action not listed in
        // the switch is ignored.
        if (action != null && isAppScreenHome)
        {
            switch (action)
            {
                case "launch_activity":
                    DeepLinkActivity();
                    break;
                case "select_topic":
                    DeepLinkTopic();
                    break;
                case "show_forparents":
                    OpenForParents(false);
                    break;
            }
        }
    }

    private void DeepLinkActivity()
    {
        string activityID = DeepLinkMgr.GetInstance().GetParam("activity_id");

        if (activityID != null)
        {
            ActivityInterface activity = AppController.GetInstance().GetActivity(activityID);

            // The activity starts only if it exists and IHome reports it as playable.
            if (activity != null && IsActivityPlayable(activity))
            {
                activity.EnterActivity(false);
            }
        }

        // Cleared whether or not the activity was found, so the same link is not handled again.
        DeepLinkMgr.GetInstance().Clear();
    }

    private void DeepLinkTopic()
    {
        string topicID = DeepLinkMgr.GetInstance().GetParam("topic_id");

        if (topicID != null)
        {
            TopicMgr topic = AppController.GetInstance().GetTopic(topicID);

            if (topic != null)
            {
                // Not animated and not initial, with the content scroll moved to the topic; the
                // overload also hides favourites.
                ChangeTopic(topic, false, false, true);
            }
        }

        DeepLinkMgr.GetInstance().Clear();
    }
}
