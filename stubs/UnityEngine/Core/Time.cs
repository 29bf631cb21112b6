// Stand-in for Unity's UnityEngine.Time (engine not available here).
// Game time advances one fixed step (1/30 s, times timeScale) per EngineLoop frame; nothing follows the wall clock.
namespace UnityEngine
{
	public sealed class Time
	{
		internal const float FrameStep = 1f / 30f;

		internal static double s_time;
		internal static double s_unscaledTime;
		internal static double s_levelLoadTime;
		internal static double s_fixedTime;
		internal static int s_frameCount;
		internal static float s_timeScale = 1f;
		internal static float s_fixedDeltaTime = FrameStep;
		internal static bool s_inFixedUpdate;

		internal static void ResetClock()
		{
			s_time = 0;
			s_unscaledTime = 0;
			s_levelLoadTime = 0;
			s_fixedTime = 0;
			s_frameCount = 0;
			s_timeScale = 1f;
			s_fixedDeltaTime = FrameStep;
			s_inFixedUpdate = false;
		}

		public static float deltaTime
		{
			get { return s_inFixedUpdate ? s_fixedDeltaTime : FrameStep * s_timeScale; }
		}

		public static float unscaledDeltaTime
		{
			// Always 1/30 s in this stub, whereas Unity reports how long the last frame really
			// took.
			get { return FrameStep; }
		}

		public static float time
		{
			get { return (float)(s_inFixedUpdate ? s_fixedTime : s_time); }
		}

		public static float unscaledTime
		{
			get { return (float)s_unscaledTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)(s_time - s_levelLoadTime); }
		}

		public static float realtimeSinceStartup
		{
			// Counts frames at 1/30 s each, so it never follows the wall clock as Unity's
			// real-time value does.
			get { return (float)s_unscaledTime; }
		}

		public static float fixedDeltaTime
		{
			get { return s_fixedDeltaTime; }
			set { s_fixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
		}

		public static float timeScale
		{
			get { return s_timeScale; }
			set
			{
				if (value < 0f)
				{
					Debug.LogError("Time.timeScale can't be negative.");
					return;
				}
				s_timeScale = value;
			}
		}

		public static int frameCount
		{
			get { return s_frameCount; }
		}
	}
}
