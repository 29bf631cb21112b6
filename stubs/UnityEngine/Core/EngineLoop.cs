// Part of the Unity engine stand-in (engine not available here): the engine loop that the player and
// the tests drive in place of Unity's player. One Frame() is one fixed step of 1/30 s game time:
//   pending scene loads -> Start -> FixedUpdate (+WaitForFixedUpdate) -> Start -> OnMouse* -> Update -> coroutines
//   -> Invoke timers -> LateUpdate -> WaitForEndOfFrame -> destroy queue.
// Frames run as fast as the CPU allows; only while engine-known background work (WWW downloads) is in
// flight, or when Paced is on, does a frame wait on the wall clock (at most one step).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static bool s_inFrame;
		static int s_backgroundWork;
		static readonly AutoResetEvent s_workSignal = new AutoResetEvent(false);
		static readonly Stopwatch s_wallClock = Stopwatch.StartNew();
		static double s_wallStart;
		static readonly List<string> s_log = new List<string>();
		static int s_errorCount;
		static volatile bool s_quitRequested;

		static EngineLoop()
		{
			EchoLog = Environment.GetEnvironmentVariable("BRAVETOR_QUIET") != "1";
			Paced = Environment.GetEnvironmentVariable("BRAVETOR_PACED") == "1";
		}

		// Game time of one frame (Time.deltaTime at timeScale 1).
		public static float FrameStep
		{
			get { return Time.FrameStep; }
		}

		// Set by Application.Quit; cleared by Reset.
		public static bool QuitRequested
		{
			get { return s_quitRequested; }
			internal set { s_quitRequested = value; }
		}

		// Whether Debug output is also written to the console (env BRAVETOR_QUIET=1 turns it off).
		public static bool EchoLog { get; set; }

		// When on, game time never runs ahead of the wall clock (for the player; env BRAVETOR_PACED=1).
		public static bool Paced { get; set; }

		// Every Debug line since the last Reset, as "Log: ...", "Warning: ...", "Error: ...", "Exception: ...".
		public static string[] LogEntries
		{
			get { lock (s_log) return s_log.ToArray(); }
		}

		// Number of Debug.LogError / LogException lines since the last Reset.
		public static int ErrorCount
		{
			get { lock (s_log) return s_errorCount; }
		}

		internal static void AddLogEntry(string level, string message)
		{
			lock (s_log)
			{
				s_log.Add(level + ": " + message);
				if (level == "Error" || level == "Exception")
					s_errorCount++;
			}
		}

		// Other parts of the stand-in hook here to clear their own state on Reset.
		internal static event Action Resetting;

		// Runs one frame.
		public static void Frame()
		{
			if (s_inFrame)
				throw new InvalidOperationException("EngineLoop.Frame() called from inside a frame.");
			s_inFrame = true;
			try
			{
				SceneManager.ProcessPendingLoads();
				Time.s_frameCount++;
				Time.s_unscaledTime += Time.FrameStep;
				Time.s_time += Time.FrameStep * Time.s_timeScale;

				EngineCore.RunPendingStarts();
				while (Time.s_fixedTime + Time.s_fixedDeltaTime <= Time.s_time + 1e-9)
				{
					Time.s_fixedTime += Time.s_fixedDeltaTime;
					Time.s_inFixedUpdate = true;
					try { EngineCore.CallOnLive("FixedUpdate"); }
					finally { Time.s_inFixedUpdate = false; }
					EngineCore.FixedStageDone();
				}
				EngineCore.RunPendingStarts();
				Touchscreen.SendMouseEvents();
				EngineCore.CallOnLive("Update");
				EngineCore.ResumeCoroutines();
				EngineCore.RunInvokes();
				EngineCore.CallOnLive("LateUpdate");
				Camera.RenderToTextures();
				EngineCore.EndOfFrameStage();
				EngineCore.ProcessDestroyQueue();
				EngineCore.CompactLists();
			}
			finally
			{
				s_inFrame = false;
			}
			Pace();
		}

		static void Pace()
		{
			if (Paced)
			{
				double ahead = Time.s_unscaledTime - (s_wallClock.Elapsed.TotalSeconds - s_wallStart);
				if (ahead > 0)
					Thread.Sleep(TimeSpan.FromSeconds(Math.Min(ahead, 1.0)));
				return;
			}
			if (Volatile.Read(ref s_backgroundWork) > 0)
				s_workSignal.WaitOne(TimeSpan.FromSeconds(Time.FrameStep));
		}

		// Runs frames for the given seconds of unscaled game time (stops early when the app quits).
		public static void RunFor(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Time.FrameStep - 1e-4);
			for (int i = 0; i < frames && !QuitRequested; i++)
				Frame();
		}

		// Runs frames until cond() holds (checked before each frame) or maxSeconds of game time pass.
		public static bool RunUntil(Func<bool> cond, float maxSeconds)
		{
			double end = Time.s_unscaledTime + maxSeconds;
			while (true)
			{
				if (cond())
					return true;
				if (QuitRequested || Time.s_unscaledTime >= end - 1e-9)
					return cond();
				Frame();
			}
		}

		// Builds the objects of a scene being loaded, by name, as its scene file would (set by the player;
		// cleared by Reset). New objects go into that scene while it runs.
		public static Action<string> SceneBuilder { get; set; }

		// Build settings: scene names in build-index order. Without a list every scene name loads.
		public static void SetBuildScenes(params string[] sceneNames)
		{
			SceneManager.SetBuildScenes(sceneNames);
		}

		// Starts over: destroys every object, clears scenes (one empty active scene named firstScene),
		// time, Invoke timers and coroutines, the Resources cache, the quit flag and the log;
		// PlayerPrefs are reloaded from their file.
		public static void Reset()
		{
			Reset("Main");
		}

		public static void Reset(string firstScene)
		{
			EngineCore.DestroyEverything();
			EngineCore.DestroyEverything();
			Resources.ClearCache();
			SceneManager.ResetState(firstScene);
			Time.ResetClock();
			s_wallStart = s_wallClock.Elapsed.TotalSeconds;
			PlayerPrefs.Reload();
			Application.ResetState();
			QuitRequested = false;
			SceneBuilder = null;
			lock (s_log)
			{
				s_log.Clear();
				s_errorCount = 0;
			}
			Action h = Resetting;
			if (h != null)
				h();
		}

		// The app goes to / comes back from the background: OnApplicationPause(bool) on active scripts.
		public static void SendApplicationPause(bool paused)
		{
			EngineCore.BroadcastToLive("OnApplicationPause", paused, true);
		}

		// The app loses / gets the focus: OnApplicationFocus(bool) on active scripts.
		public static void SendApplicationFocus(bool focused)
		{
			EngineCore.BroadcastToLive("OnApplicationFocus", focused, true);
		}

		// Background work the loop should wait for (a WWW download): frames then pace on the wall clock.
		internal static void BackgroundWorkStarted()
		{
			Interlocked.Increment(ref s_backgroundWork);
		}

		internal static void BackgroundWorkFinished()
		{
			Interlocked.Decrement(ref s_backgroundWork);
			s_workSignal.Set();
		}
	}
}
