// Stand-in for Unity's UnityEngine.Sprite (engine not available here): a texture region, nothing drawn.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		Texture2D m_texture;
		Rect m_rect;
		Vector2 m_pivot;
		float m_pixelsPerUnit = 100f;

		public Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.m_texture = texture;
			s.m_rect = rect;
			// Unity's pivot argument is normalized; the sprite keeps it in pixels.
			s.m_pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.m_pixelsPerUnit = pixelsPerUnit;
			s.name = texture != null ? texture.name : "";
			return s;
		}

		public Texture2D texture
		{
			get { return m_texture; }
		}

		public Rect rect
		{
			get { return m_rect; }
		}

		public float pixelsPerUnit
		{
			get { return m_pixelsPerUnit; }
		}

		// Local-space bounds: the rect in units, placed around the pivot.
		public Bounds bounds
		{
			get
			{
				float ppu = m_pixelsPerUnit > 0f ? m_pixelsPerUnit : 100f;
				Vector3 size = new Vector3(m_rect.width / ppu, m_rect.height / ppu, 0f);
				Vector3 center = new Vector3((m_rect.width * 0.5f - m_pivot.x) / ppu, (m_rect.height * 0.5f - m_pivot.y) / ppu, 0f);
				return new Bounds(center, size);
			}
		}
	}
}
