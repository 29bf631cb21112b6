// Stand-in for Unity's UnityEngine.Screen (engine not available here).
// A screen of 1920x1080 (or the size in the environment variable BRAVETOR_SCREEN, "WIDTHxHEIGHT");
// tests change it with SetResolution. Nothing is drawn.
using System;

namespace UnityEngine
{
	public sealed class Screen
	{
		static int s_width;
		static int s_height;

		static Screen()
		{
			s_width = 1920;
			s_height = 1080;
			string env = Environment.GetEnvironmentVariable("BRAVETOR_SCREEN");
			if (!string.IsNullOrEmpty(env))
			{
				string[] parts = env.ToLowerInvariant().Split('x');
				int w, h;
				if (parts.Length == 2 && int.TryParse(parts[0], out w) && int.TryParse(parts[1], out h) && w > 0 && h > 0)
				{
					s_width = w;
					s_height = h;
				}
			}
			sleepTimeout = SleepTimeout.SystemSetting;
			autorotateToLandscapeLeft = true;
			autorotateToLandscapeRight = true;
		}

		public static int width
		{
			get { return s_width; }
		}

		public static int height
		{
			get { return s_height; }
		}

		public static float dpi
		{
			get { return 96f; }
		}

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = s_width;
				r.height = s_height;
				r.refreshRate = 60;
				return r;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_width = width;
			s_height = height;
		}

		public static int sleepTimeout { get; set; }

		public static bool autorotateToLandscapeLeft { get; set; }

		public static bool autorotateToLandscapeRight { get; set; }
	}
}
