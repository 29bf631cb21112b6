// Stand-in for Unity's UnityEngine.Resources (engine not available here).
// Loads "Resources/<path>" files from the folder "Resources" next to the program
// (AppContext.BaseDirectory), or from the folder named by the environment variable BRAVETOR_RESOURCES:
//   GameObject / a component type : <path>.json, a prefab (format: see AssetJson.cs); the component is taken from its root
//   ScriptableObject subclass      : <path>.json, the asset's fields ({"$type": "X", ...fields} or just the fields)
//   TextAsset                      : <path>.txt / .json / .bytes / .xml / .csv / .html, the raw file
//   art (Sprite, Texture2D, AudioClip, Font, Material, ...): a blank placeholder named after the path's last
//                                     part, whether or not a file exists (art is never shipped)
//   Load(path) without a type      : the prefab, asset or text found, or a placeholder of the kind an art file's
//                                     extension names (.png/.jpg: Texture2D, .wav/.mp3/.ogg: AudioClip, .ttf/.otf: Font);
//                                     null when nothing is there.
// Loaded assets are cached per path and type, as Unity keeps them loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };

		internal static string Root
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("BRAVETOR_RESOURCES");
				if (string.IsNullOrEmpty(root))
					root = Path.Combine(AppContext.BaseDirectory, "Resources");
				return root;
			}
		}

		internal static void ClearCache()
		{
			lock (s_cache)
				s_cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				throw new ArgumentNullException("path");
			if (systemTypeInstance == null)
				systemTypeInstance = typeof(Object);
			string key = path + "|" + systemTypeInstance.FullName;
			lock (s_cache)
			{
				Object cached;
				if (s_cache.TryGetValue(key, out cached) && Object.IsAlive(cached))
					return cached;
			}
			Object result = LoadUncached(path, systemTypeInstance);
			if (Object.IsAlive(result))
				lock (s_cache)
					s_cache[key] = result;
			return result;
		}

		static string LastPart(string path)
		{
			string p = path.Replace('\\', '/').TrimEnd('/');
			int i = p.LastIndexOf('/');
			return i >= 0 ? p.Substring(i + 1) : p;
		}

		static Object LoadUncached(string path, Type type)
		{
			string name = LastPart(path);
			string root = Root;
			if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type)))
			{
				GameObject prefab = LoadPrefab(path);
				if (prefab == null)
					return null;
				if (type == typeof(GameObject))
					return prefab;
				return prefab.GetComponent(type);
			}
			if (typeof(TextAsset).IsAssignableFrom(type))
			{
				string file = AssetFiles.Find(root, path, TextExtensions);
				return file == null ? null : new TextAsset(name, File.ReadAllBytes(file));
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				string file = AssetFiles.Find(root, path, new[] { ".json", ".asset" });
				if (file == null)
					return null;
				Object so = AssetJson.ReadScriptableObject(File.ReadAllText(file), type, name);
				return so != null && type.IsInstanceOfType(so) ? so : null;
			}
			if (type == typeof(Object))
			{
				string json = AssetFiles.Find(root, path, new[] { ".json" });
				if (json != null)
				{
					string text = File.ReadAllText(json);
					string kind = AssetJson.Kind(text);
					if (kind == "prefab")
						return LoadPrefab(path);
					if (kind == "asset")
						return AssetJson.ReadScriptableObject(text, typeof(ScriptableObject), name);
					return new TextAsset(name, File.ReadAllBytes(json));
				}
				string textFile = AssetFiles.Find(root, path, TextExtensions);
				if (textFile != null)
					return new TextAsset(name, File.ReadAllBytes(textFile));
				string art = AssetFiles.FindAny(root, path);
				if (art == null)
					return null;
				Type artType = AssetFiles.TypeForExtension(Path.GetExtension(art));
				return artType == null ? null : Placeholders.Create(artType, name);
			}
			return Placeholders.Create(type, name);
		}

		// The prefab asset at path (never active in a scene; Instantiate copies it).
		static GameObject LoadPrefab(string path)
		{
			string key = path + "|prefab";
			lock (s_cache)
			{
				Object cached;
				if (s_cache.TryGetValue(key, out cached) && Object.IsAlive(cached))
					return (GameObject)cached;
			}
			string file = AssetFiles.Find(Root, path, new[] { ".json", ".prefab" });
			if (file == null)
				return null;
			GameObject go;
			try
			{
				go = AssetJson.ReadPrefab(File.ReadAllText(file), LastPart(path));
			}
			catch (Exception e)
			{
				Debug.LogError("Prefab " + path + " could not be read: " + e.Message);
				return null;
			}
			lock (s_cache)
				s_cache[key] = go;
			return go;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineCore.EnumerateLoadedObjects(typeof(T), true))
				list.Add((T)o);
			return list.ToArray();
		}

		// Everything loaded stays cached while referenced here; finishes at once.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}
}
