using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Bravetor.Tests
{
	/// <summary>Base for tests that drive the engine stand-in: a fresh engine and a fresh data folder for each test.</summary>
	public abstract class EngineTest : IDisposable
	{
		protected readonly string DataDir;

		protected EngineTest()
		{
			DataDir = Path.Combine(Path.GetTempPath(), "bravetor-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataDir);
			Environment.SetEnvironmentVariable("BRAVETOR_DATA", DataDir);
			EngineLoop.EchoLog = false;
			FreshProcess();
		}

		/// <summary>
		/// The last launch ends as its process would: once none of its downloads is still on a web client's
		/// thread (DownloadsEnded), every object goes (EngineLoop.Reset; before the readers are cleared, as the
		/// session's stop event in their OnDestroy reads the config). Then what a new process starts without: the data folder AppController
		/// keeps (each test has its own), the config and translation readers and the activities' status, loaded
		/// when first used, the screens UIMgr has registered, kids mode's first-entry flag, and the listeners the
		/// home screens leave on static events (an activity's exit, network, deep links, downloads, subscription,
		/// parents area).
		/// </summary>
		protected static void FreshProcess()
		{
			DownloadsEnded();
			EngineLoop.Reset();
			const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
			typeof(AppController).GetField("_persistentDataPath", statics).SetValue(null, null);
			typeof(ConfigJSONReader).GetField("instance", statics).SetValue(null, null);
			typeof(LocalizationJSONReader).GetField("_instance", statics).SetValue(null, null);
			typeof(ActivityInterface).GetField("JSONLoaded", statics).SetValue(null, false);
			((System.Collections.IDictionary)typeof(UIMgr).GetField("controllers", statics).GetValue(null)).Clear();
			typeof(KidsModeController).GetField("m_firstInit", statics).SetValue(null, true);
			foreach (Type type in new[] { typeof(AppController), typeof(NetworkMgr), typeof(DeepLinkMgr), typeof(DownloaderMgr),
				typeof(SubscriptionInterfaceMgr), typeof(ForParentsController), typeof(DiskMgrController) })
				foreach (FieldInfo field in type.GetFields(statics | BindingFlags.Public))
					if (typeof(Delegate).IsAssignableFrom(field.FieldType))
						field.SetValue(null, null);
		}

		/// <summary>
		/// Runs frames (15 s at most) until each download the last launch started has ended: loading from disk,
		/// failed or cancelled, and no header request is out. A download that completes on its web client's
		/// thread hands on through RalrezoManager.RunOnMainThread, which a relaunch's RalrezoManager cannot take
		/// while it wakes; a real process end would have dropped it. Not Until: that stops once the app has asked
		/// to quit, and a quit launch's downloads still run.
		/// </summary>
		private static void DownloadsEnded()
		{
			const BindingFlags fields = BindingFlags.NonPublic | BindingFlags.Instance;
			AppMgr app = (AppMgr)typeof(AppMgr).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			DownloaderMgr downloads = app == null ? null : (DownloaderMgr)typeof(AppMgr).GetField("m_downloaderMgr", fields).GetValue(app);
			if (downloads == null) return;
			var current = (Dictionary<DownloaderMgr.TypeResource, List<DownloadableObject>>)typeof(DownloaderMgr).GetField("m_currentDownloads", fields).GetValue(downloads);
			var headers = (List<DownloadableObject>)typeof(DownloaderMgr).GetField("m_currentHeadersDownloads", fields).GetValue(downloads);
			DateTime end = DateTime.UtcNow.AddSeconds(15);
			while (DateTime.UtcNow < end && (headers.Count > 0
				|| current.Values.Any(list => list.Any(d => !d.IsDownloadNull() && !d.IsDownloadFinished() && !d.HasErrors()))))
			{
				EngineLoop.Frame();
				Thread.Sleep(1);
			}
		}

		/// <summary>Runs frames until cond holds or the wall-clock time is up (the server answers on other threads).</summary>
		protected static bool Until(Func<bool> cond, double seconds = 15)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			while (!cond())
			{
				if (DateTime.UtcNow > end || EngineLoop.QuitRequested) return false;
				EngineLoop.Frame();
				Thread.Sleep(1);
			}
			return true;
		}

		public virtual void Dispose()
		{
			FreshProcess();
			try { Directory.Delete(DataDir, true); } catch (IOException) { }
		}
	}
}
