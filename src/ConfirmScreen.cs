/*
 * Shows a localized yes/no dialog built from a prefab and reports the choice through a callback.
 * Create instantiates the prefab, stores the callback and its extra parameters, and fills both
 * texts. Start then tints the header and hooks the device back action as a cancel. Every exit goes
 * through Close, which invokes the callback with the stored parameters, removes the back hook and
 * destroys the object.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

public class ConfirmScreen : MonoBehaviour
{
    [Header("Components")]
    public UnityEngine.UI.Image top;
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text description;

    /// <summary>
    /// Set only by Create and may be null, in which case Close just destroys the screen.
    /// </summary>
    private Callback m_callback;
    public delegate void Callback(bool success, object[] parameters = null);
    private object[] callbackParameters;

	/// <summary>
	/// Both text arguments are localization keys, and the extra parameters are handed back to the
	/// callback unchanged.
	/// </summary>
	public static ConfirmScreen Create(string titleTextKey, string middleTextKey, Callback callback, params object[] parameters) {
        GameObject newGO = ResourcesMgr.instance.LoadFromResources<GameObject>("UI/UI - Confirm Screen");
        newGO = GameObject.Instantiate(newGO);
        ConfirmScreen screen = newGO.GetComponent<ConfirmScreen>();
        screen.m_callback = callback;
        screen.callbackParameters = parameters;
        screen.title.text = Localization.GetText(titleTextKey);
        screen.description.text = Localization.GetText(middleTextKey);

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
        // The header colour comes from the "topColor" HTML string in the parentalControl feature
        // config.
        ColorUtility.TryParseHtmlString(ConfigJSONReader.getFeature("parentalControl").ToString("topColor"), out c);
        top.color = c;

        // The Thai locale switches both labels to Localization.normalFont.
        if (Localization.appLocale == "th")
        {
            title.font = Localization.normalFont;
            description.font = Localization.normalFont;
        }
    }

	public void OnClick (bool success) {
		Close (success);
	}

    public void Close (bool success) {
        if (success) {
            if (m_callback != null) {
                m_callback.Invoke(true, callbackParameters);
            }
        } else {
            if (m_callback != null) {
                m_callback.Invoke(false, callbackParameters);
            }
        }
        
		// Removing the back hook stops the back action from calling Close on a destroyed screen.
		AppController.RemoveBack (ForceClose);
        Destroy (gameObject);
    }
    
    private void ForceClose() {
        Close(false);
    }

}
