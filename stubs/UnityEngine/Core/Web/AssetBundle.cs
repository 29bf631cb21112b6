// Stand-in for Unity's UnityEngine.AssetBundle (engine not available here).
// A bundle is a file the downloader saved. When it is a folder or a zip, the files it holds are its assets:
// text assets and JSON data assets / prefabs (same format as Resources, see AssetJson.cs) are read from them.
// Any other bundle file is opaque. Art (sprites, sounds, textures, fonts...) always comes back as a blank
// placeholder named after the asset, as nothing is ever drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		// Asset file name (as stored, '/' separated) -> content.
		readonly Dictionary<string, byte[]> m_files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly List<Object> m_loaded = new List<Object>();
		bool m_unloaded;

		AssetBundle(string name)
		{
			this.name = name;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			string name = Path.GetFileName((path ?? "").TrimEnd('/', '\\'));
			if (Directory.Exists(path))
			{
				AssetBundle b = new AssetBundle(name);
				foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
					b.m_files[Path.GetRelativePath(path, f).Replace('\\', '/')] = File.ReadAllBytes(f);
				return b;
			}
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return FromBytes(name, File.ReadAllBytes(path));
		}

		internal static AssetBundle FromBytes(string name, byte[] data)
		{
			AssetBundle b = new AssetBundle(name);
			if (data != null && data.Length >= 4 && data[0] == 'P' && data[1] == 'K')
			{
				try
				{
					using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
						foreach (ZipArchiveEntry e in zip.Entries)
						{
							if (e.FullName.EndsWith("/"))
								continue;
							using (Stream s = e.Open())
							using (MemoryStream ms = new MemoryStream())
							{
								s.CopyTo(ms);
								b.m_files[e.FullName.Replace('\\', '/')] = ms.ToArray();
							}
						}
				}
				catch (InvalidDataException)
				{
					b.m_files.Clear();
				}
			}
			return b;
		}

		// Finds a stored file by full name, file name, or file name without extension.
		byte[] Find(string assetName, out string foundName)
		{
			foundName = null;
			if (string.IsNullOrEmpty(assetName))
				return null;
			string wanted = assetName.Replace('\\', '/');
			byte[] data;
			if (m_files.TryGetValue(wanted, out data))
			{
				foundName = wanted;
				return data;
			}
			foreach (KeyValuePair<string, byte[]> p in m_files)
			{
				string file = Path.GetFileName(p.Key);
				if (string.Equals(file, wanted, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileNameWithoutExtension(p.Key), wanted, StringComparison.OrdinalIgnoreCase)
					|| p.Key.EndsWith("/" + wanted, StringComparison.OrdinalIgnoreCase))
				{
					foundName = p.Key;
					return p.Value;
				}
			}
			return null;
		}

		/// <summary>Not Unity's: whether the asset was taken from this bundle (the player says the voices' clips).</summary>
		public bool Gave(Object asset)
		{
			return m_loaded.Contains(asset);
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		public Object LoadAsset(string name, Type type)
		{
			if (m_unloaded)
			{
				Debug.LogError("AssetBundle " + this.name + " has been unloaded.");
				return null;
			}
			string found;
			byte[] data = Find(name, out found);
			string shortName = Path.GetFileNameWithoutExtension(name.Replace('\\', '/'));
			Object result = null;
			if (typeof(TextAsset).IsAssignableFrom(type))
				result = data == null ? null : new TextAsset(shortName, data);
			else if (typeof(ScriptableObject).IsAssignableFrom(type))
				result = data == null ? null : AssetJson.ReadScriptableObject(System.Text.Encoding.UTF8.GetString(data), type, shortName);
			else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (data != null)
				{
					GameObject go = AssetJson.ReadPrefab(System.Text.Encoding.UTF8.GetString(data), shortName);
					result = type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
				}
			}
			else if (type == typeof(AudioClip))
				result = new AudioClip(shortName, WWW.WavLength(data));
			else
				result = Placeholders.Create(type, shortName);
			if (result != null)
				m_loaded.Add(result);
			return result;
		}

		// unloadAllLoadedObjects: the assets taken from this bundle are destroyed too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			m_unloaded = true;
			if (unloadAllLoadedObjects)
				foreach (Object o in m_loaded)
					Object.DestroyImmediate(o);
			m_loaded.Clear();
			m_files.Clear();
		}
	}
}
