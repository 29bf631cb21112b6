// Part of the Unity engine stand-in (engine not available here): finds a type by full or simple name
// among the loaded assemblies (and the assemblies next to the program), for prefabs and GameObject.CreatePrimitive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class TypeFinder
	{
		static readonly Dictionary<string, Type> s_cache = new Dictionary<string, Type>();
		static bool s_loadedFolder;

		public static Type Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			lock (s_cache)
			{
				Type t;
				if (s_cache.TryGetValue(name, out t))
					return t;
				t = Search(name);
				if (t == null && !s_loadedFolder)
				{
					s_loadedFolder = true;
					LoadFolderAssemblies();
					t = Search(name);
				}
				if (t != null)
					s_cache[name] = t;
				return t;
			}
		}

		static Type Search(string name)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in assemblies)
			{
				Type t = a.GetType(name, false);
				if (t != null)
					return t;
			}
			// Simple name (or nested "Outer+Inner" / "Outer.Inner"): game assemblies first, then the rest.
			Type found = null;
			foreach (Assembly a in assemblies)
			{
				if (a.IsDynamic)
					continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				catch (Exception) { continue; }
				foreach (Type t in types)
				{
					if (t == null)
						continue;
					if (t.Name == name || (t.FullName != null && t.FullName.Replace('+', '.') == name))
					{
						if (found == null || IsFrameworkAssembly(found.Assembly))
							found = t;
					}
				}
			}
			return found;
		}

		static bool IsFrameworkAssembly(Assembly a)
		{
			string n = a.GetName().Name;
			return n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard";
		}

		static void LoadFolderAssemblies()
		{
			try
			{
				HashSet<string> loaded = new HashSet<string>();
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					loaded.Add(a.GetName().Name);
				foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				{
					string n = Path.GetFileNameWithoutExtension(dll);
					if (loaded.Contains(n) || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit"))
						continue;
					try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); }
					catch (Exception) { }
				}
			}
			catch (Exception) { }
		}
	}
}
