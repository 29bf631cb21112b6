// Stand-in for Unity's UnityEngine.UI.ColorBlock (engine not available here).
using System;

namespace UnityEngine.UI
{
	/// <summary>Tints a Selectable's target graphic takes in each state.</summary>
	[Serializable]
	public struct ColorBlock
	{
		[SerializeField] Color m_NormalColor;
		[SerializeField] Color m_HighlightedColor;
		[SerializeField] Color m_PressedColor;
		[SerializeField] Color m_DisabledColor;
		[SerializeField] float m_ColorMultiplier;
		[SerializeField] float m_FadeDuration;

		public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
		public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
		public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
		public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
		public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }
		public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock b = new ColorBlock();
				b.m_NormalColor = new Color32(255, 255, 255, 255);
				b.m_HighlightedColor = new Color32(245, 245, 245, 255);
				b.m_PressedColor = new Color32(200, 200, 200, 255);
				b.m_DisabledColor = new Color32(200, 200, 200, 128);
				b.m_ColorMultiplier = 1f;
				b.m_FadeDuration = 0.1f;
				return b;
			}
		}
	}
}
