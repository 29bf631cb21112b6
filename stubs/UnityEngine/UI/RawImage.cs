// Stand-in for Unity's UnityEngine.UI.RawImage (engine not available here).
namespace UnityEngine.UI
{
	/// <summary>A UI element showing a texture: keeps the texture and its UV rectangle.</summary>
	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;
		[SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public override Texture mainTexture { get { return m_Texture; } }

		/// <summary>Sizes the rect to the texture's pixel size times the UV rect.</summary>
		public override void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (m_Texture == null || rt == null) return;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(m_Texture.width * m_UVRect.width, m_Texture.height * m_UVRect.height);
		}
	}
}
