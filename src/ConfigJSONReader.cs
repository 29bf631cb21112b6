/*
 * Downloads, caches and parses the app's configuration JSON, and exposes its sections through
 * static accessors on one lazily created instance. Creating the instance runs the base
 * constructor, which parses any config saved under the persistent-data path, so values are
 * available before a download finishes. A successful download later runs parse again, and the base
 * class then saves the new text. Besides keeping sections in fields, parse hands parts of the
 * config to other managers: experiments, rate-us reward data, promotions and referral settings.
 * Accessors return whatever the last parse left, which is null for sections never received.
 */
using System.Linq;
using static Belsadex.Bravetor.Analytics.Events;

public class ConfigJSONReader : JSONReader
{

    /// <summary>
    /// Created on the first getInstance call and reused by every later call.
    /// </summary>
    private static ConfigJSONReader instance = null;

    public static ConfigJSONReader getInstance()
    {
        if (instance == null)
        {
            instance = new ConfigJSONReader();
        }
        return instance;
    }

    protected override void onLocalFail()
    {
        DebugSystem.LogError("Config_Local_Fail", "Config JSON Local failed");
    }

    protected override void onDownloadFail()
    {
        // Logged as an error only when the local load is also flagged as failed. Otherwise only a
        // warning is written, and the fields keep what the earlier local parse set.
        if (allreadyLocalFail)
            DebugSystem.LogError("Config_Download_Fail", "Config JSON Download failed");
        else
            DebugSystem.LogWarning("Config JSON Download failed (Offline Mode) - Using local JSON");
    }

    private JSON configjson;
    private string _version;
    private JSON _features;
    private JSON[] _payment;
    private JSON _paymentDefaultProduct;
    private JSON _paymentDefaultProductFromInvitation;
    private JSON _levelsConfig;
    private JSON _adGroup;
    private JSON _downloaderMgrConfig;
    private JSON[] _topics;
    private JSON _minimunVersion;
    private JSON _tutorialConfig;
    private JSON _scrollConfig;
    private JSON _forParentsConfig;
    /// <summary>
    /// Defaults to true and changes only when a parsed config has a "facebook" key. Field
    /// initializers run before the base constructor, so this default is already set when the saved
    /// config is parsed during construction.
    /// </summary>
    public bool facebookAllowed = true;

    /// <summary>
    /// Each optional section is assigned only when its key is present, so a section missing from a
    /// newer config keeps the value from the previous parse. The whole document and the experiment
    /// controller are replaced on every call.
    /// </summary>
    protected override void parse(JSON json)
    {
        var fields = json.fields;

        this.configjson = json;
        RalrezoManager.GetInstance().experimentController = new ExperimentController(json.ToJSON("experiments"));

        // Called after the experiment controller is replaced above, so any use it makes of that
        // controller gets the one built from this config.
        RalrezoManager.GetInstance().user.calculateExperimentID();

        if (fields.ContainsKey("version"))
        {
            this._version = json.ToString("version");
        }

        if (fields.ContainsKey("features"))
        {
            this._features = json.ToJSON("features");
            // The rate-us reward data is passed on whenever "features" is present, even when that
            // object has no "rateUsReward" entry.
            RateUsRewardController.GetData(_features.ToJSON("rateUsReward"));
        }

        if (fields.ContainsKey("payment"))
        {
            this._payment = json.ToArray<JSON>("payment");
        }

        if (fields.ContainsKey("paymentDefaultProduct"))
        {
            this._paymentDefaultProduct = json.ToJSON("paymentDefaultProduct");
        }

        if (fields.ContainsKey("paymentDefaultProductFromInvitation"))
        {
            this._paymentDefaultProductFromInvitation = json.ToJSON("paymentDefaultProductFromInvitation");
        }

        if (fields.ContainsKey("facebook"))
        {
            facebookAllowed = json.ToBoolean("facebook");
        }

        if (fields.ContainsKey("levelsConfig"))
        {
            this._levelsConfig = json.ToJSON("levelsConfig");
        }
        
        if (fields.ContainsKey("topics"))
        {
            this._topics = json.ToArray<JSON>("topics");
        }

        if (fields.ContainsKey("downloaderMgrConfig"))
        {
            this._downloaderMgrConfig = json.ToJSON("downloaderMgrConfig");
        }

        if (fields.ContainsKey("adgroup"))
        {
            this._adGroup = json.ToJSON("adgroup");
        }

        if (fields.ContainsKey("minimunVersion"))
        {
            this._minimunVersion = json.ToJSON("minimunVersion");
        }

        if (fields.ContainsKey("tutorialConfig"))
        {
            this._tutorialConfig = json.ToJSON("tutorialConfig");
        }

        if (fields.ContainsKey("scrollConfig"))
        {
            this._scrollConfig = json.ToJSON("scrollConfig");
        }

        if (fields.ContainsKey("forParents"))
        {
            this._forParentsConfig = json.ToJSON("forParents");
        }

        if(fields.ContainsKey("promotions")){
            ReferralMgr.GetInstance().ParsePromotions(json.ToArray<JSON>("promotions"));
        }

        if(fields.ContainsKey("referral")){
            ReferralMgr.GetInstance().ParseReferral(json.ToJSON("referral"));
        }
    }

    protected override string getJSONPath()
    {
        // Built from the game, version code and device language. The tick count makes each request
        // URL different: two calls made a moment apart differ only in the t value.
        string path = RalrezoAPI.MONKIAPIDOMAIN +  "/configs/"+ContextAPI.game+"?app_version=" + ContextAPI.versionCode +
            "&t=" + System.DateTime.Now.Ticks + "&language_code=" + Locale.GetLanguage();
        return path;
    }

    protected override string getJSONSavePath()
    {
        // The downloaded text is written here and read back by the base constructor on the next
        // creation of the instance.
        var path = System.IO.Path.Combine(AppController.GetPersistentDataPath(), @"Config/config");
        return path;
    }

    /// <summary>
    /// The full parsed document, also used as the root for the dotted-key lookups at the end of the
    /// class.
    /// </summary>
    public static JSON ConfigJson
    {
        get
        {
            return getInstance().configjson;
        }
    }

    public static string Version
    {
        get
        {
            return ConfigJSONReader.getInstance()._version;
        }
    }

    public static JSON Features
    {
        get
        {
            return ConfigJSONReader.getInstance()._features;
        }
    }

    public static JSON[] Payment
    {
        get
        {
            return getInstance()._payment;
        }
    }

    public static JSON Adgroup
    {
        get
        {
            return getInstance()._adGroup;
        }
    }

    public static JSON MinimunVersion
    {
        get
        {
            return getInstance()._minimunVersion;
        }
    }
    
    public static JSON getFeature(string feature)
    {
        return getInstance()._features.ToJSON(feature);
    }

    public static JSON getPayment (int order)
    {
        // With three payment entries, orders 0 to 2 return an entry and order 3 or more returns
        // null.
        if (order >= ConfigJSONReader.getInstance()._payment.Length) return null;
        return ConfigJSONReader.getInstance()._payment[order];
    }

    public static JSON getDownloaderConfig()
    {
        return getInstance()._downloaderMgrConfig;
    }

    public static JSON getTutorialConfig()
    {
        return getInstance()._tutorialConfig;
    }
    
    public static JSON getScrollConfig()
    {
        return getInstance()._scrollConfig;
    }

    public static JSON getForParentsConfig()
    {
        return getInstance()._forParentsConfig;
    }

    public static string PaymentDefaultProduct
    {
        get
        {
            string ret = string.Empty;
            // Amazon and Google read their own key from the "paymentDefaultProduct" object.
            // Galrotro and any platform not listed return an empty string.
            switch (Config.platform)
            {
                case Config.Platform.Amazon:
                    ret = getInstance()._paymentDefaultProduct.ToString("amazon");
                    break;
                case Config.Platform.Google:
                    ret = getInstance()._paymentDefaultProduct.ToString("google");
                    break;
                case Config.Platform.Galrotro:
                    ret = string.Empty;
                    break;
            }
            return ret;
        }
    }

    public static string PaymentDefaultProductFromInvitation
    {
        get
        {
            string ret = string.Empty;
            // Same selection as PaymentDefaultProduct, but from the invitation object. Only Amazon
            // and Google get a value; every other platform gets an empty string.
            switch (Config.platform)
            {
                case Config.Platform.Amazon:
                    ret = getInstance()._paymentDefaultProductFromInvitation.ToString("amazon");
                    break;
                case Config.Platform.Google:
                    ret = getInstance()._paymentDefaultProductFromInvitation.ToString("google");
                    break;
            }
            return ret;
        }
    }

    public static JSON getLevelsConfig()
    {
        return ConfigJSONReader.getInstance()._levelsConfig;
    }

    public static JSON[] getTopics()
    {
        return ConfigJSONReader.getInstance()._topics;
    }

    /// <summary>
    /// Reads a string array by dotted path: "a.b.list" walks to a, then b, then reads "list". A key
    /// without dots reads straight from the top level.
    /// </summary>
    public static string[] GetArray(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            DebugSystem.LogError("Key_Empty", "Key cannot be empty");
            return null;
        }

        string[] keysSplit = key.Split('.');
        // Reads the static field directly, so getInstance must have run before this call.
        JSON iJson = ConfigJSONReader.instance.configjson;
        try
        {
            for (int i = 0; i < keysSplit.Length - 1; i++)
            {
                iJson = iJson.ToJSON(keysSplit[i]);
            }
        }
        catch
        {
            // After logging, the lookup carries on from the last object reached, so the final read
            // runs on that partial path.
            DebugSystem.LogError("Key_NotFound", "Config - Can't be found (1): " + key);
        }

        string[] aux = iJson.ToArray<string>(keysSplit[keysSplit.Length - 1]);
        if (aux == null)
        {
            DebugSystem.LogError("Key_NotFound", "Config - Can't be found (2): " + key);
        }


        return aux;
    }


    /// <summary>
    /// Same dotted-path walk as GetArray, ending with a string read. For example, "features.x.name"
    /// reads "name" from the object at features.x.
    /// </summary>
    public static string GetString(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            DebugSystem.LogError("Key_Empty", "Key cannot be empty");
            return null;
        }

        string[] keysSplit = key.Split('.');
        JSON iJson = ConfigJSONReader.instance.configjson;
        try
        {
            for (int i = 0; i < keysSplit.Length - 1; i++)
            {
                iJson = iJson.ToJSON(keysSplit[i]);
            }
        }
        catch
        {
            DebugSystem.LogError("Key_NotFound", "Config - Can't be found (1): " + key);
        }

        string aux = iJson.ToString(keysSplit[keysSplit.Length - 1]);
        if (aux == null)
        {
            DebugSystem.LogError("Key_NotFound", "Config - Can't be found (2): " + key);
        }


        return aux;
    }
}
