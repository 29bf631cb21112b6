using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Belsadex.Bravetor.Core.Audio;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// Playing an activity. Each run starts the app as the player does, signed in, in the home
	/// scene, then downloads or enters an activity as the home list does (ActivityInterface.Download,
	/// ActivityInterface.EnterActivity).
	/// </summary>
	[Collection("engine")]
	public class ActivityTests : EngineTest
	{
		private readonly Backend.Server server = BackendFixture.Server;

		public override void Dispose()
		{
			server.ConfigOverride = null;
			base.Dispose();
		}

		// ---------------------------------------------------------------- helpers

		private static string Scene()
		{
			return SceneManager.GetActiveScene().name;
		}

		private static string Log()
		{
			return string.Join("\n", EngineLoop.LogEntries);
		}

		/// <summary>Starts the app as the player does and runs it to the home scene.</summary>
		private static void Launch()
		{
			FreshProcess();
			FirstScene.Build();
			Assert.True(Until(() => Scene() != FirstScene.Name) && Scene() == "Kids Mode", Scene() + "\n" + Log());
		}

		/// <summary>A signed-up user relaunched into the home scene.</summary>
		private static void Home()
		{
			FirstScene.Build();
			Assert.True(Until(() => Scene() != FirstScene.Name), Log());
			bool? ok = null;
			RalrezoAPI.getInstance().CreateAndLoginUser(Guid.NewGuid().ToString("N") + "@example.com", string.Empty, "Parent",
				RalrezoManager.User().anonymousID, (success, txt, codes) => ok = success);
			Assert.True(Until(() => ok.HasValue) && ok.Value, "sign-up");
			Launch();
		}

		private static ActivityInterface Activity(string id)
		{
			return AppController.GetInstance().GetActivity(id);
		}

		/// <summary>The activity's files downloaded as the home's download button does; returns its final status.</summary>
		private static ActivityInterface.DownloadStatus Download(ActivityInterface activity)
		{
			activity.Download();
			Assert.True(Until(() => activity.downloadStatus != ActivityInterface.DownloadStatus.DOWNLOADING), "download");
			return activity.downloadStatus;
		}

		/// <summary>The names of the downloaded files of this type that start with prefix.</summary>
		private static string[] Files(string type, string prefix)
		{
			string dir = Path.Combine(Application.persistentDataPath, "Downloads", type);
			return Directory.Exists(dir) ? Directory.GetFiles(dir, prefix + "*").Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
		}

		/// <summary>The config's activity with this id, for a ConfigOverride.</summary>
		private static JsonObject ConfigActivity(JsonObject config, string id)
		{
			return config["topics"].AsArray().SelectMany(t => t["categories"].AsArray()).SelectMany(c => c["activities"].AsArray())
				.Cast<JsonObject>().First(a => (string)a["id"] == id);
		}

		/// <summary>The data of the activity exit events the server got for this user (the home's tutorial sends its own).</summary>
		private JsonNode[] Exits(Func<JsonNode, bool> which)
		{
			return ServerEvents("activity_exit").Select(e => JsonNode.Parse((string)e["data"])["data"]).Where(which).ToArray();
		}

		// ---------------------------------------------------------------- 1. downloads

		[Fact]
		public void ActivityFilesAreDownloadedIndexedAndCleanedAtTheNextStart()
		{
			Home();
			ActivityWithBundle game = (ActivityWithBundle)Activity("game-4");
			Assert.Equal(ActivityInterface.DownloadStatus.READY, Download(game));
			Assert.Equal(new[] { "l4_other_", "l4_scene_", "l4_sounds_", "l4_voices_" }, Files("bundle", "l4_").Select(f => f.Substring(0, f.LastIndexOf('_') + 1)));
			Assert.Single(Files("sound", "word_"));
			// The index is written once no download is left running (or every few downloads).
			string index = Path.Combine(Application.persistentDataPath, "Downloads", "index");
			Assert.True(Until(() => File.Exists(index) && File.ReadAllText(index).Contains(game.Bundles[0].GetURL())), "index");
			Assert.True(game.IsDownloaded());

			// A start keeps only what its config's activities use (the config a start downloads is used from
			// the next one on): once game-4 is gone, its bundles go; the word that other activities share stays.
			server.ConfigOverride = config => ConfigActivity(config, "game-4").Parent.AsArray().Remove(ConfigActivity(config, "game-4"));
			Launch();
			Assert.NotEmpty(Files("bundle", "l4_"));
			Launch();
			Assert.Null(Activity("game-4"));
			Assert.Empty(Files("bundle", "l4_"));
			Assert.Single(Files("sound", "word_"));
		}

		[Fact]
		public void AStaleCachedFileIsCheckedByItsETagAndKept()
		{
			server.ConfigOverride = config => config["downloaderMgrConfig"]["maxTimeInCache"] = "3";
			Home();
			ActivityWithBundle game = (ActivityWithBundle)Activity("game-4");
			Download(game);
			string[] files = Files("bundle", "l4_");
			string url = game.Bundles[0].GetURL();
			Thread.Sleep(3100);
			Assert.False(DownloaderMgr.GetInstance().IsFileUpToDate(url));

			// HEAD with the stored ETag: unchanged, so the cached file is loaded and its age restarts.
			Assert.Equal(ActivityInterface.DownloadStatus.READY, Download(game));
			Assert.True(DownloaderMgr.GetInstance().IsFileUpToDate(url));
			Assert.Equal(files, Files("bundle", "l4_"));
		}

		/// <summary>A missing file, and one served without an ETag to check it by, fail the download.</summary>
		[Fact]
		public void AMissingFileOrOneWithoutAnETagFailsTheDownload()
		{
			server.ConfigOverride = config =>
			{
				ConfigActivity(config, "game-4")["bundles"][0]["urls"]["Editor"] = "{base}/assets/missing/l4_scene";
				ConfigActivity(config, "game-4")["bundles"][2]["urls"]["Editor"] = "{base}/help/en";
			};
			Home();
			ActivityWithBundle game = (ActivityWithBundle)Activity("game-4");
			Assert.Equal(ActivityInterface.DownloadStatus.TO_DOWNLOAD, Download(game));
			Assert.False(DownloaderMgr.GetInstance().IsFileDownloaded(game.Bundles[0].GetURL()));
			Assert.True(DownloaderMgr.GetInstance().IsFileDownloaded(game.Bundles[1].GetURL()));
			Assert.False(DownloaderMgr.GetInstance().IsFileDownloaded(game.Bundles[2].GetURL()));
		}

		/// <summary>Typed player commands (tap, key...), run until done.</summary>
		private static void Type(params string[] commands)
		{
			Commands c = new Commands(TextWriter.Null);
			foreach (string command in commands) c.Enqueue(command);
			Assert.True(Until(() => { c.Step(); return c.Idle; }), string.Join("; ", commands));
		}

		private JsonObject[] ServerEvents(string name)
		{
			string id = RalrezoManager.User().id;
			lock (server.Events)
			{
				return server.Events.Where(e => (string)e["user_id"] == id && (string)e["name"] == name).ToArray();
			}
		}

		// ---------------------------------------------------------------- 2. the loading screen

		[Fact]
		public void TheLoadingScreenShowsTheActivityLoadsItsBundlesAndOpensItsScene()
		{
			Home();
			Activity("game-pm").EnterActivity();
			Assert.True(Until(() => Scene() == "LoadingScreen"));
			LoadingScreenComponents screen = UnityEngine.Object.FindObjectOfType<LoadingScreenComponents>();
			Assert.Equal("3", screen.level.text);
			Assert.Equal("PlayMaker lesson", screen.activityName.text);
			Assert.Equal("Letters", screen.rightGrid.GetChild(0).GetComponent<LoadingScreenElement>().text.text);

			bool wordSpoken = false;
			Assert.True(Until(() => { wordSpoken |= AudioEngine.GetVoice("Topics") != null; return Scene() == "PlayMakerLesson"; }), Log());
			Assert.True(wordSpoken);
			Assert.NotNull(AudioEngine.instance.bundleVoices);
			Assert.Same(ResourcesMgr.instance.GetBundle("voices"), AudioEngine.instance.bundleVoices);
			Assert.Same(ResourcesMgr.instance.GetBundle("sounds"), AudioEngine.instance.bundleSounds);
			Assert.True(AudioEngine.instance.defaultFromBundle);
			Assert.True(ActivityRuntimeData.instance.activityLoaded);
			// Loaded again while loaded, the bundles take the places of their groups' ones.
			bool? reloaded = null;
			ResourcesMgr.instance.LoadBundles(((ActivityWithBundle)Activity("game-pm")).Bundles, ok => reloaded = ok);
			Assert.True(Until(() => reloaded.HasValue) && reloaded.Value, Log());

			// Leaving (the lesson's back button) unloads its bundles, so the next lesson can load its own.
			Assert.True(Until(() => GameObject.Find("Lesson").GetComponent<PlayMakerFSM>().Fsm.Started));
			GameObject.Find("Lesson").SendMessage("BackPressed");
			Assert.True(Until(() => Scene() == "Kids Mode"), Scene());
			Assert.Empty(ResourcesMgr.instance.bundles);
			Assert.False(AudioEngine.instance.defaultFromBundle);
		}

		[Fact]
		public void ABundleThatFailsToDownloadTakesTheLoadingScreenBackHome()
		{
			server.ConfigOverride = config => ConfigActivity(config, "game-pm")["bundles"][0]["urls"]["Editor"] = "{base}/assets/missing/pm_scene";
			Home();
			Activity("game-pm").EnterActivity();
			Assert.True(Until(() => Scene() == "LoadingScreen"));
			Assert.True(Until(() => Scene() == "Kids Mode", 60), Scene());
			Assert.Contains("Error: [LoadingScreenMinigame.OnCompleteBundlesLoad] Minigame loading error", EngineLoop.LogEntries);
		}

		// ---------------------------------------------------------------- 3. the lesson host

		[Fact]
		public void TheLessonHostRunsAPlayMakerLessonAndReportsItOnExit()
		{
			Home();
			ActivityInterface activity = Activity("game-pm");
			int played = activity.TimesPlayed;
			activity.EnterActivity();
			Assert.True(Until(() => Scene() == "PlayMakerLesson", 30), Scene() + "\n" + Log());
			PlayMakerFSM fsm = GameObject.Find("Lesson").GetComponent<PlayMakerFSM>();
			Assert.True(Until(() => fsm.Fsm.ActiveStateName == "Play"), Log());
			// The FSM registered the controller and started the lesson and its objective: the first ask, then
			// with no answer the next one after the step's length plus the wait.
			Assert.Equal("G1", fsm.LastEvent);
			Assert.True(Until(() => fsm.LastEvent == "G2"), Log());
			string correct = ((HutongGames.PlayMaker.Actions.GameObjectCompare)fsm.Fsm.GetState("Check").Actions[0]).compareTo.Value.name;
			string wrong = correct == "Ball" ? "Car" : "Ball";

			// The other toy in the basket is Incorrect; the asked one is Correct, then the lesson ends and goes home.
			Type("drag Toys/" + wrong + " Basket 1");
			Assert.Equal(1, ((System.Collections.Hashtable)GameManager.instance.GetObjectivesInfo()["toy"])["incorrect"]);
			Type("drag Toys/" + correct + " Basket 1");
			Assert.True(GameManager.instance.IsLevelCompleted());
			Assert.True(Until(() => Scene() == "Kids Mode"), Scene());
			Assert.Equal(played + 1, activity.TimesPlayed);
			Assert.True(Until(() => Exits(e => (string)e["activity"] == "game-pm").Length == 1), "exit event");
			JsonNode data = Exits(e => (string)e["activity"] == "game-pm")[0];
			Assert.Equal("game-pm", (string)data["activity"]);
			Assert.True((bool)data["completed"]);
			Assert.Equal("1", (string)data["total_goals"]);
			Assert.Equal(1, (int)data["objectives"]["toy"]["incorrect"]);
			Assert.Equal(1, (int)data["objectives"]["toy"]["correct"]);
		}

		// ---------------------------------------------------------------- 4. videos, playlist, material

		[Fact]
		public void APlaylistPlaysItsVideosInTheVideoSceneOneAfterTheOther()
		{
			Home();
			Activity("playlist-1").EnterActivity();
			Assert.True(Until(() => Scene() == "VideoRaw"), Scene());
			Assert.Equal("video-2", AppController.GetInstance().CurrentActivity.ID);
			MediaPlayerCtrl player = UnityEngine.Object.FindObjectOfType<VideoSceneController>().mediaPlayerCtrl;
			Assert.True(Until(() => player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING));
			Assert.EndsWith("/assets/video-2.mp4", player.m_strFileName);

			// Played to its end, it counts as completed and the playlist goes on to the next video, then home.
			Assert.True(Until(() => AppController.GetInstance().CurrentActivity.ID == "video-1"), Log());
			Assert.True(Until(() => Scene() == "Kids Mode"), Scene());
			Func<JsonNode, bool> inPlaylist = e => (bool)e["playlistelement"];
			Assert.True(Until(() => Exits(inPlaylist).Length == 2));
			Assert.Equal(new[] { "video-2", "video-1" }, Exits(inPlaylist).Select(e => (string)e["activity"]));
			Assert.All(Exits(inPlaylist), e => Assert.True((bool)e["completed"]));
		}

		[Fact]
		public void AVideoLeftBeforeItsEndIsNotCompleted()
		{
			Home();
			Activity("playlist-1").EnterActivity();
			Assert.True(Until(() => Scene() == "VideoRaw"));
			MediaPlayerCtrl player = UnityEngine.Object.FindObjectOfType<VideoSceneController>().mediaPlayerCtrl;
			Assert.True(Until(() => player.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING));
			// The controls show on a tap on the picture.
			Type("tap Video Image", "tap Back");
			Assert.True(Until(() => Scene() == "Kids Mode"), Scene());
			Assert.True(Until(() => Exits(e => (string)e["activity"] == "video-2").Length == 1));
			Assert.False((bool)Exits(e => (string)e["activity"] == "video-2")[0]["completed"]);
		}

		[Fact]
		public void AYoutubeVideoPlaysInTheWebViewUntilTheBackKey()
		{
			Home();
			Type("tap Right Arrow", "tap Right Arrow", "tap Right Arrow", "tap Interactable Foreground 1/Play Button");
			Assert.True(Until(() => Scene() == "VideoYoutube"), Scene());
			UniWebView web = null;
			Assert.True(Until(() => (web = UnityEngine.Object.FindObjectOfType<UniWebView>()) != null));
			Assert.Equal("file:///android_asset/YoutubePlayer/player.html?id=colours1", web.url);

			// The wait screen blocks the app's input: the web view takes the back key and closes.
			Type("key Escape");
			Assert.True(Until(() => Scene() == "Kids Mode"), Scene());
			Assert.True(Until(() => Exits(e => (string)e["activity"] == "youtube-1").Length == 1));
			Assert.True((bool)Exits(e => (string)e["activity"] == "youtube-1")[0]["completed"]);
			Assert.Equal(Activity("youtube-1"), ActivityHistoryMgr.GetInstance().GetItems()[0]);
		}

		[Fact]
		public void AdditionalMaterialOpensItsPageOnlyBehindTheParentalGate()
		{
			Home();
			foreach (bool right in new[] { false, true })
			{
				Activity("printable-1").EnterActivity();
				ParentalControl gate = null;
				Assert.True(Until(() => (gate = UnityEngine.Object.FindObjectOfType<ParentalControl>()) != null
					&& !string.IsNullOrEmpty(gate.description.text)));
				ParentalControl.OptionImage asked = gate.optionImages.Single(o =>
					gate.description.text.Contains(Localization.GetText("parentalControl.imageOption.option." + o.name.ToLower())));
				gate.OnClick(gate.buttonOptions.First(b => (b.GetComponent<UnityEngine.UI.Image>().sprite == asked.image_normal) == right));
				Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<ParentalControl>() == null));
				Assert.Equal(right, EngineLoop.LogEntries.Any(l => l.EndsWith("/assets/sheet.pdf")));
			}
		}
	}
}
