using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Belsadex.Bravetor.OnBoarding;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The start. Each launch is the player's: FirstScene.Build, then the engine loop through
	/// StartupManager until the app loads its next scene.
	/// </summary>
	[Collection("engine")]
	public class StartupTests : EngineTest
	{
		private readonly Backend.Server server;

		public StartupTests()
		{
			server = BackendFixture.Server;
		}

		public override void Dispose()
		{
			server.MinimumVersion = null;
			ServerUp();
			OnBoardingManager.ForceFlow = Flow.None;
			base.Dispose();
		}

		// ---------------------------------------------------------------- helpers

		private static string Scene()
		{
			return SceneManager.GetActiveScene().name;
		}


		/// <summary>
		/// What a new process would start without: the data folder AppController keeps (each test has its own)
		/// and the config and translation readers, which load their cached files when first made.
		/// </summary>
		private static StartupManager StartApp()
		{
			FreshProcess();
			return FirstScene.Build();
		}

		/// <summary>Starts the app as the player does and runs it until it leaves the first scene.</summary>
		private static StartupManager Launch(string expectedScene)
		{
			StartupManager startup = StartApp();
			Assert.Equal(FirstScene.Name, Scene());
			Assert.True(Until(() => Scene() != FirstScene.Name) && Scene() == expectedScene,
				"in " + Scene() + " (expected " + expectedScene + "); log:\n" + string.Join("\n", EngineLoop.LogEntries));
			return startup;
		}

		/// <summary>An email sign-up against the stand-in, as onboarding makes it; leaves the session saved.</summary>
		private static string SignUp()
		{
			string email = Guid.NewGuid().ToString("N") + "@example.com";
			bool? ok = null;
			RalrezoAPI.getInstance().CreateAndLoginUser(email, string.Empty, "Parent", RalrezoManager.User().anonymousID,
				(success, txt, codes) => ok = success);
			Assert.True(Until(() => ok.HasValue) && ok.Value, "sign-up");
			return email;
		}

		private void ServerDown()
		{
			server.Stop();
		}

		/// <summary>Back on the same port: RalrezoAPI's URLs are fixed once per process.</summary>
		private void ServerUp()
		{
			server.Start();
		}

		// ---------------------------------------------------------------- 1. new install

		[Fact]
		public void NewInstallDownloadsConfigAndGoesToOnboarding()
		{
			StartupManager startup = StartApp();
			MediaPlayerCtrl video = startup.videoController.mediaPlayerCtrl;
			bool videoPlayed = false, splashShown = false;
			Assert.True(Until(() =>
			{
				videoPlayed |= video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING;
				splashShown |= startup.splashScreen.IsBusy();
				return Scene() != FirstScene.Name;
			}));

			Assert.Equal("OnBoarding", Scene());
			Assert.Contains("Log: Checking google services availability", EngineLoop.LogEntries);
			Assert.False(startup.googleServicesErrorCanvas.activeSelf);
			Assert.True(videoPlayed);
			Assert.False(startup.videoController.gameObject.activeSelf);
			Assert.True(splashShown);
			Assert.Contains("Log: Config and Localization downloaded", EngineLoop.LogEntries);
			Assert.False(ConfigJSONReader.getInstance().IsEmpty());
			Assert.False(LocalizationJSONReader.getInstance().IsEmpty());
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Config", "config")));
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Localization", Localization.appLocale)));
			Assert.Equal(ContextAPI.versionCode, PlayerPrefs.GetString("LAST_APP_VERSION"));
			Assert.False(User.IsUserInPlayerprefs());
			Assert.Equal(Flow.None, OnBoardingManager.ForceFlow);
		}

		// ---------------------------------------------------------------- 2. returning user

		[Fact]
		public void ReturningUserIsRestoredAndGoesHome()
		{
			Launch("OnBoarding");
			string email = SignUp();

			// Relaunch: the saved session is renewed; the user has no child, so an anonymous one is made.
			Launch("Kids Mode");
			Assert.Equal(email, RalrezoManager.User().email);
			Assert.True(RalrezoManager.User().hasChildren());
			Assert.True(AppController.GetInstance().IsKidsMode());

			// Unsubscribed with the post-onboarding flag on: back to onboarding, in its post-onboarding flow.
			PlayerPrefs.SetString("ShowPostOnboarding", "True");
			Launch("OnBoarding");
			Assert.Equal(email, RalrezoManager.User().email);
			Assert.False(RalrezoManager.User().Subscribed);
			Assert.Equal(Flow.PostOnBoarding, OnBoardingManager.ForceFlow);
		}

		// ---------------------------------------------------------------- 3. server down

		[Fact]
		public void ServerDownShowsTheOfflinePopupAndRetryGoesOn()
		{
			ServerDown();
			StartupManager startup = StartApp();
			OfflineModeView view = startup.offlineController.m_view;
			Assert.True(Until(() => view.error3Screen.activeSelf), "offline popup");
			Assert.True(view.canvas.enabled);
			Assert.Equal(FirstScene.Name, Scene());

			// A retry while the server is still down leaves the popup up.
			Button retry = view.error3Screen.GetComponentInChildren<Button>();
			retry.onClick.Invoke();
			Assert.True(Until(() => retry.interactable));
			Assert.True(view.error3Screen.activeSelf);
			Assert.Equal(FirstScene.Name, Scene());

			ServerUp();
			retry.onClick.Invoke();
			Assert.True(Until(() => Scene() != FirstScene.Name));
			Assert.Equal("OnBoarding", Scene());
			Assert.False(view.canvas.enabled);
			Assert.False(ConfigJSONReader.getInstance().IsEmpty());
		}

		[Fact]
		public void ServerDownSubscribedCachedUserGoesHomeOffline()
		{
			Launch("OnBoarding");
			string email = SignUp();
			Assert.True(server.SetCustomer(email, true));
			Launch("Kids Mode");
			Assert.True(RalrezoManager.User().Subscribed);
			// Kids mode fetches activity files; the server goes down once none is half-way.
			Assert.True(Until(() => AppController.GetInstance()._topics.All(t => t.GetAllActivities().All(a => !a.IsDownloading()))));

			ServerDown();
			StartupManager startup = Launch("Kids Mode");
			Assert.Equal(email, RalrezoManager.User().email);
			Assert.True(RalrezoManager.User().Subscribed);
			Assert.False(NetworkMgr.GetInstance().HasInternetConnection());
			Assert.False(startup.offlineController.m_view.canvas.enabled);
		}

		/// <summary>The wait screen and the offline popup that the later scenes open, from their prefabs.</summary>
		[Fact]
		public void WaitScreenAndOfflinePopupOpenFromTheirPrefabs()
		{
			StartApp();
			EngineLoop.Frame();

			WaitScreen.Show();
			GameObject wait = WaitScreen.gameObject;
			Assert.NotNull(wait.GetComponent<Canvas>());
			WaitScreen.Hide();
			EngineLoop.RunFor(1.5f);
			Assert.True(wait == null);

			OfflinePopupController.Open();
			GameObject popup = OfflinePopupController.gameObject;
			Assert.Equal(UIPopupName.Offline, UIMgr.GetInstance().CurrentPopup);
			popup.GetComponentInChildren<Button>().onClick.Invoke();
			EngineLoop.Frame();
			Assert.True(popup == null);
			Assert.Null(OfflinePopupController.gameObject);
			Assert.Equal(UIPopupName.None, UIMgr.GetInstance().CurrentPopup);
		}

		// ---------------------------------------------------------------- 4. minimum version

		[Fact]
		public void MinimumVersionAboveTheAppsShowsTheDownloadCanvas()
		{
			server.MinimumVersion = "99.0.0";
			StartupManager startup = StartApp();
			Assert.True(Until(() => startup.downloadVersionCanvas.activeSelf), "download-version canvas");
			EngineLoop.RunFor(2f);
			Assert.Equal(FirstScene.Name, Scene());

			Assert.Equal(Config.Platform.Google, Config.platform);
			startup.downloadVersionCanvas.GetComponentInChildren<Button>().onClick.Invoke();
			Assert.Equal(ConfigJSONReader.MinimunVersion.ToString("urlAndroid"), Application.lastOpenedURL);
			Assert.False(string.IsNullOrEmpty(Application.lastOpenedURL));
		}

		[Fact]
		public void MinimumVersionWithOneMorePartThanTheAppsShowsTheDownloadCanvas()
		{
			StartupManager startup = StartApp();
			server.MinimumVersion = ContextAPI.versionCode + ".1";
			Assert.True(Until(() => startup.downloadVersionCanvas.activeSelf), "download-version canvas");
		}

		[Fact]
		public void MinimumVersionAtOrBelowTheAppsGoesOn()
		{
			StartApp();
			server.MinimumVersion = ContextAPI.versionCode;
			Assert.True(Until(() => Scene() != FirstScene.Name));
			Assert.Equal("OnBoarding", Scene());
		}
	}
}
