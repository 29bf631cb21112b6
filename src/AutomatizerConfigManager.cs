/*
 * Construction initializes ContextAPI, loads the AutomatizerData asset from Resources and copies
 * its values into static settings. These cover build numbers, environment, local addresses,
 * platform, cohort test, logging and debug mode, and the analytics and push-notification keys. The
 * asset must exist under that name, since its fields are read directly.
 */
using com.adjust.sdk;
using UnityEngine;

public class AutomatizerConfigManager
{
    public static AutomatizerData data;

    public AutomatizerConfigManager ()
    {
        ContextAPI.Init ();

        data = Resources.Load<AutomatizerData>("AutomatizerData");
        ContextAPI.versionCode = data.appVersionCode;
        ContextAPI.compilationNumber = data.compilationNumber;
        Config.SetEnvironmentMode (data.appEnvironment);

        Config.SetIPAddressLocalAPI (data.ipAddressLocalAPI);
        Config.SetIPAddressLocalWeb (data.ipAddressLocalWeb);
        Config.platform = data.platform;

        AdjustMgr.environment = data.adjustEnvironment;

        // Cohort Test
        User.EnableCohortTest(data.cohortTestEnable);
        User.SetCohortTestName(data.cohortTestName);

        // Debug
        DebugSystem.logLevel = data.debugLogLevel;
        DebugMode.showDebugMode = data.showDebugMode;
        // The reporter is started only when debug mode is turned on in the asset.
        if(DebugMode.showDebugMode) Reporter.InitReporter();

        AdjustMgr.appToken = data.adjustKey;

        OneSignalManager.googleProjectID = data.oneSignalGoogleProjectId;
        OneSignalManager.oneSignalApiKeyDevelopment = data.oneSignalDevelopmentKey;
        OneSignalManager.oneSignalApiKeyProduction = data.oneSignalProductionKey;
    }
}
