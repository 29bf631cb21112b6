/*
 * Holds the app's static settings. The current environment selects API and web-app base addresses
 * from two tables keyed by the environment's name. Alongside it sit the store platform and getters
 * that read keys from StandaloneData. AutomatizerConfigManager sets the environment, local
 * addresses and platform at startup. StandaloneData must be assigned before any key getter is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public static class Config
{
    public static StandaloneData StandaloneData;
    public static Platform platform;

    public enum EnvironmentMode
    {
        Production,
        PreProduction,
        Development,
        Local
    }
    private static EnvironmentMode environment = EnvironmentMode.Development;
    private static string lessonsJSON = "lessons_config";

    /// <summary>
    /// Keys must match EnvironmentMode names exactly, because RalrezoApiDomain indexes by
    /// environment.ToString().
    /// </summary>
    static Dictionary<string, string> _RalrezoApiDomain = new Dictionary<string, string>
    {
        // API
        {"Production",      "https://api.learnplay.example"},
        {"PreProduction",   "http://apipre.learnplay.example"},
        {"Development",     "http://apidev.learnplay.example"},
        {"Local",           "http://192.168.1.188:3000"}
    };

    static Dictionary<string, string> _RalrezoWebappDomain = new Dictionary<string, string>
    {
        // WEBAPP
        {"Production",      "https://www.learnplay.example/webapp"},
        {"PreProduction",   "http://webpre.learnplay.example/webapp"},
        {"Development",     "http://webdev.learnplay.example/webapp"},
        {"Local",           "http://192.168.1.188:4000/webapp"}
    };

    public static string APIVERSION = "v1";

    public static float fakeLoadingTimeDelay = 0;

    public static string[] defaultInsideGames = new string[]
    {
            "10"
    };
    #region Set
    public static void SetEnvironmentMode(EnvironmentMode environmentMode)
    {
        environment = environmentMode;
    }
    #endregion

    public static void SetIPAddressLocalAPI (string ipAddress)
    {
        _RalrezoApiDomain["Local"] = String.Format("http://{0}", ipAddress);
    }

    public static void SetIPAddressLocalWeb(string ipAddress)
    {
        // Same as SetIPAddressLocalAPI, with /webapp appended after the host.
        _RalrezoWebappDomain["Local"] = String.Format("http://{0}{1}", ipAddress, "/webapp");
    }

    #region Get
    public static EnvironmentMode GetEnvironmentMode()
    {
        return environment;
    }

    public static string GetLessonsJSON()
    {
        return lessonsJSON;
    }

    /// <summary>
    /// True for Local, PreProduction and Development, false for Production.
    /// </summary>
    public static bool DevEnv()
    {
        return environment.ToString().Contains("Local") || environment.ToString().Contains("PreProduction") || environment.ToString().Contains("Development");
    }

    public static string RalrezoApiDomain
    {
        get
        {
            return _RalrezoApiDomain[environment.ToString()];
        }
    }

    public static string RalrezoWebappDomain
    {
        get
        {
            return _RalrezoWebappDomain[environment.ToString()];
        }
    }
    #endregion

    public enum Platform
    {
        IOs,
        Google,
        Amazon,
        Galrotro
    }

    /// <summary>
    /// Matches codes case-insensitively and returns null for an unknown code; a null code throws on
    /// ToLower.
    /// </summary>
    public static Platform? GetPlatform(string platformCode)
    {
        Platform? platform = null;

        switch (platformCode.ToLower())
        {
            case "google":
                platform = Platform.Google;
                break;
            case "ios":
                platform = Platform.IOs;
                break;
            case "amazon":
                platform = Platform.Amazon;
                break;
            case "galrotro":
                platform = Platform.Galrotro;
                break;
        }
        return platform;
    }

    /// <summary>
    /// Same matching rules as GetPlatform, for environment names.
    /// </summary>
    public static EnvironmentMode? GetEnvironment(string environmentCode)
    {
        EnvironmentMode? env = null;

        switch (environmentCode.ToLower())
        {
            case "production":
                env = EnvironmentMode.Production;
                break;
            case "preproduction":
                env = EnvironmentMode.PreProduction;
                break;
            case "development":
                env = EnvironmentMode.Development;
                break;
            case "local":
                env = EnvironmentMode.Local;
                break;
        }

        return env;
    }

    public static string AdjustApiKey()
    {
        return StandaloneData.standalone.adjustData.key;
    }

    /// <summary>
    /// Production uses the production key; every other environment uses the development key.
    /// </summary>
    public static string OneSignalApiKey(EnvironmentMode environment)
    {
        switch (environment)
        {
            case EnvironmentMode.Production:
                return StandaloneData.standalone.oneSignalData.productionKey;
            case EnvironmentMode.PreProduction:
            case EnvironmentMode.Development:
            case EnvironmentMode.Local:
                return StandaloneData.standalone.oneSignalData.developmentKey;
            default:
                return StandaloneData.standalone.oneSignalData.developmentKey;
        }
    }

    public static string StoreKey()
    {
        return StandaloneData.standalone.packageName;
    }

    /// <summary>
    /// Production uses the production key; every other environment uses the development key.
    /// </summary>
    public static string GooglePlayApiKey(EnvironmentMode environment)
    {
        switch (environment)
        {
            case EnvironmentMode.Production:
                return StandaloneData.standalone.androidData.googleProductionKey;
            case EnvironmentMode.PreProduction:
            case EnvironmentMode.Development:
            case EnvironmentMode.Local:
                return StandaloneData.standalone.androidData.googleDevelopmentKey;
            default:
                return StandaloneData.standalone.androidData.googleDevelopmentKey;
        }
    }
}
