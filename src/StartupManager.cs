/*
 * Runs app startup. On the Google platform it first checks Play Services, then registers the
 * video-end handler, starts plugins, starts the connection check and the config and localization
 * loads, and starts a session. When the video ends, VideoEnded waits until m_offline_state leaves
 * NONE, until both load flags are set, and until the splash is idle. It then branches into the
 * online flow, offline login, or offline without login. The online flow restores the session
 * (possibly through Facebook), sets up purchases, waits for Facebook, checks the minimum version
 * and loads either onboarding or home. Callbacks set shared fields, and coroutines poll them every
 * TIME_WAIT_WHILE seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Ionic.Zip;

using Facebook.Unity;
using Belsadex.Bravetor;
using OnBoarding = Belsadex.Bravetor.OnBoarding;

public class StartupManager : MonoBehaviour
{
    [Header("Scripts")]
    public SplashScreenMgr splashScreen;
    public OfflineModeController offlineController;
    public GameObject googleServicesErrorCanvas;
    public GameObject downloadVersionCanvas;
    public Canvas startupCover;
    public VideoController videoController;

    /// <summary>
    /// Set by the config load callbacks, or right away when a cached copy is used without waiting.
    /// WaitForConfigAndLanguage polls it together with languageDownloaded.
    /// </summary>
    private bool configDownloaded;
    private bool languageDownloaded;
    /// <summary>
    /// True only on the first launch after a version change. It forces remote reloads of config and
    /// localization, and LoadTopicMgr uses it to delete old bundles.
    /// </summary>
    private bool new_app_version;
    private bool m_showOnBoarding;

    /// <summary>
    /// Tri-state: null means a restore is pending, and true or false is its result. RestoreSession
    /// resets it to null before sending a request.
    /// </summary>
    private bool? m_sessionRestored = false;
    /// <summary>
    /// Poll interval, in seconds, used by every wait loop in this class.
    /// </summary>
    private float TIME_WAIT_WHILE = 0.5f;

    private enum OFFLINE_STATES
    {
        ONLINE,
        OFFLINE_CAN_LOGIN,
        OFFLINE_NO_LOGIN,
        NONE,
    };
    /// <summary>
    /// Stays NONE until checkInternetCallback runs; WaitForInternetStatus blocks on that change.
    /// </summary>
    private OFFLINE_STATES m_offline_state = OFFLINE_STATES.NONE;

    /// <summary>
    /// Calls Play Services' availability check through JNI on the current activity and compares the
    /// result with ConnectionResult.SUCCESS. On failure it logs the readable error string and shows
    /// the error canvas if one is assigned. Start calls this only on the Google platform.
    /// </summary>
    private bool CheckGoogleServicesInstallation()
    {
        DebugSystem.Log("Checking google services availability");
        bool AreGoogleServicesAvailable = false;
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass googleApiAvailability = new AndroidJavaClass("com.google.android.gms.common.GoogleApiAvailability");
        AndroidJavaObject googleApiAvailabilityObject = googleApiAvailability.CallStatic<AndroidJavaObject>("getInstance");
        int errorCode = googleApiAvailabilityObject.Call<int>("isGooglePlayServicesAvailable", currentActivity);

        AndroidJavaClass connectionResult = new AndroidJavaClass("com.google.android.gms.common.ConnectionResult");
        int SUCCESS = connectionResult.GetStatic<int>("SUCCESS");

        if (errorCode != SUCCESS)
        {
            string errorMessage = googleApiAvailabilityObject.Call<string>("getErrorString", errorCode);
            DebugSystem.LogError("Google_services_availability", errorMessage);
            if (googleServicesErrorCanvas != null)
            {
                googleServicesErrorCanvas.SetActive(true);
            }
            AreGoogleServicesAvailable = false;
        }
        else
        {
            AreGoogleServicesAvailable = true;
        }
        return AreGoogleServicesAvailable;
    }

    public void DownloadClick()
    {
        DebugSystem.Log("Checking Google Play Store");
        ExtMethods.OpenURL("https://play.google.com/store/apps/details?id=com.google.android.gms");
    }

    public void ExitClick()
    {
        Application.Quit ();
    }

    public void enableDownloadVersionCanvas()
    {
        downloadVersionCanvas.SetActive(true);
    }

    /// <summary>
    /// Sends a force-update analytics event, then opens the store URL for the current platform from
    /// the config's minimum-version entry. Any other platform opens nothing.
    /// </summary>
    public void DownloadNewVersionClick()
    {
        Belsadex.Bravetor.Analytics.Events.ForceUpdate.ForceUpdateClick(ConfigJSONReader.MinimunVersion.ToString("version"));
        switch (Config.platform)
        {
            case Config.Platform.Google:
                Application.OpenURL(ConfigJSONReader.MinimunVersion.ToString("urlAndroid"));
                break;
            case Config.Platform.IOs:
                Application.OpenURL(ConfigJSONReader.MinimunVersion.ToString("urlIOS"));
                break;
            case Config.Platform.Amazon:
                Application.OpenURL(ConfigJSONReader.MinimunVersion.ToString("urlAmazon"));
                break;
        }
    }

    /// <summary>
    /// Order matters: CheckNewAppVersion must run before DownloadConfigAndLocalization, which reads
    /// new_app_version. A Play Services failure ends startup here, with the error canvas as the
    /// only result.
    /// </summary>
    IEnumerator Start()
    {
        if(Config.platform == Config.Platform.Google && !CheckGoogleServicesInstallation()) {
            yield break;
        }

        // The callback starts VideoEnded, which drives everything after the intro.
        videoController.Show(true, delegate
        {
            StartCoroutine(VideoEnded());
        });

        CheckNewAppVersion();

        SubscribeToEvents();
        InitializePlugins();
        SetupEventGlobalParams();
     
        // The internet flag starts as true; the real connection state comes later, from
        // checkInternetCallback.
        NetworkMgr.GetInstance().SetInternetConnection(true);
        RalrezoAPI.getInstance().CheckStartConnection(checkInternetCallback);
               
        DownloadConfigAndLocalization();
        SendAppOpen();
        SendPlayerPrefEvent();
        

        RalrezoManager.GetInstance().startSession();
        // Playback starts only after all loads and the session start are in flight.
        StartCoroutine(videoController.Play());
    }

    private void CheckNewAppVersion()
    {
        // SE COMPRUEBA SI SE HA ACTUALIZADO LA APP (cambio de versión) Y POR TANTO LOS ARCHIVOS JSON YA NO SON VALIDOS PARA CARGAR LA INFORMACIÓN DESDE LOCAL
        new_app_version = PlayerPrefs.GetString("LAST_APP_VERSION") != ContextAPI.versionCode;
        // The current version is stored right after the comparison, so the next launch sees no
        // change.
        PlayerPrefs.SetString("LAST_APP_VERSION", ContextAPI.versionCode);
    }

    /// <summary>
    /// The waits run in order: connection state, then config and localization, then the splash
    /// animation. Only after them is the paywall created and a flow chosen.
    /// </summary>
    IEnumerator VideoEnded()
    {
        splashScreen.Init();
        yield return StartCoroutine(WaitForInternetStatus());
        yield return StartCoroutine(WaitForConfigAndLanguage());

        // Wait until splash animation is over
        while(splashScreen.IsBusy()) {
            yield return new WaitForEndOfFrame();
        }

        PaywallManager.CreatePaywall();

        // NONE cannot reach this point, since WaitForInternetStatus returns only after the state
        // changes.
        switch(m_offline_state) {
            case OFFLINE_STATES.ONLINE:
                StartCoroutine(OnlineMode());
                break;
            case OFFLINE_STATES.OFFLINE_CAN_LOGIN:
                OfflineCanLogin();
                break;
            case OFFLINE_STATES.OFFLINE_NO_LOGIN:
                OfflineNoLogin();
                break;
        }
    }

    IEnumerator WaitForInternetStatus()
    {
        while(m_offline_state == OFFLINE_STATES.NONE) {
            yield return new WaitForSeconds(TIME_WAIT_WHILE);
        }
    }

    private void InitializePlugins()
    {
        DebugSystem.Init();
        Fabric.Crashlytics.Crashlytics.SetDebugMode(Config.DevEnv());
        AdjustMgr.GetInstance().Init();
        ReferralMgr.GetInstance();
    }

    private void SetupEventGlobalParams()
    {
        Belsadex.Bravetor.Analytics.Events.SetGlobalParam(Belsadex.Bravetor.Analytics.Events.Parameter.Mode, Belsadex.Bravetor.Analytics.Events.Value.App_Open);
    }

    /// <summary>
    /// The push ID is sent only when the push source is not "Organic"; otherwise an empty string is
    /// sent.
    /// </summary>
    private void SendAppOpen()
    {
        string pushID = String.Empty;
        string source = PushNotificationsMgr.GetInstance().sourcePushNotification;
        if (source != "Organic")
        {
            pushID = PushNotificationsMgr.GetInstance().PushID;
        }

        string deeplink_id = DeepLinkMgr.GetInstance().GetParam("deeplink_id", String.Empty);

        Belsadex.Bravetor.Analytics.Events.Startup.SendAppOpen(source, pushID, deeplink_id);
    }

    /// <summary>
    /// Replays one analytics event saved in PlayerPrefs by queuing it and then deleting the key, so
    /// it is sent once. An empty stored string is not queued and leaves the key in place.
    /// </summary>
    private void SendPlayerPrefEvent()
    {
        if (PlayerPrefs.HasKey(ActivityRuntimeData.TEMP_EVENT_KEY))
        {
            string jsonSerialized = PlayerPrefs.GetString(ActivityRuntimeData.TEMP_EVENT_KEY);
            if (!string.IsNullOrEmpty(jsonSerialized))
            {
                JSON jsonEvent = new JSON();
                jsonEvent.serialized = jsonSerialized;
                RalrezoEventMgr.EnqueueEvent(jsonEvent);
                PlayerPrefs.DeleteKey(ActivityRuntimeData.TEMP_EVENT_KEY);
                DebugSystem.Log("(Saved Lesson Play) Event => " + jsonEvent.serialized);
            }
        }
    }

    private void SubscribeToEvents()
    {
        DebugSystem.OnLogError += Belsadex.Bravetor.Analytics.Events.Logs.SendLogError;
    }

    /// <summary>
    /// On failure, the state becomes OFFLINE_CAN_LOGIN if an offline login succeeds and
    /// OFFLINE_NO_LOGIN if not. On success it becomes ONLINE. txt and errors are not read.
    /// </summary>
    private void checkInternetCallback(bool success, string txt, int[] errors)
    {
        if (!success)
        {
            if (RalrezoAPI.getInstance().LoginOffline())
            {
                m_offline_state = OFFLINE_STATES.OFFLINE_CAN_LOGIN;
            }
            else 
            {
                m_offline_state = OFFLINE_STATES.OFFLINE_NO_LOGIN;
            }
        }
        else
        {
            m_offline_state = OFFLINE_STATES.ONLINE;
        }
    }

    /// <summary>
    /// For both config and localization, a local copy is used when the reader allows it and the app
    /// version has not changed. For localization, the device language must also be unchanged.
    /// Otherwise reloadFile runs and only its callback sets the flag. With waitForDownload false,
    /// the local path sets the flag at once; with true, only the callback does.
    /// </summary>
    void DownloadConfigAndLocalization(bool waitForDownload = false)
    {
        // Clearing both flags makes WaitForConfigAndLanguage block until this round finishes.
        configDownloaded = false;
        languageDownloaded = false;
        ConfigJSONReader.getInstance().Start(RalrezoManager.GetInstance());

        bool load_local_file = ConfigJSONReader.getInstance().LoadLocal && !new_app_version;
        if(load_local_file) {
            ConfigJSONReader.getInstance().downloadFile(delegate(bool downloadResult) 
            {
                if(waitForDownload) {
                    configDownloaded = true;
                }
                // Each reader is stopped in its completion callback, on both load paths.
                ConfigJSONReader.getInstance().Stop();
            });
            if(!waitForDownload) {
                configDownloaded = true;
            }
        } else {
            ConfigJSONReader.getInstance().reloadFile(delegate(bool result) 
            {
                configDownloaded = true;
                ConfigJSONReader.getInstance().Stop();
            });
        }

        LocalizationJSONReader.getInstance().Start(RalrezoManager.GetInstance());

        load_local_file = LocalizationJSONReader.getInstance().LoadLocal && !Localization.HasDeviceISOChanged() && !new_app_version;
        if (load_local_file)
        {
            LocalizationJSONReader.getInstance().downloadFile(delegate(bool downloadResult)
            {
                if (waitForDownload)
                {
                    languageDownloaded = true;
                }
                LocalizationJSONReader.getInstance().Stop();
            });

            if (!waitForDownload)
            {
                languageDownloaded = true;
            }
        }
        else
        {
            LocalizationJSONReader.getInstance().reloadFile(delegate(bool result)
            {
                languageDownloaded = true;
                LocalizationJSONReader.getInstance().Stop();
            });
        }
    }

    /// <summary>
    /// Waits for config, then localization, and resets the event context only after both are
    /// loaded.
    /// </summary>
    private IEnumerator WaitForConfigAndLanguage()
    {
        while (!configDownloaded)
        {
            yield return new WaitForSeconds(TIME_WAIT_WHILE);
        }

        while (!languageDownloaded)
        {
            yield return new WaitForSeconds(TIME_WAIT_WHILE);
        }

        DebugSystem.Log("Config and Localization downloaded");

        //Once we have config need to update the context params
        RalrezoEventMgr.ResetContext();
    }

    /// <summary>
    /// RestoreSession finishes before anything else. LoadTopicMgr is started without waiting. IAP
    /// Init runs before InitOnline. If the minimum-version check fails, CheckMinimumVersion shows
    /// the update canvas and no scene is loaded.
    /// </summary>
    private IEnumerator OnlineMode()
    {
        yield return StartCoroutine(RestoreSession());
        StartCoroutine(LoadTopicMgr());

        RalrezoManager.GetInstance().GetComponent<RalrezoIAP>().Init();
        RalrezoManager.GetInstance().GetComponent<RalrezoIAP>().InitOnline();

        yield return StartCoroutine(InitializeFB());

        if (CheckMinimumVersion())
        {
            StartCoroutine(CalculateNextScene());
        }
    }

    private IEnumerator InitializeFB()
    {
        //Wait until Facebook is initialized
        while (!FBManager.isInitialized())
        {
            yield return new WaitForSeconds(TIME_WAIT_WHILE);
        }

        DebugSystem.Log("FACEBOOK LOGGED => " + FBManager.isLogged());
    }

    /// <summary>
    /// Topic setup reads the loaded config, so it must run after WaitForConfigAndLanguage.
    /// </summary>
    private IEnumerator LoadTopicMgr()
    {
        TopicMgr.instantiate(ConfigJSONReader.getTopics());

        if (new_app_version)
        {
            AutomatedAssetBundleDestroy.DeleteOldBundles(ContextAPI.versionCode);
        }

        ResourcesMgr.instance.CleanDownloaderManagerUnusedAssets();

        yield return 0;
    }

    /// <summary>
    /// For subscribed users, the connection flag is set to false and OnlineMode runs while the
    /// state stays OFFLINE_CAN_LOGIN. RestoreSession then skips all server calls and leaves
    /// m_sessionRestored null. CalculateNextScene skips its wait because there is no connection,
    /// and loads home.
    /// </summary>
    private void OfflineCanLogin()
    {
        DebugSystem.Log("I can log in offline");
        Belsadex.Bravetor.Analytics.Events.Offline.SendLoginOffline();
        
        if (RalrezoManager.GetInstance().user.Subscribed) {

            NetworkMgr.GetInstance().SetInternetConnection(false);

            StartCoroutine(OnlineMode());
        } else {
            // When the callback's flag is false, the state is forced to ONLINE and the online flow
            // runs. When it is true, the config and localization download is retried.
            offlineController.Show((online) => {
                if(!online) {
                    m_offline_state = OFFLINE_STATES.ONLINE;
                    StartCoroutine(OnlineMode());
                } else {
                    StartCoroutine(RetryDownloadConfigAndLocalization());
                }
            });
        }
    }

    private void OfflineNoLogin()
    {
        // A retry happens only when the flag is false; true ends this path here.
        offlineController.ShowNoInternet((still_offline) => {
            if(!still_offline) {
                StartCoroutine(RetryDownloadConfigAndLocalization());
            }
        });
    }

    /// <summary>
    /// Loads again with waitForDownload true, so only real callbacks set the flags, then checks
    /// whether both readers hold data. If either is empty, the offline UI for the current state is
    /// shown again. Otherwise the state becomes ONLINE and the online flow starts.
    /// </summary>
    private IEnumerator RetryDownloadConfigAndLocalization()
    {
        DownloadConfigAndLocalization(true);
        yield return StartCoroutine(WaitForConfigAndLanguage());
        //Need to check if any local data has been downloaded

        bool config_loaded = !ConfigJSONReader.getInstance().IsEmpty();
        bool localization_loaded = !LocalizationJSONReader.getInstance().IsEmpty();
        if(!config_loaded || !localization_loaded) {
            if (m_offline_state == OFFLINE_STATES.OFFLINE_CAN_LOGIN)
            {
                OfflineCanLogin();
            } else
            {
                OfflineNoLogin();
            }
        } else {
            m_offline_state = OFFLINE_STATES.ONLINE;
            StartCoroutine(OnlineMode());
        }
    }

    IEnumerator RestoreSession()
    {
        m_sessionRestored = null;
        // After child creation, the session result is set and the current child is loaded on
        // success.
        onResultRequest onCreateChild = delegate(bool success, string txt, int[] errors)
        {
            m_sessionRestored = success;
            if(success) RalrezoManager.GetInstance().user.loadCurrentChild();
        };
        // If renewal succeeds but the user has no children, an anonymous child is created first
        // and the result waits for that call. Otherwise the renewal's own success is the result.
        onResultRequest restoreSessionResponse = delegate(bool success, string txt, int[] errors)
        {
            if (!RalrezoManager.GetInstance().user.hasChildren() && success)
            {
                RalrezoAPI.getInstance().CreateChild(RalrezoManager.GetInstance().user, Child.getAnonymousChild(), onCreateChild);
            }
            else
            {
                m_sessionRestored = success;
            }
        };

        if(m_offline_state == OFFLINE_STATES.ONLINE) {
            //STEP 1: IF THE SESSION IS SAVED, WE LOGIN ALWAYS WITH THIS SESSION.
            RalrezoAPI.getInstance().RenovateSession(restoreSessionResponse);
            // Polls until one of the callbacks above writes true or false.
            while(m_sessionRestored == null) {
                yield return new WaitForSeconds(TIME_WAIT_WHILE);
            }

            //STEP 2: IF THE SESSION IS NOT SAVED AND THE USER IS LOGGED IN FACEBOOK, WE LOGIN AGAIN THE USER.
            if (!(bool)m_sessionRestored && m_sessionRestored != null && FBManager.isLogged())
            {
                // A Facebook login is tried only when the restore ended false and Facebook reports
                // a logged-in user.
                yield return StartCoroutine(LoginWithFacebook());
            }
        }

        // Attribution and experiment data are saved in every state, including offline.
        RalrezoManager.GetInstance().user.SaveAttributionData();

        // Save the experiment for analytics purpose
        RalrezoManager.GetInstance().user.calculateExperimentID();
    }

    /// <summary>
    /// Compares the dot-separated parts from left to right, and the first differing part decides.
    /// Minimum 2.3.0 against app 2.10 passes, because 10 &gt; 3. Minimum 2.3.1 against app 2.3
    /// blocks, because the missing part counts as 0. Equal versions pass, and app parts beyond the
    /// minimum's length are ignored. An empty minimum passes with an error logged.
    /// </summary>
    private bool CheckMinimumVersion()
    {
        bool canContinueWithPlay = true;
        string minimun_version = ConfigJSONReader.MinimunVersion.ToString("version");
        if(!string.IsNullOrEmpty(minimun_version))
        {
            string app_version = ContextAPI.versionCode;

            string[] arrVersions = minimun_version.Split(".".ToCharArray());
            string[] arrVersionApp = app_version.Split(".".ToCharArray());

            // Loops over the minimum version's parts, and an app version part that is missing
            // counts as zero. A part that is not a number makes int.Parse throw.
            for (int i = 0; i < arrVersions.Length; i++)
            {
                float actual_version = (float)int.Parse(arrVersions[i]);
                float app_version_number = i < arrVersionApp.Length ? (float)int.Parse(arrVersionApp[i]) : 0f;
                if (actual_version > app_version_number)
                {
                    canContinueWithPlay = false;
                    break;
                }
                else if (app_version_number > actual_version)
                {
                    canContinueWithPlay = true;
                    break;
                } 
            }
            if(!canContinueWithPlay)
            {
                // Blocking shows the download canvas and sends an analytics event; the caller then
                // loads no scene.
                enableDownloadVersionCanvas();

                Belsadex.Bravetor.Analytics.Events.ForceUpdate.ForceUpdateDisplay(minimun_version);
            }
        } else {
            canContinueWithPlay = true;
            DebugSystem.LogError("CheckMinimumVersion", "There is no minimum version defined in Config");
        }
        return canContinueWithPlay;
    }

    /// <summary>
    /// Sends the Facebook token and the saved anonymous ID, then polls until the response callback
    /// sets responseFromServer.
    /// </summary>
    IEnumerator LoginWithFacebook()
    {
        bool responseFromServer = false;
        onResultRequest onCreateChild = delegate(bool success, string txt, int[] errors)
        {
            if (success)
            {
                RalrezoManager.GetInstance().user.loadCurrentChild();
            }
        };
        onResultRequest loginResponse = delegate(bool success, string txt, int[] errors)
        {
            string test = "automatic_fb_login";
            if (success)
            {
                // For a returning Facebook user, an anonymous child is requested if none exists
                // (without waiting for it), and the session is marked restored. Otherwise a child
                // is created from the saved Facebook child, post-onboarding is forced, and the
                // session stays false, so onboarding is shown.
                if (FBManager.userAllreadyLogged())
                {
                    if (!RalrezoManager.GetInstance().user.hasChildren() && success)
                    {
                        RalrezoAPI.getInstance().CreateChild(RalrezoManager.GetInstance().user, Child.getAnonymousChild(), onCreateChild);
                    }
                    m_sessionRestored = success;
                    Belsadex.Bravetor.Analytics.Events.OnBoardingLogin.SendLoginResult("fb", "true", "fb", string.Empty, test);
                }
                else
                {
                    Child child = FBManager.getSavedChild();
                    RalrezoAPI.getInstance().CreateChild(RalrezoManager.GetInstance().user, child, onCreateChild);
                    OnBoarding.OnBoardingManager.ForceFlow = OnBoarding.Flow.PostOnBoarding;
                    m_sessionRestored = false;
                    Belsadex.Bravetor.Analytics.Events.OnBoardingSignup.SendSignupResult("fb", "true", test, string.Empty);
                }
            }
            else
            {
                // A failed login sends only a signup-failure event and leaves m_sessionRestored as
                // it was.
                Belsadex.Bravetor.Analytics.Events.OnBoardingSignup.SendSignupResult("fb", "false", test, OnBoarding.OnBoardingHelper.ServerResponseToString(errors));
            }
            // Set in every branch so the polling loop below ends.
            responseFromServer = true;
        };

        string anonymousID = FBManager.getSavedAnonymousID();
        DebugSystem.Log("login called");
        RalrezoAPI.getInstance().LoginWithFb(FBManager.getAuthToken(), anonymousID, loginResponse);
        while (!responseFromServer)
        {
            yield return new WaitForSeconds(TIME_WAIT_WHILE);
        }
    }

    /// <summary>
    /// With no connection it goes straight home. With a connection it waits for the session result.
    /// A restored session goes home, unless the user is not subscribed and the "ShowPostOnboarding"
    /// pref is "True", in which case the post-onboarding flow is shown. A session that was not
    /// restored goes to onboarding.
    /// </summary>
    private IEnumerator CalculateNextScene()
    {
        bool hasInternet = NetworkMgr.GetInstance().HasInternetConnection();

        m_showOnBoarding = false;
        if (hasInternet)
        {
            while (m_sessionRestored == null) {
                yield return new WaitForSeconds(TIME_WAIT_WHILE);
            }

            if (m_sessionRestored != null && (bool)m_sessionRestored)
            {
                if (!RalrezoManager.User().Subscribed && PlayerPrefs.GetString("ShowPostOnboarding") == "True")
                {
                    OnBoarding.OnBoardingManager.ForceFlow = OnBoarding.Flow.PostOnBoarding;
                    m_showOnBoarding = true;
                }
            }
            else
            {
                m_showOnBoarding = true;
            }
        }

        if (m_showOnBoarding)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("OnBoarding");
        }
        else
        {
            AppController.GetInstance().LoadHomeScene();
        }

        yield return 0;
    }
}
