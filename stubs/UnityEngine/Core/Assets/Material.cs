// Stand-in for Unity's UnityEngine.Material (engine not available here).
// Holds its shader, colour and the named float / texture properties set on it; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
			color = new Color(1f, 1f, 1f, 1f);
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			color = source.color;
			foreach (KeyValuePair<string, float> p in source.m_floats) m_floats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Texture> p in source.m_textures) m_textures[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector2> p in source.m_offsets) m_offsets[p.Key] = p.Value;
			foreach (KeyValuePair<string, Color> p in source.m_colors) m_colors[p.Key] = p.Value;
		}

		public Shader shader { get; set; }

		// The main colour is the shader property "_Color".
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		// A colour property never set reads as (0, 0, 0, 0).
		public Color GetColor(string name)
		{
			Color c;
			return m_colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string name, Color value)
		{
			m_colors[name] = value;
		}

		public float GetFloat(string name)
		{
			float v;
			return m_floats.TryGetValue(name, out v) ? v : 0f;
		}

		public void SetFloat(string name, float value)
		{
			m_floats[name] = value;
		}

		public void SetTexture(string name, Texture value)
		{
			m_textures[name] = value;
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			m_offsets[name] = value;
		}
	}
}
