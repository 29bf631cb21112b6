/*
 * Measures the loading and play time of the current activity and reports them, with its results,
 * through analytics. One instance survives scene loads: Awake stores it in the static instance
 * field and marks it DontDestroyOnLoad. Entering LoadingScreen starts the load timer. The next
 * scene stops it, reporting load time, and starts the activity timer when a current activity
 * exists. On pause, elapsed seconds go into the accumulators and a snapshot event is stored in
 * PlayerPrefs under TEMP_EVENT_KEY, which is deleted on resume. OnExitGame sends the exit event
 * and destroys the instance.
 */
using UnityEngine;
using System;
using System.Collections;
using static Belsadex.Bravetor.Analytics.Events;
using UnityEngine.SceneManagement;

public class ActivityRuntimeData : MonoBehaviour 
{
    public static ActivityRuntimeData instance;
    public static string TEMP_EVENT_KEY = "Activity_Play_Event_Temp";
    
    private string previousScene;

    private double loadTime = 0.0f;
    private DateTime loadTimeStart;
    private DateTime loadTimeStop;
    private double loadTimeAcum = 0.0f;

    private double activityTime = 0.0f;
    private DateTime activityTimeStart;
    private DateTime activityTimeStop;
    private double activityTimeAcum = 0.0f;

    public bool completed;
    public string totalObjectives;
    public Hashtable objectives;
    public bool activityLoaded = false;

    /// <summary>
    /// Awake runs inside AddComponent, so the new object is already in instance when Create
    /// returns.
    /// </summary>
    public static ActivityRuntimeData Create()
    {
        GameObject obj = new GameObject("Activity Runtime Data [Instance]");
        return obj.AddComponent<ActivityRuntimeData>();
    }

    public void Destroy()
    {
        // The static field is cleared only when it still points at this object, so a newer
        // instance stays registered.
        if (ActivityRuntimeData.instance == this)
        {
            ActivityRuntimeData.instance = null;
        }

        Destroy(gameObject);
    }

    void Awake() 
    {
        ActivityRuntimeData.instance = this;        
        DontDestroyOnLoad(this.gameObject);
    }

    void OnLevelWasLoaded(int sceneIndex)
    {        
        string sceneName = SceneManager.GetActiveScene().name;

        if (sceneName == "LoadingScreen") 
        {
            this.previousScene = "LoadingScreen";
            StartLoadTime();
        }
        else if (this.previousScene == "LoadingScreen") 
        {
            StopLoadTime();

            if (GetActivity() != null) 
            {
                StartActivityTime();
                this.previousScene = "ActivityScene";
                this.activityLoaded = true;
            }
        }
        else if (sceneName == "VideoRaw")
        {
            StartLoadTime();
            StopLoadTime();
            
            StartActivityTime();
            this.previousScene = "VideoRaw";
            this.activityLoaded = true;
        }
    }

    /// <summary>
    /// Two decimals, e.g. 3.456 becomes "3.46".
    /// </summary>
    private string formatTime(float time) 
    {
        return time.ToString("0.00");
    }

    private string formatTime(double time)
    {
        return time.ToString("0.00");
    }

    /// <summary>
    /// Three decimals, e.g. 0.5 becomes "0.500".
    /// </summary>
    public string formatPercentage(float percentage)
    {
        return percentage.ToString("0.000");
    }

    #region LOAD TIME
    public void StartLoadTime() 
    {
        loadTimeStart = DateTime.UtcNow;
    }

    public void StopLoadTime() 
    {
        // A MinValue start would give a span of centuries. Setting it to now makes that span about
        // zero.
        if (this.loadTimeStart == DateTime.MinValue)
        {
            this.loadTimeStart = DateTime.UtcNow;
        }

        loadTimeStop = DateTime.UtcNow;

        if (GetActivity() != null) 
        {
            // The event uses the total before it is cached in loadTime, which OnExitGame later
            // reports.
            Stats.SendLoadingTime(GetActivity().ID, formatTime(GetTotalLoadTime()));
        }

        loadTime = GetTotalLoadTime();
    }

    private double GetTotalLoadTime() 
    {
        // Total equals seconds before a pause plus the current span, e.g. 2.5 + 1.0 gives 3.5.
        // While loading (no stop stamped yet), the current span ends now.
        DateTime stop = loadTimeStop == DateTime.MinValue ? DateTime.UtcNow : loadTimeStop;
        return this.loadTimeAcum + (stop - loadTimeStart).TotalSeconds;
    }

    public double GetCurrentLoadTime()
    {
        // Counts only from the last start, which resume resets, so spans already added to
        // loadTimeAcum are left out.
        return (DateTime.UtcNow - loadTimeStart).TotalSeconds;
    }
    #endregion

    #region ACTIVITY TIME
    public double GetTotalActivityTime() 
    {
        // Also caches the value in activityTime as a side effect.
        // While running (no stop stamped since the last start), the current span ends now.
        DateTime stop = activityTimeStop < activityTimeStart ? DateTime.UtcNow : activityTimeStop;
        activityTime = this.activityTimeAcum + (stop - activityTimeStart).TotalSeconds;
        return activityTime;
    }

    public void StartActivityTime() 
    {
        activityTimeStart = DateTime.UtcNow;
    }

    public void StopActivityTime() 
    {
        // Same guard as StopLoadTime: with no stamped start, the span is about zero instead of
        // being measured from MinValue.
        if (this.activityTimeStart == DateTime.MinValue) 
        {
            this.activityTimeStart = DateTime.UtcNow;
        }

        activityTimeStop = DateTime.UtcNow;
    }
    #endregion

    private ActivityInterface GetActivity() 
    {
        return AppController.GetInstance().CurrentActivity;
    }

    private string GetChildLevel()
    {
        // The current child's level for the topic of the current activity, as text.
        return RalrezoManager.GetInstance().user.getCurrentChild().GetLevelForTopic(GetActivity()._categoryManager._topicManager.Name).ToString();
    }

    #region SAVE AND SEND DATA ON EXIT
    public void OnExitGame()
    {
        // itemPosition is 1 divided by the playlist total, e.g. a total of 4 gives 0.25. With a
        // total of 0 it stays 1 instead of dividing by zero.
        float itemPosition = 1.0f;
        ActivityPlaylistMgr activityPlaylistMgr = ActivityPlaylistMgr.GetInstance();
        float total = activityPlaylistMgr.GetTotal();
        if (total > 0.0f)
        {
            itemPosition = 1.0f / total;
        }

        // Without a KidsModeController, the preview percentage is sent as 0.
        float previewDurationPercentage = 0.0f;
        KidsModeController kidsModeController = UIMgr.GetInstance().GetController<KidsModeController>();
        if (kidsModeController != null)
        {
            previewDurationPercentage = kidsModeController.GetPreviewDurationPercentage();
        }

        // The playlist flag is true whenever the playlist is not single. After sending, Destroy
        // clears the static instance and removes the object.
        Home.SendActivityExit(
            GetActivity().ID, GetActivity().Type, GetActivity()._categoryManager.Name, GetActivity()._categoryManager._topicManager.ID, 
            formatTime(GetTotalActivityTime()), GetChildLevel(), completed, totalObjectives, formatTime(loadTime), objectives, activityLoaded, GetActivity().Partner,
            !activityPlaylistMgr.IsSingle(), itemPosition.ToString(), formatPercentage(previewDurationPercentage)
            );

        Destroy();
    }

    private void OnApplicationPause(bool paused) 
    {
        if (paused) 
        {           

            // The snapshot is saved first, so its values come from the accumulator as it stood
            // before this pause's span is added.
            if (SceneManager.GetActiveScene().name == "LoadingScreen")
            {
                SaveSuspendDataLoadingScreen();
                this.loadTimeAcum += (DateTime.UtcNow - loadTimeStart).TotalSeconds;
            }
            else
            {
                SaveSuspendDataActivity();
                this.activityTimeAcum += (DateTime.UtcNow - activityTimeStart).TotalSeconds;
            }
        }
        else 
        {            
            // Resume restarts both spans at now, so paused time is never counted, and the stored
            // snapshot is deleted.
            this.loadTimeStart = DateTime.UtcNow;
            this.activityTimeStart = DateTime.UtcNow;

            PlayerPrefs.DeleteKey(TEMP_EVENT_KEY);
            PlayerPrefs.Save();
        }
    }

    private void SaveSuspendDataLoadingScreen() 
    {
        // Snapshot for a pause during loading: fields not known yet are "NA", and completed and
        // activityLoaded are false.
        JSON json = new JSON();
        json.fields.Add("activity_id", GetActivity().ID);
        json.fields.Add("activity_type", GetActivity().Type);
        json.fields.Add("category_id", GetActivity()._categoryManager.ID);
        json.fields.Add("topic_id", GetActivity()._categoryManager._topicManager.ID);
        json.fields.Add("activityTime", "NA");
        json.fields.Add("childLevel", GetChildLevel());
        json.fields.Add("completed", false);
        json.fields.Add("totalObjectives", "NA");
        // During loading no stop is stamped yet, so the current span ends now.
        json.fields.Add("loadTime", formatTime(GetTotalLoadTime()));
        json.fields.Add("objectives", "NA");
        json.fields.Add("activityLoaded", false);

        PlayerPrefs.SetString(TEMP_EVENT_KEY, json.serialized);
        PlayerPrefs.Save();
    }

    private void SaveSuspendDataActivity() 
    {
        JSON json = new JSON();

        // The fields depend on activity type. Games read completion and objectives from
        // GameManager.instance, while videos and traceables use the completed field and "NA";
        // videos also send "NA" as child level. Any other type adds no fields, so an empty JSON is
        // stored.
        switch (GetActivity().Type)
        {
            case "game":
                json.fields.Add("activity_id", GetActivity().ID);
                json.fields.Add("activity_type", GetActivity().Type);
                json.fields.Add("category_id", GetActivity()._categoryManager.ID);
                json.fields.Add("topic_id", GetActivity()._categoryManager._topicManager.ID);
                json.fields.Add("activityTime", formatTime(GetTotalActivityTime()));
                json.fields.Add("childLevel", GetChildLevel());
                json.fields.Add("completed", GameManager.instance.IsLevelCompleted());
                json.fields.Add("totalObjectives", GameManager.instance.GetTotalObjectives());
                json.fields.Add("loadTime", formatTime(GetTotalLoadTime()));
                json.fields.Add("objectives", GameManager.instance.GetObjectivesInfo());
                json.fields.Add("activityLoaded", true);                
                break;
            case "video":
                json.fields.Add("activity_id", GetActivity().ID);
                json.fields.Add("activity_type", GetActivity().Type);
                json.fields.Add("category_id", GetActivity()._categoryManager.ID);
                json.fields.Add("topic_id", GetActivity()._categoryManager._topicManager.ID);
                json.fields.Add("activityTime", formatTime(GetTotalActivityTime()));
                json.fields.Add("childLevel", "NA");
                json.fields.Add("completed", completed);
                json.fields.Add("totalObjectives", "NA");
                json.fields.Add("loadTime", formatTime(GetTotalLoadTime()));
                json.fields.Add("objectives", "NA");
                json.fields.Add("activityLoaded", true);               
                break;
            case "traceable":
                json.fields.Add("activity_id", GetActivity().ID);
                json.fields.Add("activity_type", GetActivity().Type);
                json.fields.Add("category_id", GetActivity()._categoryManager.ID);
                json.fields.Add("topic_id", GetActivity()._categoryManager._topicManager.ID);
                json.fields.Add("activityTime", formatTime(GetTotalActivityTime()));
                json.fields.Add("childLevel", GetChildLevel());
                json.fields.Add("completed", completed);
                json.fields.Add("totalObjectives", "NA");
                json.fields.Add("loadTime", formatTime(GetTotalLoadTime()));
                json.fields.Add("objectives", "NA");
                json.fields.Add("activityLoaded", true);
                break;
        }

        PlayerPrefs.SetString(TEMP_EVENT_KEY, json.serialized);
        PlayerPrefs.Save();
    }
    #endregion
}
