using System;
using UnityEngine;

/// <summary>
/// What the app tells the backend and the analytics about itself and the device. Init fills the
/// device fields; AutomatizerConfigManager then sets versionCode and compilationNumber from
/// AutomatizerData, and StandaloneInit sets game from StandaloneData.
/// </summary>
public static class ContextAPI {

	// App
	public static string versionCode = string.Empty;
	public static string compilationNumber = string.Empty;
	public static string game = string.Empty;

	// Device
	public static string os = string.Empty;
	public static string deviceModel = string.Empty;
	public static string deviceName = string.Empty;
	public static string deviceID = string.Empty;
	public static DeviceType deviceType = DeviceType.Unknown;

	// Advertising id and vendor id
	public static string idfa = string.Empty;
	public static string idfv = string.Empty;

	public static void Init() {
		os = GetOSName();
		deviceModel = SystemInfo.deviceModel;
		deviceName = SystemInfo.deviceName;
		deviceID = SystemInfo.deviceUniqueIdentifier;
		deviceType = SystemInfo.deviceType;

		// Without a vendor id outside iOS, the device's own id stands in for it.
		idfv = SystemInfo.deviceUniqueIdentifier;
		idfa = GetAdvertisingID();
	}

	/// <summary>
	/// "android", "ios", or the lower-case runtime name anywhere else.
	/// </summary>
	private static string GetOSName() {
		switch (Application.platform) {
			case RuntimePlatform.Android:
				return "android";
			case RuntimePlatform.IPhonePlayer:
				return "ios";
			default:
				return Application.platform.ToString().ToLower();
		}
	}

	/// <summary>
	/// The Google advertising id on Android; empty elsewhere or when the lookup fails.
	/// </summary>
	private static string GetAdvertisingID() {
		if (Application.platform != RuntimePlatform.Android) {
			return string.Empty;
		}

		try {
			return ExtMethods.GetIDFA();
		} catch (Exception e) {
			DebugSystem.LogWarning("ContextAPI: advertising id not available (" + e.Message + ")");
			return string.Empty;
		}
	}
}
