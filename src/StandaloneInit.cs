/*
 * On Awake, loads the StandaloneData asset, gives it to Config and applies the selected entry's
 * lowercased code and voice language.
 */
using UnityEngine;

public class StandaloneInit : MonoBehaviour
{
	void Awake()
	{
        StandaloneData content = Resources.Load<ScriptableObject>("StandaloneData") as StandaloneData;
        Config.StandaloneData = content;
        ContextAPI.game =  content.standalone.appCode.ToLower();
        Voices.setLang( content.standalone.voiceLang);
	}
}
