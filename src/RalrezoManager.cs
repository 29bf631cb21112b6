/*
 * Persistent singleton MonoBehaviour that starts the API, user and request manager, drives the
 * event and request managers every frame, and tracks game sessions across app pauses. Pausing
 * stops the session and saves pending events. Resuming after a stop either restores the same
 * session, for a short pause or an anonymous user, or asks the server to renew it and starts a new
 * one. If renewal fails while online, it returns to the OnBoarding scene. It also loads GAF
 * animations and textures from the asset bundle, provides a lazily created world seed and adds up
 * flying time in seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GAF.Assets;
using Belsadex.Bravetor.Model;
using GAF.Core;
using System;
using GAFInternal.Assets;
using static Belsadex.Bravetor.Analytics.Events;

public class RalrezoManager : MonoBehaviour
{
    public enum SubscriptionSource {
        cover,
        world,
        curriculum,
        curriculumLesson,
        deepLink,
        lesson
    }

    /// <summary>
    /// Pauses shorter than this keep the current session.
    /// </summary>
    private const float INACTIVITY_MINUTES = 5f;

    private static RalrezoManager m_manager;

    public int m_lastTile = -1;
    private int m_seed = -1;

    private long timeInactiveApp = -1;
    private long timeStartSession = -1;

    [HideInInspector]
    public User user;
    [HideInInspector]
    public RalrezoRequestMgr ralrezoRequestMgr;
    [HideInInspector]
    public ExperimentController experimentController;

    public bool activeUser = false;

    public List<Hashtable> m_lessonsRaw;

    private void Awake()
    {
		// The first instance becomes the singleton and survives scene loads; any later instance
		// destroys its own GameObject.
		if(m_manager == null)
		{
			m_manager = this;
			DontDestroyOnLoad(m_manager);
		    Application.targetFrameRate = 60;

		    timeAcumFlying = 0.0;
		    RalrezoAPI.Initialize();
		    user = new User();
		    // Runs after the user is created; events read RalrezoManager's user when they are
		    // built.
		    RalrezoEventMgr.Initialize();
		    ralrezoRequestMgr = new RalrezoRequestMgr();
		} else if(this!=m_manager)
		{
			Destroy(gameObject);
		}
    }

    private void Start()
    {
        PushNotificationsMgr.GetInstance().Init();
    }

    public static RalrezoManager GetInstance()
    {
        return m_manager;
    }

    public static User User()
    {
        return m_manager.user;
    }

    /// <summary>
    /// Queues the callback on ralrezoRequestMgr, which Update polls through CheckRequests every
    /// frame. Calling before Awake has run throws a NullReferenceException, because m_manager is
    /// still null.
    /// </summary>
    public static void RunOnMainThread(IBaseCallback cb)
    {
        m_manager.ralrezoRequestMgr.AddCallback(cb);
    }

    public static void RunOnMainThread(Action cb)
    {
        BaseCallback callback = new BaseCallback(cb);

        m_manager.ralrezoRequestMgr.AddCallback(callback);
    }

    public int LastTile {

        get { return m_lastTile; }

        set { m_lastTile = value; }
    }

    public int Seed
    {

        get {
            // -1 marks an unset seed. The cast to int keeps the low 32 bits of the tick count.
            if (m_seed == -1)
            {
                m_seed = (int)System.DateTime.Now.Ticks;
                DebugSystem.Log("World Seed: " + m_seed);
            }
            return m_seed;
        }
    }

    void Update ()
    {
        // Time.deltaTime is in seconds, so RalrezoEventMgr's timers count seconds.
        RalrezoEventMgr.Update(Time.deltaTime);
        ralrezoRequestMgr.CheckRequests();
    }

    void OnDestroy()
    {
        stopSession();

        RalrezoEventMgr.ForceSave();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Ending the session records the moment in timeInactiveApp, and ForceSave writes pending
        // events to disk.
        if (pauseStatus)
        {
            bool flyingAux = flying;
            flying = flyingAux;
            stopSession();
            RalrezoEventMgr.ForceSave();
        }
        else
        {
            // timeInactiveApp is set only by sendEndSessionEvent and cleared by
            // renovateFromSuspension, so resume work runs only after a session was actually
            // stopped.
            if (flying) startFlying();
            if (timeInactiveApp != -1)
            {
                StartCoroutine(renovateFromSuspension());
            }
        }
    }

    private IEnumerator renovateFromSuspension()
    {
        // timeInactiveApp holds UtcNow ticks. A 7 minute pause gives 7 here and takes the renewal
        // branch.
        TimeSpan diff = System.DateTime.UtcNow - new DateTime(timeInactiveApp);
        timeInactiveApp = -1;

        DebugSystem.Log("INACTIVITY TIME: " + diff.TotalMinutes);

        // Anonymous users always restore the same session, whatever the pause length.
        if (diff.TotalMinutes < INACTIVITY_MINUTES || user.anonym) {
            yield return new WaitForEndOfFrame();
            restoreSession();
        }
        else
        {
            DebugSystem.Log("RENOVATE SESSION IN SERVER");
            bool renovated = false;
            bool finished = false;
            // The callback may arrive later; the loop below waits one frame at a time until it
            // sets finished.
            RalrezoAPI.getInstance().RenovateSession((result, response, errors) => {
                finished = true;
                renovated = result;
            });

            while (!finished)
                yield return new WaitForEndOfFrame();

            // A new session starts whether or not renewal succeeded.
            startSession();

            // When offline, the offline dialog's callback checks again and loads OnBoarding if
            // renewal failed and the connection has since returned.
            if (!NetworkMgr.GetInstance().HasInternetConnection()) {
                OfflineModeController.GetInstance().Show((success) =>
                {
                    if (!renovated && NetworkMgr.GetInstance().HasInternetConnection())
                    {
                        SceneManager.LoadScene("OnBoarding");
                    }
                });
            }

            if (!renovated && NetworkMgr.GetInstance().HasInternetConnection())
            {
                SceneManager.LoadScene("OnBoarding");
            }
        }
    }

    public Hashtable getLessonInfoRaw(string str)
    {
        // Linear search comparing each entry's "id" as text. It returns null when nothing matches,
        // and m_lessonsRaw must be set first.
        for (int i = 0; i < m_lessonsRaw.Count; i++)
        {
            string lessonID = m_lessonsRaw[i]["id"].ToString();
            if(lessonID == str)
            {
                return m_lessonsRaw[i];
            }
        }
        return null;
    }

	public void giveMeAnimationMovieClip(GameObject gameObject, string m_nameAsset){
		if(ResourcesMgr.instance.GetBundle( Bundle.Type.gaf ) != null)
		{
			GAFAnimationAsset m_animationAsset = ResourcesMgr.instance.LoadFromBundle<GAFAnimationAsset>(m_nameAsset, Bundle.Type.gaf);

			GAFBakedMovieClip animClip = gameObject.GetComponent<GAFBakedMovieClip>();

			animClip.initialize(m_animationAsset,0);
			animClip.usePlaceholder = false;
			// csf is set to the number of available csfs, or one fewer when there is more than one
			// and the screen is at most 1024 pixels wide: 3 csfs at 800 pixels gives 2.
			animClip.settings.csf = animClip.asset.csfs.Count;
			if (animClip.asset.csfs.Count>1&&Screen.width<=1024) {
				animClip.settings.csf = animClip.asset.csfs.Count - 1;
			}
			animClip.reload();
			animClip.setDefaultSequence(true);
		}
	}

	public void giveMeAnimationAnimator(GameObject gameObject, string m_nameAsset){
		if(ResourcesMgr.instance.GetBundle( Bundle.Type.gaf ) != null)
		{
			GAFAnimationAsset m_animationAsset = ResourcesMgr.instance.LoadFromBundle<GAFAnimationAsset>(m_nameAsset, Bundle.Type.gaf);

			if(m_animationAsset==null)
			{
				DebugSystem.LogError("Bundle_MissingAsset", "Missing in the bundle -> " + m_nameAsset);
			}

			GAFBakedAnimator animation = gameObject.GetComponent<GAFBakedAnimator>();
			animation.initialize(m_animationAsset,0);
			animation.usePlaceholder = false;
			animation.settings.csf = animation.asset.csfs.Count;
			if (animation.asset.csfs.Count>1&&Screen.width<=1024) {
				animation.settings.csf = animation.asset.csfs.Count - 1;
			}
			animation.reload();
		}
	}

    public GAFTexturesResourceInternal getResourceAnimation(string _ResourceName)
    {
        GAFTexturesResourceInternal m_Resource = null;
        // ".asset" is appended unless the name already contains it anywhere.
        if (!_ResourceName.Contains(".asset"))
        {
            _ResourceName += ".asset";
        }
        if (ResourcesMgr.instance.GetBundle(Bundle.Type.gaf) != null)
        {
            m_Resource = ResourcesMgr.instance.LoadFromBundle<GAFTexturesResourceInternal>(_ResourceName, Bundle.Type.gaf);
        }

        // Logs when either the bundle or the asset is missing; the caller gets null in both cases.
        if (m_Resource == null)
        {
            DebugSystem.LogError("Bundle_MissingAsset", "Missing in the bundle -> " + _ResourceName);
        }
        return m_Resource;
    }

    // ------------------------------------------------------------------

    private double timeAcumFlying;
    private long timeStartFlying;
    private bool flying;
    public void startFlying()
    {
        timeStartFlying = System.DateTime.Now.Ticks;
        flying = true;
    }

    public void stopFlying()
    {
        // Only an active flight adds time, so a second stopFlying does nothing.
        if (flying)
        {
            long timeFlying = System.DateTime.Now.Ticks - timeStartFlying;
            timeAcumFlying += formatTime(timeFlying);
            flying = false;
        }

    }

    public long formatTime(long time)
    {
        // Converts ticks to whole seconds, truncating: 25,000,000 ticks (2.5 s) gives 2.
        return (long)new TimeSpan(time).TotalSeconds;
    }

    //-----------------------------------------------------
    // Whole game session

    private bool sessionStarted = false;

    public void startSession()
    {
        // Repeated calls keep one session. Unlike restoreSession, this creates a new session ID
        // and resets event positions to 1.
        if (sessionStarted) return;
        RalrezoManager.GetInstance().user.GenerateNewSessionID();

        DebugSystem.Log("START SESSION");

        timeStartSession = System.DateTime.UtcNow.Ticks;
        sessionStarted = true;

        RalrezoEventMgr.resetPositionEvent();
        SessionEvents.SendSessionStart();
    }

    public void restoreSession()
    {
        // Keeps the existing session ID and event positions.
        if (sessionStarted) return;

        DebugSystem.Log("RENOVATE SESSION");

        timeStartSession = System.DateTime.UtcNow.Ticks;
        sessionStarted = true;

        SessionEvents.SendSessionRestore();
    }

    public void stopSession()
    {
        if (!sessionStarted) return;

        // In logoScene no stop event is sent and the session stays marked as started. The two
        // other branches both send the stop event and differ only in the log line.
        if (SceneManager.GetActiveScene().name != "logoScene")
        {
            GameObject gameManager = GameObject.Find("GameManager");
            if (gameManager || SceneManager.GetActiveScene().name == "LoadingScreen")
            {
                DebugSystem.Log("Stop Session in the middle of a Lesson or Loading Screen");

                sendEndSessionEvent();
            }
            else
            {
                sendEndSessionEvent();
            }
        }
    }

    void sendEndSessionEvent()
    {
        DebugSystem.Log("STOP SESSION");

        // The duration is wall-clock time since the last start or restore, in whole seconds.
        DateTime durationDate = new DateTime(timeStartSession);
        TimeSpan timeFlyingTotal = System.DateTime.UtcNow - durationDate;

        double durationGame = formatTime(timeFlyingTotal.Ticks);

        SessionEvents.SendSessionStop(durationGame.ToString());

        timeStartSession = -1;
        // Clearing sessionStarted lets startSession or restoreSession run again, and
        // timeInactiveApp starts the pause clock that resume reads.
        timeInactiveApp = System.DateTime.UtcNow.Ticks;
        sessionStarted = false;

        DebugSystem.Log("DURATION: " + durationGame);
    }

	SubscriptionSource m_subscriptionSource;
	public SubscriptionSource subscriptionSource{ 
		get { 
			return m_subscriptionSource; 
		}

		set { 
			m_subscriptionSource = value;
		}
	}

}
