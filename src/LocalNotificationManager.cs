/*
 * Schedules an Android local notification by calling a static Java method through
 * AndroidJavaClass. Both AddNotification overloads go through a lazily created singleton to
 * sendAndroid. sendAndroid turns the target time into a delay in milliseconds from now.
 */
using System;
using UnityEngine;

public class LocalNotificationManager {
	private static LocalNotificationManager m_instance;

	/// <summary>
	/// These Java class names are looked up at run time, so they must exist in the Android build.
	/// </summary>
	private static string fullClassName = "net.agasper.unitynotification.UnityNotificationManager";
	private static string mainActivityClassName = "es.belsadex.UnityPlayerOverride";

	public static LocalNotificationManager GetInstance() {
		if (m_instance == null) {
			m_instance = new LocalNotificationManager ();
		}
		return m_instance;
	}

	public static void AddNotification(string title, string body, int ticks) {
		// The int is taken as a delay in ticks, 100 ns units, counted from now.
		DateTime time = DateTime.Now.AddTicks(ticks);
		GetInstance ().sendAndroid (title, body, time);
	}

	public static void AddNotification(string title, string body, DateTime time) { 
		GetInstance ().sendAndroid (title, body, time);
	}
		
		#region Internal methods
	private void sendAndroid (string title, string body, DateTime time) {
		Debug.Log ("add notification for " + time.ToShortTimeString());
		TimeSpan t = time - System.DateTime.Now;
		AndroidJavaClass javaClass = new AndroidJavaClass(fullClassName);

		if (javaClass != null) {
			
			// The cast drops fractions, and a time in the past gives a negative value. For
			// example, 90.7 seconds becomes 90, which is sent as 90000 ms.
			long secondsToFire = (long)t.TotalSeconds;

			int fireOnce = 1;
			int repeatInterval = 1;
			int play_when_user_is_away = 1;
			int number = 0;
			Color32 smallIconColor = new Color32(147, 147, 147, 255);

			string smallIcon = "ic_stat_onesignal_default";
			// The icon colour is packed as r·65536 + g·256 + b. For 147, 147, 147 that gives
			// 9,671,571.
			javaClass.CallStatic("SetNotification", 1, secondsToFire*1000, title, body, body, fireOnce, repeatInterval, play_when_user_is_away,
				string.Empty,
				smallIcon, smallIconColor.r*65536 + smallIconColor.g*256 + smallIconColor.b, number, mainActivityClassName);
		}

	}

	#endregion
}
