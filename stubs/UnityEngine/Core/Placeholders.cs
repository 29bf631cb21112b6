// Part of the Unity engine stand-in (engine not available here): blank stand-ins for art that is
// never shipped (sprites, textures, sounds, fonts, materials...), named after their path.
using System;

namespace UnityEngine
{
	internal static class Placeholders
	{
		public static Object Create(Type type, string name)
		{
			Object o;
			if (type == typeof(Sprite))
			{
				Texture2D tex = new Texture2D(8, 8);
				tex.name = name;
				o = Sprite.Create(tex, new Rect(0f, 0f, 8f, 8f), new Vector2(0.5f, 0.5f));
			}
			else if (type == typeof(Texture2D) || type == typeof(Texture))
				o = new Texture2D(8, 8);
			else if (type == typeof(AudioClip))
				o = new AudioClip(name, 1f);
			else if (type == typeof(Material))
				o = new Material((Shader)null);
			else if (type == typeof(Shader))
				o = Shader.Find(name);
			else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract
				|| !typeof(Object).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
				return null;
			else
			{
				try { o = (Object)Serialization.CreateInstance(type); }
				catch (Exception) { return null; }
			}
			o.name = name;
			return o;
		}
	}
}
