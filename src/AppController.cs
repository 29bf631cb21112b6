/*
 * Keeps one controller alive across scene loads that owns a back-navigation stack of callbacks,
 * the topic list and the activities flattened from it, and the choice between the kids and
 * educators home scenes. Each frame Update checks Escape and, unless input is blocked, GoBack runs
 * the callback on top of the stack. Init seeds that stack with the application quit, so the last
 * back press quits. The static stack methods reach the stack through m_instance, so Start must
 * have run first. _readAllActivities must fill _activities before any lookup, and
 * ReadAvailableActivities then caches the recommended list that GetNextActivity and
 * GetNextActivityDownloaded walk.
 */
using com.adjust.sdk;
using Belsadex.Bravetor.Analytics;
using Belsadex.Bravetor.Core.Audio;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils = Belsadex.Bravetor.Analytics.Utils;

public class AppController : MonoBehaviour
{
    /// <summary>
    /// Set to Home by LoadHomeScene and handed out by GetAppScreen.
    /// </summary>
    public AppScreen appScreen;
    /// <summary>
    /// Searched by ID in GetTopic and flattened by _readAllActivities; GetLastTopic falls back to
    /// element 0, so this list needs at least one topic.
    /// </summary>
    public List<TopicMgr> _topics;

    public delegate void functionToExit();
    /// <summary>
    /// Raised at the end of ExitGame with the activity's completion flag, total play time and the
    /// fullScreen argument.
    /// </summary>
    public static event OnExitActivityDelegate OnExitActivity;
    public delegate void OnExitActivityDelegate(Boolean completed, double timePlayed, bool fullScreen);

    /// <summary>
    /// Index 0 is the top of the stack: AddBack inserts there and GoBack reads from there.
    /// </summary>
    private List<functionToExit> m_stack;
    /// <summary>
    /// While true, Escape is ignored by ManageInput, but GoBack can still be called directly.
    /// </summary>
    private bool inputBlocked;

    /// <summary>
    /// Every activity of every category of every topic, in topic then category order, hidden ones
    /// included.
    /// </summary>
    private List<ActivityInterface> _activities;
    /// <summary>
    /// Snapshot taken by ReadAvailableActivities; it does not change when recommendations change
    /// until that method runs again.
    /// </summary>
    private List<ActivityInterface> _availableActivities;
    /// <summary>
    /// Cache filled on the first successful GetPersistentDataPath call.
    /// </summary>
    private static string _persistentDataPath;
    
    private static AppController m_instance = null;
    
    public static AppController GetInstance ()
    {
        return m_instance;
    }

    /// <summary>
    /// The first instance survives scene loads; a later copy is destroyed without running Init
    /// or FBManager.Init.
    /// </summary>
    void Start()
    {
        if (m_instance == null)
        {
            m_instance = this;
            DontDestroyOnLoad(m_instance.gameObject);
        }
        else if (this != m_instance)
        {
            Destroy(gameObject);
            return;
        }
        Init();

        FBManager.Init();
    }

	void Update ()
    {
        ManageInput ();
    }

    /// <summary>
    /// Hides the wait screen shown by SwitchHomeMode once one of these three home scenes is active;
    /// any other scene leaves it showing.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        string currentSceneName = SceneManager.GetActiveScene().name;

        if (currentSceneName == "Home" || currentSceneName == "HomeExperiment" || currentSceneName == "Kids Mode")
        {
            WaitScreen.Hide();
        }
    }
    #region private methods

    private void Init()
    {
        // The first entry pushed sits at the bottom, so once every later handler is gone the back
        // key quits.
        m_stack = new List<functionToExit>();
        AddBack(ExitApplication);
    }

    public AppScreen GetAppScreen()
    {
        return appScreen;
    }
    public void ExitGame(bool fullScreen = true)
    {
        Screen.sleepTimeout = 300;

        // The timer is stopped and the completion flag and total time are read before OnExitGame
        // runs, so the event gets the values as they stood when the activity ended.
        ActivityRuntimeData.instance.StopActivityTime();
        bool completed = ActivityRuntimeData.instance.completed;
        double time = ActivityRuntimeData.instance.GetTotalActivityTime();
        ActivityRuntimeData.instance.OnExitGame();

        UtilSound.instance.StopAll();
        AudioEngine.StopAll();
        AudioEngine.instance.defaultFromBundle = false;
        ResourcesMgr.instance.UnloadBundles();
        // Restores the 2D gravity to Unity's default of -9.81 on the y axis.
        Physics2D.gravity = new Vector2(0.0f, -9.81f);
        if (OnExitActivity != null)
            OnExitActivity (completed, time, fullScreen);
    }

    /// <summary>
    /// Newest handler runs first; the same method may be pushed more than once.
    /// </summary>
    public static void AddBack (functionToExit method)
    {
        m_instance.m_stack.Insert (0, method);
        m_instance.printBack ("Add back");
    }
    /// <summary>
    /// Pops only when the given method is on top; if another handler is on top, nothing is removed.
    /// Delegate equality compares both method and target.
    /// </summary>
    public static void RemoveBack (functionToExit method)
    {
        if (m_instance.m_stack.Count == 0)
        {
            m_instance.printBack ("Back stack empty");
            return;
        }

        if (m_instance.m_stack[0] == method)
            m_instance.m_stack.RemoveAt (0);

        m_instance.printBack ("Remove back");
    }

    /// <summary>
    /// Pops up to number entries and stops early on an empty stack; zero or a negative count
    /// removes nothing.
    /// </summary>
    public static void RemoveBack (int number)
    {
        for (int i = 0; i < number; i++)
        {
            if (m_instance.m_stack.Count == 0)
                break;

            m_instance.m_stack.RemoveAt (0);
        }

        m_instance.printBack ("Remove i-back " + number);
    }

    /// <summary>
    /// This also removes the ExitApplication entry, but GoBack then quits anyway through its
    /// empty-stack check.
    /// </summary>
    public static void RemoveAllBacks()
    {
        if (m_instance.m_stack != null)
            m_instance.m_stack.Clear();
        m_instance.printBack("Remove all back");
    }

    public static void SetInputBlocked (bool value)
    {
        m_instance.inputBlocked = value;
    }

    /// <summary>
    /// The top handler is invoked but not popped, so it keeps running on every back press until
    /// something calls RemoveBack.
    /// </summary>
    public static void GoBack ()
    {
        if (m_instance.m_stack.Count == 0)
        {
            m_instance.ExitApplication ();
            return;
        }

        functionToExit method = m_instance.m_stack [0];
        method.Invoke ();

    }

    private void ManageInput()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !inputBlocked)
        {
            GoBack();
            return;
        }
    }

    void ExitApplication()
    {
        Application.Quit ();
    }

    void printBack(string action)
    {
    }
    #endregion

    #region Activity

    public ActivityInterface CurrentActivity
    {
        get
        {
            return ActivityPlaylistMgr.GetInstance().CurrentActivity;
        }
    }
    #endregion

    #region Get Topics
    /// <summary>
    /// Linear search returning the first topic with a matching ID, or null.
    /// </summary>
    public TopicMgr GetTopic (string id)
    {
        for (int i = 0; i < _topics.Count; i++)
        {
            TopicMgr topic = _topics[i];
            if (topic.ID == id)
                return topic;
        }
        return null;
    }
    #endregion

    #region Get Activity
    /// <summary>
    /// First match in the flattened list, or null; only valid after _readAllActivities.
    /// </summary>
    public ActivityInterface GetActivity (string activity_id)
    {
        return _activities.Find(obj => obj.ID == activity_id);
    }

    /// <summary>
    /// In kids mode with the History activities mode the history manager decides; otherwise the
    /// activity after the matching one in _availableActivities is returned. For [A, B, C], B gives
    /// C while C, or an activity not in the list, gives null.
    /// </summary>
    public ActivityInterface GetNextActivity(ActivityInterface activity)
    {
        ActivityInterface nextActivity = null;
        
        var kidsModeController = UIMgr.GetInstance().GetController<KidsModeController>();

        if (IsKidsMode() && (kidsModeController.GetActivitiesMode() == KidsModeController.ActivitiesMode.History))
        {
            nextActivity = ActivityHistoryMgr.GetInstance().GetNextActivity(activity);
        }
        else
        {
            for (int i = 0; i < _availableActivities.Count; i++)
            {
                if (_availableActivities[i].ID == activity.ID && i < (_availableActivities.Count - 1))
                {
                    nextActivity = _availableActivities[i + 1];
                }
            }
        }

        return nextActivity;
    }
    public ActivityInterface GetNextActivityDownloaded (ActivityInterface activity)
    {
        // Collects the current position (0 if the activity is not found) and the positions of all
        // downloaded activities, then returns the first downloaded one after the current position,
        // wrapping to the first downloaded. With downloaded positions 1 and 4, current 2 gives 4
        // and current 4 gives 1.
        List<int> downloadedIndex = new List<int> ();
        int actualIndex = 0;
        for (int i = 0; i < _availableActivities.Count; i++)
        {
            if (_availableActivities[i].ID == activity.ID)
                actualIndex = i;

            if (_availableActivities[i].IsDownloaded ())
                downloadedIndex.Add (i);
        }

        for (int i = 0; i < downloadedIndex.Count; i++)
        {
            if (actualIndex < downloadedIndex[i])
                return _availableActivities[downloadedIndex[i]];
        }

        return _availableActivities[downloadedIndex[0]];
    }

    /// <summary>
    /// Walks topic, then category, then activity; a miss at any level returns null.
    /// </summary>
    public ActivityInterface GetActivity (string topic_id, string category_id, string activity_id)
    {
        TopicMgr topic = GetTopic (topic_id);
        if (topic != null)
        {
            CategoryMgr category = topic.GetCategory (category_id);
            if (category != null)
            {
                return category.GetActivity (activity_id);
            }
        }
        return null;
    }


    /// <summary>
    /// Starts from the recommended list, keeps activities that are new and whose gift has not been
    /// given, and orders them by TimeActivating, largest first: times 5, 9, 7 come out as 9, 7, 5.
    /// </summary>
    public List<ActivityInterface> GetNewActivities ()
    {
        List<ActivityInterface> newActivities = GetActivities(true);
        newActivities.RemoveAll(obj => !obj.IsNew() || obj.GiftGiven);
        newActivities.Sort((x,y) => {
            if (x.TimeActivating == y.TimeActivating) return 0;
            return x.TimeActivating > y.TimeActivating ? -1 : 1;
        });
        return newActivities;
    }

    public void _readAllActivities()
    {
        // Rebuilt from scratch each call, so it reflects the current contents of _topics.
        _activities = new List<ActivityInterface>();
        for (int i = 0; i < _topics.Count; i++)
        {
            for (int j = 0; j < _topics[i].Categories.Count; j++)
            {
                for (int k = 0; k < _topics[i].Categories[j].Activities.Count; k++)
                {
                    _activities.Add(_topics[i].Categories[j].Activities[k]);
                }
            }
        }
    }

    public void ReadAvailableActivities()
    {
        _availableActivities = GetActivities(true);
    }
    
    /// <summary>
    /// With recommended set and a current child that has recommendations, the list follows
    /// recommendation order, using only IDs found in _activities and skipping hidden ones.
    /// Otherwise it copies every non-hidden activity. A missing child counts as having no
    /// recommendations.
    /// </summary>
    public List<ActivityInterface> GetActivities(bool recommended = true, bool withPrintables = false, bool removeDuplicates = true)
    {
        List<ActivityInterface> activities = new List<ActivityInterface>();

        Child child = RalrezoManager.GetInstance().user.getCurrentChild();
        List<string> recommendations = child != null ? child.recommendations : new List<string>();
        if (recommended && recommendations.Count > 0)
        {
            ActivityInterface activity = null;
            for (int i = 0; i < recommendations.Count; i++)
            {
                activity = GetActivity(recommendations[i]);
                if (activity != null && !activity.Hidden && !activities.Contains(activity))
                {
                    activities.Add(activity);
                }
            }
        }
        else
        {
            activities.AddRange(_activities);
            activities.RemoveAll(obj => obj.Hidden);
        }

        if (!withPrintables)
        {
            // Type comparison ignores case, so any capitalisation of printable is removed.
            activities.RemoveAll(obj => obj.Type.ToLower() == "printable");
        }

        if (removeDuplicates)
        {
            // Keeps the first activity for each ID and preserves order.
            List<ActivityInterface> finalList = new List<ActivityInterface>();

            bool duplicate = false;
            for (int i = 0; i < activities.Count; i++)
            {
                duplicate = finalList.Exists(obj => obj.ID == activities[i].ID);

                if (!duplicate)
                {
                    finalList.Add(activities[i]);
                }
            }

            activities = finalList;
        }

        return activities;
    }
    #endregion

    #region last topic shown
    public void SaveLastTopic (string topicID)
    {
        PlayerPrefs.SetString ("LAST_TOPIC", topicID);
    }
    /// <summary>
    /// Prefers the topic of the last saved activity, then a topic whose ID matches the saved
    /// LAST_TOPIC, and otherwise the first topic.
    /// </summary>
    public TopicMgr GetLastTopic ()
    {
        string last = PlayerPrefs.GetString ("LAST_TOPIC");
        TopicMgr topic = _topics [0];

        ActivityInterface activity = GetLastActivity();

        if (activity != null)
        {
            topic = activity.GetTopicMgr();
        }
        else
        {
            for (int i = 0; i < _topics.Count; i++)
            {
                TopicMgr t = _topics[i];
                if (t.ID == last)
                    topic = t;
            }
        }

        return topic;
    }
    #endregion

    #region Last Activity location
    public void SetLastActivity(ActivityInterface activity)
    {
        PlayerPrefs.SetString("LAST_ACTIVITY", activity.ID);
    }
    public ActivityInterface GetLastActivity()
    {
        // Returns null when no activity in _activities has the stored ID.
        string activityId = PlayerPrefs.GetString("LAST_ACTIVITY");
        return _activities.Find(obj => obj.ID == activityId);
    }
    #endregion

    /// <summary>
    /// Asks the current Android activity for the absolute path of its files directory through JNI,
    /// and uses Application.persistentDataPath if that comes back null. If a JNI call throws, the
    /// error is logged and an empty string is returned; since only a non-empty path is kept, the
    /// next call tries again.
    /// </summary>
    public static string GetPersistentDataPath ()
    {
        if (string.IsNullOrEmpty (_persistentDataPath))
        {
            string path = string.Empty;

            try
            {
                IntPtr mGetFilesDirMethodID = AndroidJNI.FindClass("android/content/ContextWrapper");
                IntPtr mGetFilesDir = AndroidJNIHelper.GetMethodID(mGetFilesDirMethodID, "getFilesDir", "()Ljava/io/File;");
                IntPtr filesDir;
                using (AndroidJavaClass unityPlayerClass
                    = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivityObject = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        filesDir = AndroidJNI.CallObjectMethod(currentActivityObject.GetRawObject(), mGetFilesDir, new jvalue[0]);
                        IntPtr fileClassPtr = AndroidJNI.FindClass("java/io/File");
                        IntPtr absoluteFile = AndroidJNIHelper.GetMethodID(fileClassPtr, "getAbsolutePath", "()Ljava/lang/String;");
                        path = AndroidJNI.CallStringMethod(filesDir, absoluteFile, new jvalue[0]);

                        if (path == null)
                        {
                            path = Application.persistentDataPath;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                DebugSystem.LogError("GetDownloadsDirPath", e.Message);
            }

            _persistentDataPath = path;
        }
        return _persistentDataPath;
    }

    /// <summary>
    /// Starts true, so the first LoadHomeScene opens the Kids Mode scene.
    /// </summary>
    private bool m_kidsModeActive = true;
    #region Home Mode
    /// <summary>
    /// Picks the home scene from the mode (educators mode may be replaced by the experiment scene),
    /// records the mode as a global analytics parameter and loads the scene only if it is not
    /// already active.
    /// </summary>
    public void LoadHomeScene()
    {
        appScreen = AppScreen.Home;
        string sceneName = "Kids Mode";
        if (!m_kidsModeActive)
        {
            sceneName = "EducatorsMode";

            if (RalrezoManager.GetInstance().experimentController.inExperiment("ScrollAtRight"))
                sceneName = "HomeExperiment";


            Belsadex.Bravetor.Analytics.Events.SetGlobalParam(Belsadex.Bravetor.Analytics.Events.Parameter.Mode, Events.Value.EducatorsMode);
        }
        else
        {
            Belsadex.Bravetor.Analytics.Events.SetGlobalParam(Belsadex.Bravetor.Analytics.Events.Parameter.Mode, Events.Value.KidsMode);
        }

        if (SceneManager.GetActiveScene().name != sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    public bool IsKidsMode()
    {
        return m_kidsModeActive;
    }

    public void SwitchHomeMode()
    {
        // The wait screen goes up and the current home UI is destroyed before the flag flips, so
        // LoadHomeScene picks the other mode's scene; OnLevelWasLoaded takes the wait screen down
        // for the scene names it checks.
        WaitScreen.Show();
        DestroyHomeMode();
        m_kidsModeActive = !m_kidsModeActive;
        LoadHomeScene();
    }

    public void ShowHomeMode()
    {
        UIMgr.GetInstance().GetController<IHome>().Show();
    }

    public void HideHomeMode()
    {
        UIMgr.GetInstance().GetController<IHome>().Hide();
    }

    public void DestroyHomeMode()
    {
        UIMgr.GetInstance().GetController<IHome>().Destroy();
    }
    #endregion
}
