/*
 * Keeps the selected voice language as a short code saved in PlayerPrefs and loads voice clips
 * from that language's bundle folder. One persistent instance decides at startup whether to keep
 * the saved code, show a selection popup, or derive a code from the device language.
 */
using UnityEngine;
using System.Collections.Generic;

public class Voices : MonoBehaviour{

	public enum VoicesLang {english,spanish,chinese,portuguese};

    public static Voices instance;

    public static Dictionary<int,string> dic = new Dictionary<int, string> () {
        {0, "en"}, {1, "es"}, {2, "zh"}, { 3, "pt" }
    };

    private static string _lang;
    public static string lang = "en";

    public bool startPopUp = true;

    public bool portuguese = true;

    public static void setLang(VoicesLang language )
    {
        // Enum values outside 0..3, such as those from a cast int, fall back to the device
        // language.
        if ((int)language < 0 || (int)language > 3)
        {
            setDefaultLanguage();
            return;
        }

        lang = dic[(int)language];
        PlayerPrefs.SetString( "VOICE_SELECTED", lang);
    }

    void Awake()
    {
        if( instance != null )
        {
            Destroy( gameObject );
            return;
        }
        instance = this;
        DontDestroyOnLoad( gameObject );

        lang = PlayerPrefs.GetString("VOICE_SELECTED");
        // GetInt returns 0 when the key is missing, so the popup or default runs on first launch
        // even if a language is saved; later launches keep any saved code.
        bool firstTime = PlayerPrefs.GetInt("VOICES_FIRST_TIME") == 0;
        if (firstTime)
        {
            PlayerPrefs.SetInt("VOICES_FIRST_TIME", 1);
        }
        else
        {
            if (!string.IsNullOrEmpty(lang))
            {
                return;
            }
        }

		if ( startPopUp )
			makeSelectVoicePopup ();
		else
			setDefaultLanguage ();
	}

    public static void setDefaultLanguage()
    {
        string code = Localization.deviceISOCode;
        // Any device code other than the listed Chinese, Spanish or Portuguese ones becomes "en";
        // "zh-hans" and "zh-hant" are stored as they are.
        if (code != "zh" && code != "zh-hans" && code != "zh-hant"
        && code != "es" && code != "pt")
            code = "en";
        lang = code;
        PlayerPrefs.SetString("VOICE_SELECTED", lang);
    }

    private void makeSelectVoicePopup()
    {
        var popUp = Resources.Load<GameObject>("Prefabs/SelectLanguagePopUp");
        popUp = GameObject.Instantiate(popUp);
    }
    
    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public static AudioClip loadVoice(string voiceName, string format = ".wav")
    {
        // Example: lang "es" and voice "intro" give Assets/Audio/Voices/Resources/es/intro.wav.
        string path = "Assets/Audio/Voices/Resources/" + lang + "/" + voiceName + format;

        var loadedAs = ResourcesMgr.instance.LoadFromBundle<AudioClip>(path, Belsadex.Bravetor.Model.Bundle.Type.voices);
        
        return loadedAs;
    }

}
