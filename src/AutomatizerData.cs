/*
 * Holds per-build settings as a Unity asset edited in the Inspector. AutomatizerConfigManager
 * loads it from Resources and copies the environment, local addresses, platform, logging, cohort
 * test and key fields into static settings.
 */
using com.adjust.sdk;
using UnityEngine;

public class AutomatizerData : ScriptableObject
{
	[SerializeField]
	public string appVersionCode;
	[SerializeField]
	public string compilationNumber;
	[SerializeField]
	public string storeKey;

	/// <summary>
	/// The nested classes are marked serializable so Unity stores them and shows them as groups in
	/// the Inspector.
	/// </summary>
	[System.Serializable][SerializeField]
	public class AndroidClass
	{
		[SerializeField]
		public int bundleVersionCode;
	}
	[SerializeField]
	public AndroidClass Android;

	[System.Serializable][SerializeField]
	public  class iOSClass
	{
		[SerializeField]
		public string buildNumber;
	}
	[SerializeField]
	public iOSClass IOS;
	[SerializeField]
	public Config.EnvironmentMode appEnvironment = Config.EnvironmentMode.Development;
	/// <summary>
	/// Only the host part is stored here; Config.SetIPAddressLocalAPI adds the scheme.
	/// </summary>
	[SerializeField]
	public string ipAddressLocalAPI;
	[SerializeField]
	public string ipAddressLocalWeb;
	[SerializeField]
	public int appIndex;
	[SerializeField]
	public string appName;
	[SerializeField]
	public string appCode;
	[SerializeField]
	public AdjustEnvironment adjustEnvironment;
	[SerializeField]
	public bool uploadToDropbox;
	[SerializeField]
	public bool cohortTestEnable;
	[SerializeField]
	public string cohortTestName = string.Empty;
	[SerializeField]
	public string lessonsTestName = string.Empty;

	[SerializeField]
	public bool showDebugMode;
	[SerializeField]
	public DebugSystem.LogLevel debugLogLevel = DebugSystem.LogLevel.ALL;
	[SerializeField]
	public Config.Platform platform;

	[SerializeField]
	public string oneSignalDevelopmentKey = string.Empty;
	[SerializeField]
	public string oneSignalProductionKey = string.Empty;
	[SerializeField]
	public string oneSignalGoogleProjectId = string.Empty;
	[SerializeField]
	public string adjustKey = string.Empty;
}
