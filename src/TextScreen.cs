/*
 * Localized message screen with a single close action, built from a prefab by Create. Start tints
 * the header from config and hooks the back action. Close, reached by the button or by back,
 * unhooks the back action, destroys the screen and then runs the optional callback.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

public class TextScreen : MonoBehaviour
{
    [Header("Components")]
    public UnityEngine.UI.Image top;
    public UnityEngine.UI.Text description;

    private Callback m_callback;
    public delegate void Callback();

	public static TextScreen Create(string txt, Callback _callback) {
        GameObject newGO = ResourcesMgr.instance.LoadFromResources<GameObject>("UI/UI - Text Screen");
        newGO = GameObject.Instantiate(newGO);
        TextScreen screen = newGO.GetComponent<TextScreen>();
        screen.description.text = Localization.GetText(txt);
        screen.m_callback = _callback;

        return screen;
    }
	    
    void Start()
    {
        SetDesign();
		AppController.AddBack (ForceClose);
    }

    void SetDesign()
    {
        Color c = Color.blue;
        ColorUtility.TryParseHtmlString(ConfigJSONReader.getFeature("parentalControl").ToString("topColor"), out c);
        top.color = c;

		if (Localization.appLocale == "th") {
			description.font = Localization.normalFont;
		}
    }

	public void Close () {
		AppController.RemoveBack (ForceClose);
		Destroy (gameObject);
		// Unity's Destroy takes effect at the end of the frame, so the callback still runs while
		// the screen is in place.
		if (m_callback != null) {
			m_callback();
		}
	}
	
    private void ForceClose() {
        Close();
    }

}
