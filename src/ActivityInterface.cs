/*
 * Base type for catalogue activities. Fill reads the shared fields from an activity JSON object,
 * hands the same object to the subclass's FillActivity, and then loads the stored play counters.
 * Factory chooses the subclass from the type string. Download state comes from resource batches
 * that are built on first use and cached: the subclass's content batch, an icon batch, and one
 * that combines both. Download and DownloadAll load these, set downloadStatus when the load
 * finishes and then raise OnDownload. Gift and play counts for every activity live in one static
 * JSON keyed by activity ID, which is written to PlayerPrefs on each change.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

public abstract class ActivityInterface
{
    private const string FEATURE_ACTIVITY_CONFIG = "activityConfig";
    private const string FEATURE_KEY_NEW_DAYS_OLD = "newDaysOld";
    private const int NEW_DAYS_OLD_DEFAULT = 21;

    private static int? m_NEW_DAYS_OLD;
    /// <summary>
    /// Read once from the "activityConfig" feature and cached in the static for the rest of the
    /// process. Falls back to 21 when the feature or its "newDaysOld" key is missing.
    /// </summary>
    public static int NEW_DAYS_OLD
    {
        get
        {
            if (m_NEW_DAYS_OLD == null)
            {
                JSON featureConfig = ConfigJSONReader.getFeature(FEATURE_ACTIVITY_CONFIG);
                if (featureConfig != null)
                {
                    if (featureConfig.fields.ContainsKey(FEATURE_KEY_NEW_DAYS_OLD))
                        m_NEW_DAYS_OLD = featureConfig.ToInt(FEATURE_KEY_NEW_DAYS_OLD);
                    else
                        m_NEW_DAYS_OLD = NEW_DAYS_OLD_DEFAULT;
                }
                else
                {
                    m_NEW_DAYS_OLD = NEW_DAYS_OLD_DEFAULT;
                }
            }
            return m_NEW_DAYS_OLD.Value;
        }
    }
    
    string _id;
    string _iconURL;
    Color _bgColor;
    Color _textColor;
    bool _hidden;
    string _displayName;
    string _name;
    int _order;
	string _sceneName;
	/// <summary>
	/// Supplies the fallback colours in Fill and the category and topic names sent with analytics
	/// events.
	/// </summary>
	public CategoryMgr _categoryManager;

    private LockedType _lockedType;
    /// <summary>
    /// Set by the download methods and UpdateDownloadStatus; once DOWNLOADING, only the load
    /// callback moves it on.
    /// </summary>
    public DownloadStatus downloadStatus;
    public TimeStatus timeStatus;

    string _type;
    string _buttonSize;
    bool _isGift;

    #region Loading Batches

    /// <summary>
    /// Built on first request by GetBatch, GetBatchAll and GetBatchUI and reused afterwards.
    /// </summary>
    protected ResourcesMgr.BatchObject batchDownload;
    protected ResourcesMgr.BatchObject batchDownloadAll;
    protected ResourcesMgr.BatchObject batchDownloadUI;

    #endregion


    bool _alwaysDownload;
    string _partner;
    JSON _activityData;
	/// <summary>
	/// Protected so subclasses such as ActivityWithBundle can add the preview video to their
	/// content batch.
	/// </summary>
	protected string _previewURL;

	/// <summary>
	/// Converted from the "time_activating" timestamp; IsNew compares it with NEW_DAYS_OLD.
	/// </summary>
	DateTime _timeActivating;
    bool m_giftGiven;
    int m_timesPlayed;

    public delegate void OnDownloadDelegate();

    public event OnDownloadDelegate OnDownload;

    #region Data management

    public static readonly string KEY_TIME_STATUS = "Time_Status";
    public static readonly string KEY_GIFT_GIVEN = "Gift_Given";
    public static readonly string KEY_TIMES_PLAYED = "Times_Played";
    string KEY_PLAYERPREFS = "ACTIVITIES_STATUS";
    /// <summary>
    /// Shared by all instances: one JSON object whose fields are activity IDs, each holding that
    /// activity's saved status keys.
    /// </summary>
    static JSON playerPrefJSON;
    static bool JSONLoaded;

    #endregion



    #region Getters

    public string ID
    {
        get { return _id; }
    }

    public string IconURL
    {
        get { return _iconURL; }
    }

    public bool Hidden
    {
        get { return _hidden; }
    }

    public Color ColorBackground
    {
        get { return _bgColor; }
    }

    public Color ColorText
    {
        get { return _textColor; }
    }

    public string DisplayName
    {
        get { return _displayName; }
    }

    public string Name
    {
        get { return _name; }
    }

    public int Order
    {
        get { return _order; }
    }

    public LockedType LockType
    {
        get { return _lockedType; }
    }

    public string Type
    {
        get { return _type; }
    }

    public string ButtonSize
    {
        get { return _buttonSize; }
    }

	public string SceneName
	{
		get { return _sceneName; }
	}

    public bool Gift
    {
        get { return _isGift; }
    }

    public bool AlwaysDowload
    {
        get { return _alwaysDownload; }
    }

    public string Partner
    {
        get { return _partner; }
    }

    public JSON Data
    {
        get { return _activityData; }
    }

    /// <summary>
    /// Returns the local file location once the preview has been downloaded, and otherwise the
    /// remote URL.
    /// </summary>
    public string PreviewURL
    {
        get
        {
            if (ResourcesMgr.instance.IsDownloaded(_previewURL))
                return ResourcesMgr.instance.GetLocalURL(_previewURL);

            return _previewURL;
        }
    }

    public DateTime TimeActivating
    {
        get { return _timeActivating; }
    }

    /// <summary>
    /// Every assignment also writes the whole status JSON to PlayerPrefs through SaveStatusParam.
    /// </summary>
    public bool GiftGiven
    {
        set
        {
            m_giftGiven = value;
            SaveStatusParam(KEY_GIFT_GIVEN, value);
        }
        get { return m_giftGiven; }
    }

    public int TimesPlayed
    {
        set
        {
            m_timesPlayed = value;
            SaveStatusParam(KEY_TIMES_PLAYED, value);
        }
        get { return m_timesPlayed; }
    }
    #endregion

    /// <summary>
    /// Only stores the category; every other field stays empty until Fill runs.
    /// </summary>
    public  ActivityInterface(CategoryMgr c)
    {
        _categoryManager = c;
    }

    public void Fill(JSON js)
    {
        _id = js.ToString("id");
        _order = js.ToInt("order");
        _iconURL = js.ToString("iconUrl");
        _hidden = js.ToBoolean("hidden");
        // Colour work goes through RalrezoManager.RunOnMainThread. A missing or empty "bgColor"
        // falls back to the topic's secondary colour.
        RalrezoManager.RunOnMainThread(() => {
            string tmpColor = js.ToString("bgColor");
            if (string.IsNullOrEmpty(tmpColor))
            {
                _bgColor = _categoryManager._topicManager.SecondaryColor;
            }
            else
            {
                ColorUtility.TryParseHtmlString(tmpColor, out _bgColor);
            }
        });

        // Runs only when the key exists; otherwise _textColor keeps its default value. An empty
        // value uses the topic's primary colour.
        if (js.fields.ContainsKey("textColor"))
        {
            RalrezoManager.RunOnMainThread(() =>
            {
                string tmpColor = js.ToString("textColor");
                if (string.IsNullOrEmpty(tmpColor))
                {
                    _textColor = _categoryManager._topicManager.PrimaryColor;
                }
                else
                {
                    ColorUtility.TryParseHtmlString(tmpColor, out _textColor);
                }
            });
        }

        _name = js.ToString("name");
        _displayName = js.ToString("displayName");
        if (string.IsNullOrEmpty(_displayName))
            _displayName = _name;
        // The integer maps straight onto the enum: 0 INITIAL, 1 PREMIUM, 2 COMING_SOON, 3
        // NOT_ENABLED.
        _lockedType = (LockedType)js.ToInt("locked");

        // The experiment can override the lock. The "initial" list is checked after "premium", so
        // an ID listed in both ends up INITIAL.
        if (RalrezoManager.GetInstance().experimentController.inExperiment("ActivityStatus"))
        {

            JSON exp = RalrezoManager.GetInstance().experimentController.getExperiment("ActivityStatus");

            List<string> premiumArray = new List<string>();
            premiumArray.AddRange(exp.ToArray<string>("premium"));
            if (premiumArray.Contains(_id))
                _lockedType = LockedType.PREMIUM;

            List<string> initialArray = new List<string>();
            initialArray.AddRange(exp.ToArray<string>("initial"));
            if (initialArray.Contains(_id))
                _lockedType = LockedType.INITIAL;
        }

        _type = js.ToString("type");
        _buttonSize = js.ToString("buttonSize");
        if (string.IsNullOrEmpty(_buttonSize))
            _buttonSize = "small";
        _sceneName = js.ToString("sceneName");

        if (js.fields.ContainsKey("timeStatus"))
        {
            // Enum.Parse here is case-sensitive, so the value must match a member name exactly,
            // such as "NEW". Without the key the status is NORMAL.
            timeStatus = (TimeStatus)Enum.Parse(typeof(TimeStatus), js.ToString("timeStatus"));
        }
        else
            timeStatus = TimeStatus.NORMAL;
        
        _timeActivating = js.ToLong("time_activating").TimeStampToDate();

        // Runs after the shared fields, so subclasses can use ID and Hidden. It runs before
        // _previewURL and _activityData are assigned.
        FillActivity(js);
        _alwaysDownload = js.ToBoolean("alwaysDownload");
        _partner = js.ToString("partner");
        _activityData = js.ToJSON("activity_data");
		_previewURL = js.ToString("preview_video");
		// When there is no top-level "preview_video", it is read from "activity_data" instead.
		if (string.IsNullOrEmpty(_previewURL))
			_previewURL = _activityData.ToString("preview_video");
			
        // Must come last because the stored status is looked up by ID.
        ReadStatus();
    }
    

    /// <summary>
    /// For activities flagged "alwaysDownload", this starts a download of icon and content whenever
    /// the combined batch is not both downloaded and up to date, and sends an analytics event
    /// first.
    /// </summary>
    public void CheckAlwaysDownload()
    {
        if (_alwaysDownload)
        {
            if (!GetBatchAll().IsDownloadedAndUpdated())
            {
                Home.SendActivityDownload(ID, Type, _categoryManager.Name, _categoryManager._topicManager.ID, true, _partner);
                DownloadAll();
            }
        }
    }

    /// <summary>
    /// Sends the enter event, then increments TimesPlayed, which saves it at once. It then queues
    /// this activity in the playlist manager, starts the playlist, and records the activity screen
    /// and the last activity.
    /// </summary>
    public void EnterActivity(bool autoplayed= false)
    {
        Home.SendActivityEnter(ID, Type, _categoryManager.Name, _categoryManager._topicManager.ID, _partner, autoplayed);
        TimesPlayed++;
        UnityEngine.Input.multiTouchEnabled = true;
        ActivityPlaylistMgr.GetInstance().AddActivities(this);
        ActivityPlaylistMgr.GetInstance().StartPlaylist();
        AppController.GetInstance().appScreen = AppScreen.Activity;

        AppController.GetInstance().SetLastActivity(this);

    }

    public string GetTopicName()
    {
        return _categoryManager._topicManager.Name;
    }

    public TopicMgr GetTopicMgr()
    {
        return _categoryManager._topicManager;
    }

    /// <summary>
    /// An activity counts as new only if it was never played. Example: with NEW_DAYS_OLD at 21, an
    /// activity activated 10 days ago gives 10 &lt;= 21, so it is new. One activated 30 days ago is
    /// new only if timeStatus is NEW.
    /// </summary>
    public bool IsNew()
    {
        return TimesPlayed == 0 && ((DateTime.Now - TimeActivating).TotalDays <= NEW_DAYS_OLD || timeStatus == TimeStatus.NEW);
    }

    private void ReadStatus()
    {
        m_giftGiven = LoadStatusParam<bool>(KEY_GIFT_GIVEN, false);
        m_timesPlayed = LoadStatusParam<int>(KEY_TIMES_PLAYED, 0);
    }
    
    /// <summary>
    /// Finds this activity's object by ID and then the key inside it. Only bool, int, float and
    /// string are read; any other type logs an error and returns defaultValue, as does a missing ID
    /// or key.
    /// </summary>
    private T LoadStatusParam<T>(string key, T defaultValue)
    {
        T value = defaultValue;

        JSON json = GetDataFromPlayerPrefs();
        if (json.fields.ContainsKey(ID))
        {
            JSON actJson = (JSON)json.fields[ID];
            if (actJson.fields.ContainsKey(key))
            {
                if (typeof(T) == typeof(bool))
                    value = (T)(object)(actJson.ToBoolean(key));
                else if (typeof(T) == typeof(int))
                    value = (T)(object)(actJson.ToInt(key));
                else if (typeof(T) == typeof(float))
                    value = (T)(object)(actJson.ToFloat(key));
                else if (typeof(T) == typeof(string))
                    value = (T)(object)(actJson.ToString(key));
                else
                    DebugSystem.LogError("GetStatusParam wrong type", string.Format("Wrong type for param {0}", key));
            }
        }
        return value;
    }

    /// <summary>
    /// Creates the activity's entry the first time, then inserts or overwrites the key. It
    /// serialises the whole shared JSON back to PlayerPrefs on every call.
    /// </summary>
    private void SaveStatusParam(string key, object value)
    {
        JSON json = GetDataFromPlayerPrefs();
        if (!json.fields.ContainsKey(ID))
        {
            json.fields.Add(ID, new JSON());
        }
        JSON actJson = (JSON)json.fields[ID];
        if (actJson.fields.ContainsKey(key))
        {
            actJson.fields[key] = value;
        }
        else
        {
            actJson.fields.Add(key, value);
        }
        SetDataToPlayerPrefs(json, true);
    }

    /// <summary>
    /// The match ignores case through ToLower; "printable" maps to ActivityAdditionalMaterial. An
    /// unknown type returns null.
    /// </summary>
    public static ActivityInterface Factory(string type, CategoryMgr category)
    {
        if (type.ToLower() == "game")
            return new ActivityWithBundle(category);
        if (type.ToLower() == "traceable")
            return new ActivityTraceable(category);
        if (type.ToLower() == "video")
            return new ActivityVideoRaw(category);
        if (type.ToLower() == "youtube")
            return new ActivityVideoYoutube(category);
        if (type.ToLower() == "printable")
            return new ActivityAdditionalMaterial(category);
        if (type.ToLower() == "playlist")
            return new ActivityPlaylist(category);
		
        return null;
    }

    public void DownloadCallback()
    {
        if (OnDownload != null)
            OnDownload();
    }
    
    #region Loading manager

    /// <summary>
    /// Gets the minimum batch to launch the activity.
    /// </summary>
    /// <returns></returns>
    public ResourcesMgr.BatchObject GetBatch()
    {
        if (batchDownload == null)
            batchDownload = CreateBatch();
        return batchDownload;
    }

    /// <summary>
    /// Gets the UI Batch. Returns empty for no UI 
    /// </summary>
    /// <returns></returns>
    public virtual ResourcesMgr.BatchObject GetBatchUI()
    {
        if (batchDownloadUI == null)
            batchDownloadUI = CreateBatchUI();
        return batchDownloadUI;
    }

    /// <summary>
    /// Gets the whole batch with UI + normal batch
    /// </summary>
    /// <returns></returns>
    public ResourcesMgr.BatchObject GetBatchAll()
    {
        if (batchDownloadAll == null)
            batchDownloadAll = CreateBatchAll();
        return batchDownloadAll;
    }

    /// <summary>
    /// Uses the combined batch when allContent is true. A null batch counts as downloaded.
    /// </summary>
    public bool IsDownloaded(bool allContent = false)
    {
        bool downloaded = true;
        ResourcesMgr.BatchObject btch = allContent ? GetBatchAll() : GetBatch();
        if (btch != null)
            downloaded = btch.IsDownloaded();
        return downloaded;
    }

    public bool IsDownloadable()
    {
        return GetBatch() != null;
    }

    public bool IsDownloading()
    {
        bool downloading = false;
        ResourcesMgr.BatchObject btch = GetBatch();
        if (btch != null)
            downloading = btch.IsDownloading();
        return downloading;
    }

    public bool CanDelete()
    {
        bool canDelete = false;
        ResourcesMgr.BatchObject btch = GetBatch();
        if (btch != null)
            canDelete = btch.CanDelete();
        return canDelete;
    }

    /// <summary>
    /// Reports 1 (complete) when there is no batch.
    /// </summary>
    public float GetProgress()
    {
        float progress = 1;
        ResourcesMgr.BatchObject btch = GetBatch();
        if (btch != null)
            progress = btch.GetProgress();
        return progress;
    }

    /// <summary>
    /// The UI batch holds only the icon image; subclasses may override it.
    /// </summary>
    protected virtual ResourcesMgr.BatchObject CreateBatchUI()
    {
        ResourcesMgr.BatchObject batch = ResourcesMgr.instance.CreateBatch();
        batch.AddURL(_iconURL, DownloaderMgr.TypeResource.IMAGE);
        return batch;
    }

    #endregion
    /// <summary>
    /// Reads PlayerPrefs once per process. A missing or empty string leaves an empty JSON, so
    /// lookups find no IDs.
    /// </summary>
    JSON GetDataFromPlayerPrefs()
    {
        if (!JSONLoaded)
        {
            JSONLoaded = true;
            string activitiesStatus = PlayerPrefs.GetString(KEY_PLAYERPREFS);
            DebugSystem.Log("[ACTIVITIES_STATUS] read from playerprefs");
            playerPrefJSON = new JSON();
            if(!string.IsNullOrEmpty(activitiesStatus))
            {
                playerPrefJSON = new JSON();
                playerPrefJSON.serialized = activitiesStatus;
            }
        }
        return playerPrefJSON;
    }
    /// <summary>
    /// Replaces the cached object; save controls whether the serialised string is also written to
    /// PlayerPrefs.
    /// </summary>
    void SetDataToPlayerPrefs(JSON data, bool save)
    {
        JSONLoaded = true;
        playerPrefJSON = data;
        if (save)
        {
            PlayerPrefs.SetString(KEY_PLAYERPREFS, playerPrefJSON.serialized);   
        }
    }

    /// <summary>
    /// Gets the whole batch to download (UI + NORMAL)
    /// </summary>
    private ResourcesMgr.BatchObject CreateBatchAll()
    {
        ResourcesMgr.BatchObject batch = ResourcesMgr.instance.CreateBatch();
        batch.AddBatch(GetBatchUI());
        batch.AddBatch(GetBatch());

        return batch;
    }

    /// <summary>
    /// Plays the activity.
    /// </summary>
    public abstract void PlayActivity();

    /// <summary>
    /// Creates the batch that must be downloaded to play the activity
    /// </summary>
    /// <returns>The batch.</returns>
    public abstract ResourcesMgr.BatchObject CreateBatch();

    /// <summary>
    /// Schedule the download and update its status
    /// </summary>
    public virtual void Download()
    {
        DownloadInternal(GetBatch());
    }

    /// <summary>
    /// Schedule the download (UI+DATA) and update its status
    /// </summary>
    public void DownloadAll()
    {
        DownloadInternal(GetBatchAll());
    }

    /// <summary>
    /// The status becomes DOWNLOADING even when the batch is already loading, but a second load is
    /// not started. When it finishes, the callback sets READY or TO_DOWNLOAD from the batch, raises
    /// OnDownload and disposes the batch.
    /// </summary>
    private void DownloadInternal(ResourcesMgr.BatchObject batchToDownload)
    {
        downloadStatus = DownloadStatus.DOWNLOADING;
        if (!batchToDownload.IsDownloading())
        {
            batchToDownload.Load(delegate(ResourcesMgr.BatchObject obj) {
                if (obj.IsDownloaded())
                    downloadStatus = DownloadStatus.READY;
                else
                    downloadStatus = DownloadStatus.TO_DOWNLOAD;
                DownloadCallback();
                obj.Dispose();
            }, false);
        }
    }

    /// <summary>
    /// An activity that is DOWNLOADING is left for the load callback to resolve; otherwise the
    /// status is recomputed from the content batch.
    /// </summary>
    public virtual void UpdateDownloadStatus()
    {
        if (downloadStatus != DownloadStatus.DOWNLOADING)
        {
            downloadStatus = GetBatch().IsDownloaded() ? DownloadStatus.READY : DownloadStatus.TO_DOWNLOAD;
        }
    }

    /// <summary>
    /// Fill the activity by json.
    /// </summary>
    /// <param name="js">Js.</param>
    protected abstract void FillActivity(JSON js);

    /// <summary>
    /// The base playlist is just this activity; ActivityPlaylist returns its members instead.
    /// </summary>
    public virtual List<ActivityInterface> BuildPlayList()
    {
        return new List<ActivityInterface>() { this };
    }

    public virtual void Dispose()
    {
        GetBatch().Dispose();
    }

    public enum DownloadStatus
    {
        READY = 0,
        /// <summary>
        /// Used by video activities whose files are not stored locally but can still be played from
        /// the network.
        /// </summary>
        READY_FOR_STREAMING = 1,
        TO_DOWNLOAD = 2,
        DOWNLOADING = 3
    }

    public enum LockedType
    {
        INITIAL = 0,
        PREMIUM = 1,
        COMING_SOON = 2,
        NOT_ENABLED = 3
    }

    public enum TimeStatus
    {
        NEW=0,
        NORMAL=1,
        OLD=2
    }
}
