// Stand-in for Unity's UnityEngine.RenderTexture (engine not available here).
// A render target holding pixels: the camera that renders into it paints the sprites it sees (see Camera),
// GL.Clear clears the active one, and Texture2D.ReadPixels reads the active one back.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		Color[] m_pixels = new Color[0];

		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
		}

		internal Color PixelAt(int x, int y)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return new Color(0f, 0f, 0f, 0f);
			return m_pixels[y * m_width + x];
		}

		internal void Fill(Color color)
		{
			for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = color;
		}

		// Paints the pixels whose centres fall in [x0, x1) x [y0, y1) (in pixels).
		internal void Paint(float x0, float y0, float x1, float y1, Color color)
		{
			int ix0 = Mathf.Max(0, Mathf.CeilToInt(x0 - 0.5f)), ix1 = Mathf.Min(m_width, Mathf.CeilToInt(x1 - 0.5f));
			int iy0 = Mathf.Max(0, Mathf.CeilToInt(y0 - 0.5f)), iy1 = Mathf.Min(m_height, Mathf.CeilToInt(y1 - 0.5f));
			for (int y = iy0; y < iy1; y++)
				for (int x = ix0; x < ix1; x++)
					m_pixels[y * m_width + x] = color;
		}
	}
}
