// Stand-in for Unity's UnityEngine.UI.Image (engine not available here).
using System;

namespace UnityEngine.UI
{
	/// <summary>A UI image: keeps its sprite, type and fill settings; SetNativeSize sizes the rect to the sprite.</summary>
	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		[SerializeField] Sprite m_Sprite;
		[NonSerialized] Sprite m_OverrideSprite;
		[SerializeField] Type m_Type = Type.Simple;
		[SerializeField] bool m_PreserveAspect;
		[SerializeField] float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set
			{
				if (m_Sprite == value) return;
				m_Sprite = value;
				SetAllDirty();
			}
		}

		/// <summary>A sprite shown instead of <see cref="sprite"/> while set (e.g. by a Selectable's sprite swap).</summary>
		public Sprite overrideSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
			set { m_OverrideSprite = value; }
		}

		public Type type { get { return m_Type; } set { m_Type = value; } }
		public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		public override Texture mainTexture
		{
			get
			{
				Sprite s = overrideSprite;
				return s != null ? s.texture : null;
			}
		}

		public float pixelsPerUnit
		{
			get
			{
				Sprite s = overrideSprite;
				Canvas c = canvas;
				float spritePpu = s != null ? s.pixelsPerUnit : 100f;
				float refPpu = c != null ? c.referencePixelsPerUnit : 100f;
				return spritePpu / refPpu;
			}
		}

		/// <summary>Sizes the rect to the sprite's pixel size (divided by pixelsPerUnit relative to the canvas).</summary>
		public override void SetNativeSize()
		{
			Sprite s = overrideSprite;
			RectTransform rt = rectTransform;
			if (s == null || rt == null) return;
			float ppu = pixelsPerUnit;
			Rect r = s.rect;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(r.width / ppu, r.height / ppu);
		}
	}
}
