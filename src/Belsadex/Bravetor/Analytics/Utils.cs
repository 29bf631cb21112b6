/*
 * Provides static analytics helpers: a real-time stopwatch that measures the interval between
 * successive marks, and a store name for the running platform.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Analytics
{
    public class Utils : MonoBehaviour
    {
        private static float lastTimeMark;
        private static float timeSinceLastTimeMark;

        public static void SetTimeMark()
        {
            // Stores the time since the previous mark, then starts a new interval: marks at 10.0
            // and 12.5 seconds leave 2.5. Before any mark the start is 0, so the first interval is
            // the time since startup.
            timeSinceLastTimeMark = Time.realtimeSinceStartup - lastTimeMark;
            ResetTimeMark();
        }
        public static float GetTimeSinceLastMark()
        {
            return timeSinceLastTimeMark;
        }

        public static void ResetTimeMark()
        {
            lastTimeMark = Time.realtimeSinceStartup;
        }

        public static string GetPlatform()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    // Android builds are split by Config.platform; both Google and IOs values
                    // yield google.
                    if (Config.platform == Config.Platform.Amazon)
                        return "amazon";
                    else if (Config.platform == Config.Platform.Galrotro)
                        return "galrotro";
                    else
                        return "google";

                case RuntimePlatform.IPhonePlayer:
                    return "apple";

                // Only the Windows and macOS editors count as editor; other platforms fall to the
                // default case.
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    return "editor";

                default:
                    DebugSystem.LogError("Platform Empty", "No platform found that is equal to the platform in we are running the game");
                    return "Unknown";
            }

        }
    }
}
