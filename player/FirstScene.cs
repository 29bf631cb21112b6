// The start: plays the engine's part for the app's first scene (Unity's player and scene files are not available here).
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// Builds the objects of the app's first scene ("logoScene", the name RalrezoManager checks) with the
	/// game's own components, in the order the code needs: AutomatizerInit and StandaloneInit wake first
	/// (RalrezoManager.Awake reads their settings), RalrezoIAP sits on "RalrezoManager" before that object
	/// wakes (RalrezoAPI.Initialize looks it up), and Localization, RalrezoManager and AppController start
	/// before StartupManager (it reads the device language and the AppController instance).
	/// </summary>
	public static class FirstScene
	{
		public const string Name = "logoScene";

		/// <summary>Starts the engine over in the first scene and builds its objects; returns the StartupManager.</summary>
		public static StartupManager Build()
		{
			EngineLoop.Reset(Name);
			Scenes.Install();
			BuildManagers();
			DebugPanel.Build();

			GameObject root = new GameObject("StartupManager");
			root.SetActive(false);
			StartupManager startup = root.AddComponent<StartupManager>();
			startup.startupCover = Child(root, "Startup Cover").AddComponent<Canvas>();
			startup.videoController = BuildVideo(root);
			startup.splashScreen = BuildSplash(root);
			startup.offlineController = BuildOffline();

			GameObject services = Child(root, "Google Services Error Canvas");
			services.AddComponent<Canvas>();
			Click(Child(services, "Download Button"), startup.DownloadClick);
			Click(Child(services, "Exit Button"), startup.ExitClick);
			services.SetActive(false);
			startup.googleServicesErrorCanvas = services;

			GameObject version = Child(root, "Download Version Canvas");
			version.AddComponent<Canvas>();
			Click(Child(version, "Download Button"), startup.DownloadNewVersionClick);
			version.SetActive(false);
			startup.downloadVersionCanvas = version;

			root.SetActive(true);
			return startup;
		}

		/// <summary>The scene's managers without StartupManager: the settings, Localization, RalrezoManager (with RalrezoIAP), AppController, the AudioEngine and UtilSound (kept across scenes).</summary>
		public static void BuildManagers()
		{
			new GameObject("AutomatizerInit").AddComponent<AutomatizerInit>();
			new GameObject("StandaloneInit").AddComponent<StandaloneInit>();
			new GameObject("Localization").AddComponent<Localization>();

			GameObject ralrezo = new GameObject("RalrezoManager");
			ralrezo.SetActive(false);
			ralrezo.AddComponent<RalrezoIAP>();
			ralrezo.AddComponent<RalrezoManager>();
			ralrezo.SetActive(true);

			new GameObject("AppController").AddComponent<AppController>();

			// The app's sounds come from Resources; only a lesson points the engine at its bundles.
			GameObject audio = new GameObject("AudioEngine");
			audio.SetActive(false);
			audio.AddComponent<Belsadex.Bravetor.Core.Audio.AudioEngine>().defaultFromBundle = false;
			audio.SetActive(true);

			// UtilSound with its two sources (AppController.ExitGame stops it).
			GameObject sound = new GameObject("UtilSound");
			sound.SetActive(false);
			sound.AddComponent<AudioSource>();
			Child(sound, "Second Source").AddComponent<AudioSource>();
			sound.AddComponent<UtilSound>();
			sound.SetActive(true);
		}

		static VideoController BuildVideo(GameObject root)
		{
			GameObject video = Child(root, "Intro Video");
			MediaPlayerCtrl player = video.AddComponent<MediaPlayerCtrl>();
			player.m_bAutoPlay = false;
			VideoController controller = video.AddComponent<VideoController>();
			controller.mediaPlayerCtrl = player;
			return controller;
		}

		static SplashScreenMgr BuildSplash(GameObject root)
		{
			GameObject splash = Child(root, "Splash Screen");
			splash.AddComponent<Canvas>();
			SplashScreenMgr mgr = splash.AddComponent<SplashScreenMgr>();
			mgr.canvasGroup = splash.AddComponent<CanvasGroup>();
			mgr.canvasGroup.alpha = 0f;
			mgr.backgroundSolid = Child(splash, "Background Solid").AddComponent<Image>();
			mgr.background = Child(splash, "Background").AddComponent<Image>();
			mgr.logo = Child(splash, "Logo").AddComponent<Image>();
			return mgr;
		}

		/// <summary>
		/// The offline dialog, a root object (it keeps itself with DontDestroyOnLoad): a hidden canvas with one
		/// page per OfflineModeView.Page and their buttons.
		/// </summary>
		static OfflineModeController BuildOffline()
		{
			GameObject offline = new GameObject("Offline");
			offline.SetActive(false);
			OfflineModeView view = offline.AddComponent<OfflineModeView>();
			OfflineModeController controller = offline.AddComponent<OfflineModeController>();
			controller.m_view = view;
			view.canvas = offline.AddComponent<Canvas>();
			view.canvas.enabled = false;

			view.error1Screen = Child(offline, "Error1");
			Click(Child(view.error1Screen, "Start Trial Button"), controller.Action_StartOfflineTrial);
			Click(Child(view.error1Screen, "Go Premium Button"), controller.Action_GoPremium);
			view.error2Screen = Child(offline, "Error2");
			Retry(Child(view.error2Screen, "Retry Button"), controller);
			view.error3Screen = Child(offline, "Error3");
			Retry(Child(view.error3Screen, "Retry Button"), controller);
			view.errorPaymentScreen = Child(offline, "ErrorPayment");
			view.errorPaymentScreen.SetActive(false);
			GameObject premium = Child(view.errorPaymentScreen, "Go Premium Button");
			Click(premium, controller.Action_NotSure);
			premium.AddComponent<OfflineLocalization>().premiumButton = Child(premium, "Text").AddComponent<Text>();
			view.error1Screen.SetActive(false);
			view.error2Screen.SetActive(false);
			view.error3Screen.SetActive(false);
			offline.SetActive(true);
			return controller;
		}

		static void Retry(GameObject go, OfflineModeController controller)
		{
			Button button = go.AddComponent<Button>();
			button.onClick.AddListener(delegate { controller.Action_RetryConnection(button); });
		}
	}
}
