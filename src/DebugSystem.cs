using System;
using UnityEngine;

/// <summary>
/// The app's log. Messages go to the Unity console when logLevel lets them through; errors are
/// also raised through OnLogError, whatever the level, so they can be reported.
/// </summary>
public static class DebugSystem {

	/// <summary>
	/// How much reaches the console. Each level also shows the ones above it in this list.
	/// </summary>
	public enum LogLevel {
		NONE = 0,
		ERROR = 1,
		WARNING = 2,
		ALL = 3
	}

	public static LogLevel logLevel = LogLevel.ALL;

	/// <summary>
	/// Raised by LogError with its tag and message.
	/// </summary>
	public static event Action<string, object> OnLogError;

	/// <summary>
	/// Called once at start-up, after AutomatizerConfigManager has set logLevel; it writes the level
	/// in use so a log shows what it may be missing.
	/// </summary>
	public static void Init() {
		Log("[DebugSystem] Log level " + logLevel);
	}

	public static void Log(string message) {
		if (logLevel >= LogLevel.ALL) {
			Debug.Log(message);
		}
	}

	public static void LogWarning(string message) {
		if (logLevel >= LogLevel.WARNING) {
			Debug.LogWarning(message);
		}
	}

	public static void LogError(string tag, object message) {
		if (logLevel >= LogLevel.ERROR) {
			Debug.LogError(string.Format("[{0}] {1}", tag, message));
		}

		if (OnLogError != null) {
			// A failing listener must not break the code that logged; it is written straight to the
			// console so it does not come back here.
			try {
				OnLogError(tag, message);
			} catch (Exception e) {
				Debug.LogError("[DebugSystem] OnLogError listener failed: " + e.Message);
			}
		}
	}
}
