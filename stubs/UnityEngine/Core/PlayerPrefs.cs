// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here).
// Keys and values are kept in memory and written, on every change and on Save, to
// <Application.persistentDataPath>/PlayerPrefs.json; EngineLoop.Reset reads that file again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		sealed class Entry
		{
			public char kind; // 'i', 'f' or 's'
			public string value;
		}

		static readonly object s_lock = new object();
		static Dictionary<string, Entry> s_prefs;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, Entry> Prefs
		{
			get
			{
				if (s_prefs == null)
					s_prefs = Load();
				return s_prefs;
			}
		}

		internal static void Reload()
		{
			lock (s_lock)
				s_prefs = Load();
		}

		static Dictionary<string, Entry> Load()
		{
			Dictionary<string, Entry> result = new Dictionary<string, Entry>();
			string path = FilePath;
			if (!File.Exists(path))
				return result;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				{
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						Entry e = new Entry();
						e.kind = p.Value.GetProperty("t").GetString()[0];
						e.value = p.Value.GetProperty("v").GetString();
						result[p.Name] = e;
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogWarning("PlayerPrefs file " + path + " could not be read: " + ex.Message);
			}
			return result;
		}

		static void Write()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
				{
					w.WriteStartObject();
					foreach (KeyValuePair<string, Entry> p in Prefs)
					{
						w.WriteStartObject(p.Key);
						w.WriteString("t", p.Value.kind.ToString());
						w.WriteString("v", p.Value.value);
						w.WriteEndObject();
					}
					w.WriteEndObject();
				}
				string path = FilePath;
				string tmp = path + ".tmp";
				File.WriteAllBytes(tmp, ms.ToArray());
				File.Copy(tmp, path, true);
				File.Delete(tmp);
			}
		}

		static void Set(string key, char kind, string value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			lock (s_lock)
			{
				Entry e = new Entry();
				e.kind = kind;
				e.value = value;
				Prefs[key] = e;
				// Every change is written to the file at once here, while Unity writes preferences
				// to disk only on Save or when the application quits.
				Write();
			}
		}

		static string Get(string key, char kind)
		{
			lock (s_lock)
			{
				Entry e;
				if (key != null && Prefs.TryGetValue(key, out e) && e.kind == kind)
					return e.value;
				return null;
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value ?? "");
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string v = Get(key, 's');
			return v ?? defaultValue;
		}

		public static bool HasKey(string key)
		{
			lock (s_lock)
				return key != null && Prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (s_lock)
			{
				if (key != null && Prefs.Remove(key))
					Write();
			}
		}

		public static void DeleteAll()
		{
			lock (s_lock)
			{
				Prefs.Clear();
				Write();
			}
		}

		public static void Save()
		{
			lock (s_lock)
				Write();
		}
	}
}
