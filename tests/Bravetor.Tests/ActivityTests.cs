using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// Issue 11: playing an activity. Each run starts the app as the player does, signed in, in the home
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
			EngineLoop.Reset();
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

		private static string[] Files(string type)
		{
			string dir = Path.Combine(Application.persistentDataPath, "Downloads", type);
			return Directory.Exists(dir) ? Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
		}

		/// <summary>The config's activity with this id, for a ConfigOverride.</summary>
		private static JsonObject ConfigActivity(JsonObject config, string id)
		{
			return config["topics"].AsArray().SelectMany(t => t["categories"].AsArray()).SelectMany(c => c["activities"].AsArray())
				.Cast<JsonObject>().First(a => (string)a["id"] == id);
		}

		// ---------------------------------------------------------------- 1. downloads

		[Fact]
		public void ActivityFilesAreDownloadedIndexedAndCleanedAtTheNextStart()
		{
			Home();
			ActivityWithBundle game = (ActivityWithBundle)Activity("game-4");
			Assert.Equal(ActivityInterface.DownloadStatus.READY, Download(game));
			Assert.Equal(new[] { "l4_scene_", "l4_sounds_", "l4_voices_" }, Files("bundle").Select(f => f.Substring(0, f.LastIndexOf('_') + 1)));
			Assert.Single(Files("sound"));
			string index = File.ReadAllText(Path.Combine(Application.persistentDataPath, "Downloads", "index"));
			Assert.Contains(game.Bundles[0].GetURL(), index);
			Assert.True(game.IsDownloaded());

			// A start keeps only what its config's activities use (the config a start downloads is used from
			// the next one on): once game-4 is gone, its bundles go; the icon and word that other activities share stay.
			server.ConfigOverride = config => ConfigActivity(config, "game-4").Parent.AsArray().Remove(ConfigActivity(config, "game-4"));
			Launch();
			Assert.NotEmpty(Files("bundle"));
			Launch();
			Assert.Empty(Files("bundle"));
			Assert.Single(Files("sound"));
			Assert.Single(Files("image"));
			Assert.Null(Activity("game-4"));
		}

		[Fact]
		public void AStaleCachedFileIsCheckedByItsETagAndKept()
		{
			server.ConfigOverride = config => config["downloaderMgrConfig"]["maxTimeInCache"] = "1";
			Home();
			ActivityWithBundle game = (ActivityWithBundle)Activity("game-4");
			Download(game);
			string[] files = Files("bundle");
			string url = game.Bundles[0].GetURL();
			Thread.Sleep(2100);
			Assert.False(DownloaderMgr.GetInstance().IsFileUpToDate(url));

			// HEAD with the stored ETag: unchanged, so the cached file is loaded and its age restarts.
			Assert.Equal(ActivityInterface.DownloadStatus.READY, Download(game));
			Assert.True(DownloaderMgr.GetInstance().IsFileUpToDate(url));
			Assert.Equal(files, Files("bundle"));
		}

		[Fact]
		public void AMissingFileFailsTheDownload()
		{
			server.ConfigOverride = config => ConfigActivity(config, "game-4")["bundles"][0]["urls"]["Editor"] = "{base}/assets/missing/l4_scene";
			Home();
			ActivityWithBundle game = (ActivityWithBundle)Activity("game-4");
			Assert.Equal(ActivityInterface.DownloadStatus.TO_DOWNLOAD, Download(game));
			Assert.False(DownloaderMgr.GetInstance().IsFileDownloaded(game.Bundles[0].GetURL()));
			Assert.True(DownloaderMgr.GetInstance().IsFileDownloaded(game.Bundles[1].GetURL()));
		}
	}
}
