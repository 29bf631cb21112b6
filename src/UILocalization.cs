using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the translation of key into the Text on the same object when it starts, and again on
/// Refresh (after the translations or the key changed). An empty key keeps the text as it is.
/// </summary>
[RequireComponent(typeof(Text))]
public class UILocalization : MonoBehaviour
{
	public string key;

	private void Start()
	{
		Refresh();
	}

	public void Refresh()
	{
		if (string.IsNullOrEmpty(key))
		{
			return;
		}

		Text text = GetComponent<Text>();
		string translation = Localization.GetText(key);
		if (!string.IsNullOrEmpty(translation))
		{
			text.text = translation;
		}

		// Thai text uses the normal font, as the popups do.
		if (Localization.appLocale == "th" && Localization.normalFont != null)
		{
			text.font = Localization.normalFont;
		}
	}
}
