// Part of the Unity engine stand-in (engine not available here): finds an asset file under a folder by its
// Unity path (without extension), matching names case-insensitively as Unity's Resources do.
using System;
using System.IO;

namespace UnityEngine
{
	internal static class AssetFiles
	{
		// The first file "<path><ext>" (ext from the list, in order) or the exact file "<path>".
		public static string Find(string root, string path, string[] extensions)
		{
			string dir = ResolveDir(root, Path.GetDirectoryName(path.Replace('\\', '/')));
			if (dir == null)
				return null;
			string file = Path.GetFileName(path);
			foreach (string ext in extensions)
			{
				string hit = FindFile(dir, file + ext);
				if (hit != null)
					return hit;
			}
			return FindFile(dir, file);
		}

		// Any file named "<path>.<something>".
		public static string FindAny(string root, string path)
		{
			string dir = ResolveDir(root, Path.GetDirectoryName(path.Replace('\\', '/')));
			if (dir == null)
				return null;
			string file = Path.GetFileName(path);
			foreach (string f in Directory.GetFiles(dir))
			{
				string n = Path.GetFileName(f);
				if (string.Equals(Path.GetFileNameWithoutExtension(n), file, StringComparison.OrdinalIgnoreCase))
					return f;
			}
			return null;
		}

		public static Type TypeForExtension(string ext)
		{
			// Only these extensions map to a type, and any other gives null; Unity also imports
			// others, such as .exr, .hdr and .tif images or .xm and .mod audio.
			switch ((ext ?? "").ToLowerInvariant())
			{
				case ".png": case ".jpg": case ".jpeg": case ".psd": case ".tga": case ".gif": case ".bmp":
					return typeof(Texture2D);
				case ".wav": case ".mp3": case ".ogg": case ".aif": case ".aiff":
					return typeof(AudioClip);
				case ".ttf": case ".otf":
					return typeof(Font);
				case ".mat":
					return typeof(Material);
				case ".controller":
					return typeof(RuntimeAnimatorController);
				case ".anim":
					return typeof(AnimationClip);
				default:
					return null;
			}
		}

		static string ResolveDir(string root, string relDir)
		{
			if (!Directory.Exists(root))
				return null;
			string dir = root;
			if (string.IsNullOrEmpty(relDir))
				return dir;
			foreach (string part in relDir.Replace('\\', '/').Split('/'))
			{
				if (part.Length == 0)
					continue;
				string exact = Path.Combine(dir, part);
				if (Directory.Exists(exact))
				{
					dir = exact;
					continue;
				}
				string found = null;
				foreach (string d in Directory.GetDirectories(dir))
					if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase))
					{
						found = d;
						break;
					}
				if (found == null)
					return null;
				dir = found;
			}
			return dir;
		}

		static string FindFile(string dir, string fileName)
		{
			if (fileName.Length == 0)
				return null;
			string exact = Path.Combine(dir, fileName);
			if (File.Exists(exact))
				return exact;
			foreach (string f in Directory.GetFiles(dir))
				if (string.Equals(Path.GetFileName(f), fileName, StringComparison.OrdinalIgnoreCase))
					return f;
			return null;
		}
	}
}
