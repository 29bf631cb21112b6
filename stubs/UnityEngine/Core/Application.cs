// Stand-in for Unity's UnityEngine.Application (engine not available here).
// Data folders live under the folder named by the environment variable BRAVETOR_DATA
// (default: "bravetor-data" in the system temp folder); the platform comes from BRAVETOR_PLATFORM (default Android).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		static NetworkReachability s_reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		static int s_targetFrameRate = -1;
		static string s_lastOpenedURL;

		internal static string DataRoot
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("BRAVETOR_DATA");
				if (string.IsNullOrEmpty(root))
					root = Path.Combine(Path.GetTempPath(), "bravetor-data");
				return root;
			}
		}

		static string Folder(string name)
		{
			string path = Path.Combine(DataRoot, name);
			Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}

		public static string persistentDataPath
		{
			get { return Folder("persistent"); }
		}

		public static string temporaryCachePath
		{
			get { return Folder("cache"); }
		}

		public static string streamingAssetsPath
		{
			get { return Folder("streaming"); }
		}

		public static string dataPath
		{
			get { return Folder("data"); }
		}

		public static RuntimePlatform platform
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("BRAVETOR_PLATFORM");
				RuntimePlatform result;
				if (!string.IsNullOrEmpty(p) && Enum.TryParse(p, true, out result))
					return result;
				return RuntimePlatform.Android;
			}
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		// Tests change it with SetInternetReachability.
		public static NetworkReachability internetReachability
		{
			get { return s_reachability; }
		}

		public static void SetInternetReachability(NetworkReachability value)
		{
			s_reachability = value;
		}

		public static int targetFrameRate
		{
			get { return s_targetFrameRate; }
			set { s_targetFrameRate = value; }
		}

		// The last URL given to OpenURL (nothing is opened here), for tests.
		public static string lastOpenedURL
		{
			get { return s_lastOpenedURL; }
		}

		public static void OpenURL(string url)
		{
			s_lastOpenedURL = url;
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}

		// Nothing is drawn in the stand-in, so no picture can be taken.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			Debug.Log("Application.CaptureScreenshot(" + filename + "): nothing is drawn, no screenshot written.");
		}

		internal static void ResetState()
		{
			s_reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			s_targetFrameRate = -1;
			s_lastOpenedURL = null;
		}
	}
}
