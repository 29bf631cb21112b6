using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The home scenes as the player builds them, for a returning user (signed up on a first
	/// run, then started again), driven with the player's typed commands.
	/// </summary>
	[Collection("engine")]
	public class HomeTests : EngineTest
	{
		private readonly Commands commands = new Commands(TextWriter.Null);

		public HomeTests()
		{
			Backend.Server unused = BackendFixture.Server;
		}

		public override void Dispose()
		{
			EngineLoop.Paced = false;
			BackendFixture.Server.ConfigOverride = null;
			Prime31.GoogleIAB.TestReset();
			base.Dispose();
		}

		// ---------------------------------------------------------------- helpers

		private static string Scene()
		{
			return SceneManager.GetActiveScene().name;
		}

		/// <summary>A new process: the player's first scene, run until the app leaves it.</summary>
		private static void Launch(string expectedScene)
		{
			FreshProcess();
			FirstScene.Build();
			Assert.True(Until(() => Scene() != FirstScene.Name) && Scene() == expectedScene, "in " + Scene());
		}

		/// <summary>A first run that signs up by email (as onboarding does), then a second run: kids mode, its tutorial over.</summary>
		private static void ReturningUser()
		{
			Launch("OnBoarding");
			bool? ok = null;
			RalrezoAPI.getInstance().CreateAndLoginUser(Guid.NewGuid().ToString("N") + "@example.com", string.Empty, "Parent",
				RalrezoManager.User().anonymousID, (success, txt, codes) => ok = success);
			Assert.True(Until(() => ok.HasValue) && ok.Value, "sign-up");
			Launch("Kids Mode");
			Assert.True(Until(() => Kids() != null && !TutorialMgr.GetInstance().IsTutorialRunning()));
		}

		private void Do(params string[] lines)
		{
			foreach (string line in lines)
				commands.Enqueue(line);
			Assert.True(Until(() => { commands.Step(); return commands.Idle; }), "commands");
		}

		private static KidsModeController Kids()
		{
			return UIMgr.GetInstance().GetController<KidsModeController>();
		}

		private static EducatorsModeController Educators()
		{
			return UIMgr.GetInstance().GetController<EducatorsModeController>();
		}

		/// <summary>Taps the fruit the open parental gate names (or, with correct false, another one).</summary>
		private void AnswerGate(bool correct)
		{
			ParentalControl gate = null;
			Assert.True(Until(() => (gate = UnityEngine.Object.FindObjectOfType<ParentalControl>()) != null
				&& !string.IsNullOrEmpty(gate.description.text)));
			ParentalControl.OptionImage asked = gate.optionImages.Single(o =>
				gate.description.text.Contains(Localization.GetText("parentalControl.imageOption.option." + o.name.ToLower())));
			Button option = gate.buttonOptions.First(b => (b.GetComponent<Image>().sprite == asked.image_normal) == correct);
			Do("tap " + option.name);
		}

		/// <summary>Kids mode's parents button and the gate: the educators home (in its scene).</summary>
		private void ToEducators(string scene = "EducatorsMode")
		{
			Do("tap Parents Button");
			AnswerGate(true);
			Assert.True(Until(() => Scene() == scene && Educators() != null));
		}

		/// <summary>The paywall opens and stays open once the store has answered.</summary>
		private static bool PaywallOpen()
		{
			if (!Until(() => UIMgr.GetInstance().CurrentPopup == UIPopupName.Premium))
				return false;
			EngineLoop.RunFor(0.5f);
			return SubscriptionInterfaceMgr.getInstance().Canvas.enabled;
		}

		private static ActivityInterface Activity(string id)
		{
			return AppController.GetInstance().GetActivity(id);
		}

		// ---------------------------------------------------------------- 1. home routing and the back stack

		[Fact]
		public void SwitchingHomeModesGoesThroughTheGateAndBackReturnsToKidsMode()
		{
			ReturningUser();
			Assert.True(AppController.GetInstance().IsKidsMode());

			// A wrong fruit closes the gate and stays in kids mode.
			Do("tap Parents Button");
			AnswerGate(false);
			EngineLoop.RunFor(0.5f);
			Assert.Equal("Kids Mode", Scene());
			Assert.Null(UnityEngine.Object.FindObjectOfType<ParentalControl>());

			ToEducators();
			Assert.False(AppController.GetInstance().IsKidsMode());
			Assert.Null(Kids());
			EngineLoop.RunFor(1.5f);
			Assert.True(WaitScreen.gameObject == null);

			// Back (Escape) leaves educators mode for kids mode, with no gate.
			Do("key Escape");
			Assert.True(Until(() => Scene() == "Kids Mode" && Kids() != null));
			Assert.True(AppController.GetInstance().IsKidsMode());
			Assert.Null(Educators());
		}

		[Fact]
		public void BackClosesTheOpenGateFirstThenQuitsFromKidsMode()
		{
			ReturningUser();
			Do("tap Parents Button");
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<ParentalControl>() != null));

			Do("key Escape");
			EngineLoop.Frame();
			Assert.Null(UnityEngine.Object.FindObjectOfType<ParentalControl>());
			Assert.False(EngineLoop.QuitRequested);

			commands.Enqueue("key Escape");
			Until(() => { commands.Step(); return false; }, 2);
			Assert.True(EngineLoop.QuitRequested);
		}

		[Fact]
		public void ATapOnANameNeverShownGivesUpAndQuitIsDone()
		{
			ReturningUser();
			Do("tap Parents Buton", "quit");
			Assert.True(commands.QuitTyped);
		}

		[Fact]
		public void EducatorsHomeIsTheExperimentsSceneForAUserInScrollAtRight()
		{
			ReturningUser();
			RalrezoManager.User().cohort = "R";
			ToEducators("HomeExperiment");
			Assert.NotNull(GameObject.Find("HomeExperiment/Topics Scroll/Viewport/Content/Topic - letters"));
		}

		// ---------------------------------------------------------------- 2. kids mode

		[Fact]
		public void KidsModeFillsItsCarouselsShowsTheTutorialOnceAndPremiumOpensThePaywallBehindTheGate()
		{
			ReturningUser();
			KidsModeController kids = Kids();
			Assert.Equal(new[] { "game-1", "video-1" }, Enumerable.Range(0, kids.scroll.activitiesScroll.GetItemsCount())
				.Select(i => kids.scroll.activitiesScroll.GetItem(i).ID).Take(2));
			Assert.Equal(0, kids.scroll.historyScroll.GetItemsCount());
			Assert.True(kids.scroll.HasLockedScroll(0));
			Assert.Equal(1, PlayerPrefs.GetInt("kids_mode_tutorial_shown"));
			Assert.NotNull(GameObject.Find("Activities Scroll/Viewport/Content/Items/Activity Letter train - game-1"));
			Assert.Equal("Letters - Letter train", GameObject.Find("Interactable Foreground 1/Title").GetComponent<Text>().text);

			// Next launch: no tutorial; with the free quota used up, the video shows the premium frame.
			PlayerPrefs.SetInt("BASIC_MODE_ACTIVITIES_PLAYED", 3);
			Launch("Kids Mode");
			Assert.True(Until(() => Kids() != null));
			Assert.False(TutorialMgr.GetInstance().HasToShowTutorial());
			Do("tap Later Button", "tap Right Arrow");
			Assert.True(Until(() => GameObject.Find("Premium Foreground 1") != null));
			Assert.False(Kids().kidsVideo.IsVisible());

			Do("tap Premium Button");
			AnswerGate(true);
			Assert.True(PaywallOpen());
		}

		// ---------------------------------------------------------------- 3. educators mode

		[Fact]
		public void EducatorsModeOpensATopicKeepsFavouritesAndTheLastTopicAndALockedItemOpensThePaywall()
		{
			ReturningUser();
			ToEducators();
			Text title = GameObject.Find("EducatorsMode/Top Bar/Title").GetComponent<Text>();
			Assert.Equal("Letters", title.text);

			Do("tap Topic - videos", "tap Activity Alphabet song - video-1/Favorite");
			Assert.Equal("Videos", title.text);
			Assert.Equal("videos", PlayerPrefs.GetString("LAST_TOPIC"));
			Assert.Equal("video-1|", PlayerPrefs.GetString("FAVORITES_LIST"));
			Do("tap Favorites Button");
			Assert.NotNull(GameObject.Find("Favorites/Favorites Scroll/Viewport/Content/Favorite - video-1"));

			// Tapping the star again takes it out.
			Do("tap Favorite - video-1/Favorite");
			Assert.Equal("", PlayerPrefs.GetString("FAVORITES_LIST"));
			Do("tap Close Button", "tap Activity Alphabet song - video-1/Favorite");

			// A new process: kids mode's last selected activity (the video) brings educators mode back to
			// its topic; the favourites stay. The free quota is used up meanwhile.
			PlayerPrefs.SetInt("BASIC_MODE_ACTIVITIES_PLAYED", 3);
			Launch("Kids Mode");
			Assert.True(Until(() => Kids() != null));
			Do("tap Later Button", "tap Right Arrow");
			Assert.True(Until(() => PlayerPrefs.GetString("LAST_ACTIVITY") == "video-1"));
			ToEducators();
			Assert.Equal("videos", Educators().GetCurrentTopicItem().topic.ID);
			Assert.True(Educators().IsFavorite("video-1"));
			Assert.NotNull(Educators().components.favoritesScroll.container.Find("Favorite - video-1"));

			// The video is locked now: tapping it opens the paywall.
			Do("tap Content/Content Scroll/Viewport/Content/Activities/Activity Alphabet song - video-1");
			Assert.True(PaywallOpen());
			Assert.Equal(0, Activity("video-1").TimesPlayed);
		}

		[Fact]
		public void EducatorsModeReachesAnActivityPastTheFourthOfItsRowByScrolling()
		{
			ReturningUser();
			ToEducators();
			// The lessons wrap into rows under the first ones; a drag up scrolls to the later rows.
			Do("tap Topic - lessons", "drag \"Activity Snow - game-9\" \"Activity PlayMaker lesson - game-pm\"",
				"tap Activity Laundry 2 - game-22");
			Assert.True(Until(() => Scene() == "L22"), Scene());
			Assert.Equal(Activity("game-22"), ActivityPlaylistMgr.GetInstance().CurrentActivity);
		}

		// ---------------------------------------------------------------- 4. playing an activity

		[Fact]
		public void AVideoPlayedFromKidsModeReturnsHomeWithTheHistoryAndTheQuotaUpdated()
		{
			ReturningUser();
			// The play time counted against the quota is wall-clock time, as on a device.
			EngineLoop.Paced = true;
			Do("tap Right Arrow");
			ActivityInterface video = Activity("video-1");
			Assert.True(Until(() => video.TimesPlayed == 1));
			Assert.Equal(video, ActivityPlaylistMgr.GetInstance().CurrentActivity);
			Assert.Equal("video-1", PlayerPrefs.GetString("LAST_ACTIVITY"));

			Assert.True(Until(() => Kids().scroll.historyScroll.GetItemsCount() == 1), "back home");
			Assert.Equal("Kids Mode", Scene());
			Assert.Equal(video, ActivityHistoryMgr.GetInstance().GetItems()[0]);
			Assert.Equal("video-1|", PlayerPrefs.GetString("ACTIVITIES_HISTORY"));
			Assert.Equal(1, PlayerPrefs.GetInt("BASIC_MODE_ACTIVITIES_PLAYED"));
			Assert.False(Kids().scroll.HasLockedScroll(0));
			Assert.True(Kids().gameObject.activeSelf);

			// The history carousel shows it.
			Do("tap Change Scroll Button");
			Assert.True(Kids().IsOnHistory());
			Assert.Equal(video, Kids().GetCurrentActivity());
		}

		[Fact]
		public void LeavingAVideoEarlyCountsNeitherHistoryNorQuota()
		{
			ReturningUser();
			Do("tap Right Arrow");
			Assert.True(Until(() => Activity("video-1").TimesPlayed == 1));
			Do("wait 1", "tap Left Arrow");
			Assert.True(Until(() => Kids().GetCurrentActivity() == Activity("game-1")));
			EngineLoop.RunFor(0.5f);

			Assert.Empty(ActivityHistoryMgr.GetInstance().GetItems());
			Assert.Equal(0, PlayerPrefs.GetInt("BASIC_MODE_ACTIVITIES_PLAYED"));
			Assert.Equal(1, Activity("video-1").TimesPlayed);
		}

		// ---------------------------------------------------------------- 5. new content

		[Fact]
		public void NewActivitiesOpenTheGiftPopupWhichThrowsThemAndClosesAndKidsModeGoesOn()
		{
			// game-1 is new in the config; video-2 is made new too.
			BackendFixture.Server.ConfigOverride = config => config["topics"].AsArray().SelectMany(t => t["categories"].AsArray())
				.SelectMany(c => c["activities"].AsArray()).First(a => (string)a["id"] == "video-2")["timeStatus"] = "NEW";
			ReturningUser();
			Launch("Kids Mode");
			Do("tap Later Button");
			Launch("Kids Mode");
			Assert.True(Until(() => NewContentController.instance != null));
			Assert.Equal(UIPopupName.NewContent, UIMgr.GetInstance().CurrentPopup);
			Assert.Equal(Activity("game-1"), Kids().GetCurrentActivity());
			Assert.True(Activity("game-1").GiftGiven && Activity("video-2").GiftGiven);
			Assert.True(Kids().scroll.activitiesScroll.GetItemsCount() > 2);

			Do("tap Gift");
			Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<NewContentStar>().Length > 0), "stars");
			Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<NewContentActivity>().Length == 2), "activities");
			Assert.True(Until(() => NewContentController.instance == null), "closed");
			Assert.NotEqual(UIPopupName.NewContent, UIMgr.GetInstance().CurrentPopup);

			// Given once: the next start shows no popup.
			Launch("Kids Mode");
			EngineLoop.RunFor(2f);
			Assert.Null(NewContentController.instance);
		}
	}
}
