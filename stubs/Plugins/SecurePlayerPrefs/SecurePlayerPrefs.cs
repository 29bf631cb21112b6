// Stand-in for the SecurePlayerPrefs asset's SecPlayerPrefs.SecurePlayerPrefs (asset not available
// here). Values are kept in UnityEngine.PlayerPrefs under a prefixed key, as plain text: there is
// no encryption here.
using UnityEngine;

namespace SecPlayerPrefs
{
	public static class SecurePlayerPrefs
	{
		private const string KeyPrefix = "SecurePlayerPrefs.";

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(KeyPrefix + key, value);
		}

		public static string GetString(string key)
		{
			return PlayerPrefs.GetString(KeyPrefix + key, string.Empty);
		}

		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(KeyPrefix + key);
		}
	}
}
