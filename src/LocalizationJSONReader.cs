/*
 * Singleton reader for the localization document, requested for the device language and falling
 * back to English. The tryWithDefaultLanguage flag switches both the URL and the save path to
 * English. The failure hooks set it, while ResetFlags and every parse clear it. Each parse hands
 * the document to Localization and sets the app locale from the document's "locale" field.
 */
using static Belsadex.Bravetor.Analytics.Events;
using UnityEngine;
using Logs = Belsadex.Bravetor.Analytics.Events.Logs;

public class LocalizationJSONReader : JSONReader
{
    private static LocalizationJSONReader _instance;

    public static LocalizationJSONReader getInstance()
    {
        if (LocalizationJSONReader._instance == null)
        {
            LocalizationJSONReader._instance = new LocalizationJSONReader();
        }
        return LocalizationJSONReader._instance;
    }

    private JSON localizationJSON;
    private bool tryWithDefaultLanguage = false;

    protected override void ResetFlags()
    {
        // Cleared before the base reset, so the next URL and save path use the device language
        // again.
        this.tryWithDefaultLanguage = false;
        base.ResetFlags();
    }

    protected override void onLocalFail()
    {
        DebugSystem.LogError("Localization_LocalFail", "There is no local file for this localization: " + Localization.deviceISOCode +". Trying with default");

        this.tryWithDefaultLanguage = true;
        this.loadFromResources();
        
    }

    protected override void onDownloadFail()
    {
        // The saved file checked here follows the current flag and locale. When none exists, the
        // English document is requested with the same callback.
        if (this.existsSavedJSON())
        {
            DebugSystem.LogWarning("Localization JSON Download failed (Offline Mode) - Using local JSON");
        }
        else
        {
            this.tryWithDefaultLanguage = true;
            DebugSystem.LogError("Localization_DownloadFail", "There is no internet file for this localization: " + Localization.deviceISOCode + ". Trying with default");
            this.reloadFile(this.m_callback, this.getJSONPath());
        }
    }

    protected override void parse(JSON json)
    {
        // The base class saves after parse, so clearing the flag here makes the save path come
        // from the locale set below rather than the English default.
        this.tryWithDefaultLanguage = false;
        this.localizationJSON = json;
        Localization.RefreshLocalization(json);

        var locale = json.ToString("locale");
        Localization.SetLocale(locale);
    }

    protected override string getJSONPath()
    {
        string path = RalrezoAPI.MONKIAPIDOMAIN +"/languages/";
        if (this.tryWithDefaultLanguage)
        {
            path += "en";
        }
        else
        {
            path += Localization.deviceISOCode;
        }

        // For a device code "fr", the path becomes the domain plus
        // "/languages/fr?app_version=...&app_code=...".
        path += string.Format("?app_version={0}&app_code={1}", ContextAPI.versionCode, ContextAPI.game);

        return path;
    }

    protected override string getJSONSavePath()
    {
        string path;
        if (this.tryWithDefaultLanguage)
        {
            path = System.IO.Path.Combine(AppController.GetPersistentDataPath(), @"Localization/en");
        }
        else
        {
            var locale = Localization.deviceISOCode;
            // Prefers the app locale over the device code, so a document whose "locale" differs
            // from the device language is saved under its own locale.
            if (!string.IsNullOrEmpty(Localization.appLocale)) { locale = Localization.appLocale; }
            path = System.IO.Path.Combine(AppController.GetPersistentDataPath(), @"Localization/" + locale);
        }

        return path;
    }

    public static JSON getLocalization()
    {
        return getInstance().localizationJSON;
    }
}
