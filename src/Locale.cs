using System.Globalization;

/// <summary>
/// The device language as the localization files name it: a lower-case two-letter ISO code such
/// as "en" or "th", and "zh-hans" or "zh-hant" for the two Chinese scripts.
/// </summary>
public static class Locale {

	private const string DEFAULT_LANGUAGE = "en";

	public static string GetLanguage() {
		CultureInfo culture = CultureInfo.CurrentUICulture;
		string iso = culture.TwoLetterISOLanguageName;

		// The invariant culture ("iv") means the device gave no language.
		if (string.IsNullOrEmpty(iso) || iso == "iv") {
			return DEFAULT_LANGUAGE;
		}

		iso = iso.ToLowerInvariant();
		if (iso == "zh") {
			return GetChineseScript(culture);
		}
		return iso;
	}

	/// <summary>
	/// Taiwan, Hong Kong, Macau and cultures under "zh-Hant" write traditional Chinese; the rest
	/// simplified.
	/// </summary>
	private static string GetChineseScript(CultureInfo culture) {
		for (CultureInfo c = culture; c != null && !string.IsNullOrEmpty(c.Name); c = c.Parent) {
			string name = c.Name.ToLowerInvariant();
			if (name == "zh-hant" || name == "zh-tw" || name == "zh-hk" || name == "zh-mo") {
				return "zh-hant";
			}
			if (name == "zh-hans") {
				return "zh-hans";
			}
		}
		return "zh-hans";
	}
}
