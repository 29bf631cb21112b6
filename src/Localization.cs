/*
 * Keeps the active localization document and language settings in static fields on a component
 * that survives scene loads, and resolves text keys against them. Start reads the device language
 * and the saved app locale, loads fonts for that locale, and takes the document
 * LocalizationJSONReader has parsed; RefreshLocalization swaps in newer ones. GetText and HasText
 * look a key up in this order: the current experiment's texts, the user's ad-group texts, the
 * dotted path in the main document, and for product keys a product.default path. GetArray reads
 * only the main document.
 */
using System;
using UnityEngine;

public class Localization : MonoBehaviour
{
    /// <summary>
    /// Replaced by the "version" field of each document passed to RefreshLocalization.
    /// </summary>
    public static string version = "device";

    private static JSON localization = new JSON();

    private static char[] delimiter = new char[] { '.' };

    public string editorLanguage;
    public static string editorISOCode;
    public static string deviceISOCode;
    public static string lastDeviceISOCode;
    public static string appLocale;

    public static Font boldFont;
    public static Font normalFont;

    public static bool loaded = false;

    private static string LAST_DEVICE_ISO_KEY = "LAST_DEVICE_ISO";
    private static string LOCALIZATION_ISO_KEY = "LOCALIZATION_ISO";

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // Copies the inspector value into the static field during Awake, so it is set before this
        // component's Start.
        editorISOCode = editorLanguage;
    }

    void Start()
    {
        this.initLanguage();

        loadFonts();

        // Takes whatever the reader has parsed so far. The reader's later parses arrive through
        // RefreshLocalization.
        localization = LocalizationJSONReader.getLocalization();
    }

    private void initLanguage()
    {
        deviceISOCode = Locale.GetLanguage();

        // A locale chosen through SetLocale is kept in PlayerPrefs; without one, the device
        // language is used.
        appLocale = PlayerPrefs.GetString(LOCALIZATION_ISO_KEY, deviceISOCode);
        // Read before the next line overwrites it, so HasDeviceISOChanged compares this launch
        // with the previous one. On the first launch the stored value is empty.
        lastDeviceISOCode = PlayerPrefs.GetString(LAST_DEVICE_ISO_KEY, string.Empty);
        PlayerPrefs.SetString(LAST_DEVICE_ISO_KEY, deviceISOCode);
    }

    public static void SetLocale(string locale)
    {
        appLocale = locale;
        PlayerPrefs.SetString(LOCALIZATION_ISO_KEY, locale);
    }

    public static bool HasDeviceISOChanged()
    {
        return deviceISOCode != lastDeviceISOCode;
    }

    static private void loadFonts()
    {
        // Depends on appLocale, so initLanguage must run first. "th" gets the Garuda fonts and
        // every other locale gets the GothamRnd ones.
        if (appLocale == "th")
        {
            normalFont = Resources.Load<Font>("Fonts/th/Garuda");
            boldFont = Resources.Load<Font>("Fonts/th/Garuda-Bold");
        }
        else
        {
            normalFont = Resources.Load<Font>("Fonts/GothamRnd-Light");
            boldFont = Resources.Load<Font>("Fonts/GothamRnd-Bold");
        }
    }
	
	public static void RefreshLocalization(JSON json)
	{
        localization = json;

        Localization.version = json.ToString("version");
    }

    public static bool HasText(string key)
    {
        if (string.IsNullOrEmpty(key)) return false;

        string aux = string.Empty;

        aux = TryGetKeyFromExperiment(key);
        if (!string.IsNullOrEmpty(aux)) return true;

        aux = TryGetKeyFromAdGroup(key);
        if (!string.IsNullOrEmpty(aux)) return true;

        string[] keysSplit = key.Split(delimiter);
        JSON iJson = Localization.localization;

        try
        {
            //get the nested object
            for (int i = 0; i < keysSplit.Length - 1; i++)
            {
                iJson = iJson.ToJSON(keysSplit[i]);
            }
        }
        catch
        {
            // Unlike GetText, a failure while walking the path returns false instead of reading
            // from a partial path.
            return false;
        }

        aux = iJson.ToString(keysSplit[keysSplit.Length-1]);
        // When the main document has nothing, product keys are retried under product.default via
        // AdGroupFallback.
        if (string.IsNullOrEmpty(aux))
        {
            key = AdGroupFallback(key);
            keysSplit = key.Split(delimiter);
            iJson = Localization.localization;

            try
            {
                //get the nested object
                for (int i = 0; i < keysSplit.Length - 1; i++)
                {
                    iJson = iJson.ToJSON(keysSplit[i]);
                }
            }
            catch
            {
                return false;
            }

            aux = iJson.ToString(keysSplit[keysSplit.Length - 1]);
        }


        if (string.IsNullOrEmpty(aux))
        {
            return false;
        }
        
        return true;
    }

    public static string GetText(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            DebugSystem.LogError("Key_Empty", "Key cannot be empty");
            return null;
        }

        string aux = string.Empty;

        // Experiment texts, then ad-group texts, take precedence over the main document.
        aux = TryGetKeyFromExperiment(key);
        if (!string.IsNullOrEmpty(aux)) return aux;

        aux = TryGetKeyFromAdGroup(key);
        if (!string.IsNullOrEmpty(aux)) return aux;

        string[] keysSplit = key.Split(delimiter);
        JSON iJson = Localization.localization;
        try
        {
            //get the nested object
            for (int i = 0; i < keysSplit.Length - 1; i++)
            {
                iJson = iJson.ToJSON(keysSplit[i]);
            }
        }
        catch
        {
            // After logging, the lookup continues from the object reached so far.
            DebugSystem.LogError("Key_NotFound", "Localization (1) - Can't be found: " + key);
        }

        //if value not found try fallback
        aux = iJson.ToString(keysSplit[keysSplit.Length - 1]);
        if (string.IsNullOrEmpty(aux))
        {
            key = AdGroupFallback(key);
            keysSplit = key.Split(delimiter);
            iJson = Localization.localization;
            try
            {
                //get the nested object
                for (int i = 0; i < keysSplit.Length - 1; i++)
                {
                    iJson = iJson.ToJSON(keysSplit[i]);
                }
            }
            catch
            {
                DebugSystem.LogError("Key_NotFound", "Localization (1) - Can't be found: " + key);
            }

            aux = iJson.ToString(keysSplit[keysSplit.Length - 1]);
        }


        if(string.IsNullOrEmpty(aux))
        {
            DebugSystem.LogError("Key_NotFound", "Localization (2) - Can't be found: " + key);
        }

        return aux;
    }

    public static string[] GetArray(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            DebugSystem.LogError("Key_Empty", "Key cannot be empty");
            return null;
        }

        string[] keysSplit = key.Split(delimiter);
        JSON iJson = Localization.localization;
        try
        {
            //get the nested object
            for (int i = 0; i < keysSplit.Length - 1; i++)
            {
                iJson = iJson.ToJSON(keysSplit[i]);
            }
        }
        catch
        {
            DebugSystem.LogError("Key_NotFound", "Localization (1) - Can't be found: " + key);
        }

        string[] aux = iJson.ToArray<string>(keysSplit[keysSplit.Length - 1]);
        if (aux == null)
        {
            DebugSystem.LogError("Key_NotFound", "Localization (2) - Can't be found: " + key);
        }


        return aux;
    }

    private static string AdGroupFallback(string key)
    {
        // Example: "product.premium.title" gives fallBack "product.premium" and becomes
        // "product.default.title". Keys whose first segment is not "product" are returned
        // unchanged.
        if (key.Split('.')[0] == "product")
        {
            string[] keyParts = key.Split('.');
            string fallBack = keyParts[0] + '.' + keyParts[1];
            // Replace swaps every occurrence of the first two segments, not only the prefix.
            key = key.Replace(fallBack, "product.default");

        }

        return key;
    }

    private static string TryGetKeyFromAdGroup(string key)
    {
        if (!AdGroupController.InAdGroup())
            return null;

        string adGroupName = RalrezoManager.GetInstance().user.adGroupCode;
        // Looks under the user's ad-group code, then texts, then appLocale, and reads the whole
        // key as one field; no dotted-path walk is done here.
        JSON adGroupJson = ConfigJSONReader.Adgroup.ToJSON(adGroupName).ToJSON("texts");
        if (adGroupJson != null && adGroupJson.serialized != String.Empty && adGroupJson.serialized != "{}")
        {
            JSON iJson = adGroupJson.ToJSON(appLocale);
            if (iJson != null && iJson.serialized != String.Empty && iJson.serialized != "{}")
            {
                string aux = iJson.ToString(key);
                if (!string.IsNullOrEmpty(aux))
                {
                    return aux;
                }
            }
        }

        return null;
    }

    private static string TryGetKeyFromExperiment(string key)
    {
        //Experiment.
        if (RalrezoManager.GetInstance().experimentController == null) return null;
        if (!RalrezoManager.GetInstance().experimentController.IsInExperiment()) return null;
        // Same shape as the ad-group lookup: texts, then appLocale, then the whole key as one
        // field of the current experiment's object.
        JSON experimentJson = RalrezoManager.GetInstance().experimentController.getExperiment(RalrezoManager.GetInstance().user.ExperimentName);
        if (experimentJson != null && experimentJson.serialized != string.Empty && experimentJson.serialized != "{}")
        {
            JSON iJson = experimentJson.ToJSON("texts").ToJSON(appLocale);
            if (iJson != null && iJson.serialized != string.Empty && iJson.serialized != "{}")
            {
                string aux = iJson.ToString(key);
                if (!string.IsNullOrEmpty(aux))
                {
                    return aux;
                }
            }
        }

        return null;
    }

    private static string FilterLanguageISOCode(string isoCode)
    { 
        // Keeps the part before the first hyphen, so "pt-BR" becomes "pt". Null or empty input is
        // returned as given.
        string fixISOCode = isoCode;
        if (!string.IsNullOrEmpty(isoCode))
        {
            string[] isoCodeSplit = isoCode.Split('-');
            fixISOCode = isoCodeSplit[0];
        }

        return fixISOCode;
    }
}
