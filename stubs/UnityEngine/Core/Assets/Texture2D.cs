// Stand-in for Unity's UnityEngine.Texture2D (engine not available here).
// Keeps a real pixel array (Get/SetPixel(s), ReadPixels from RenderTexture.active); nothing is uploaded or drawn.
// A placeholder loaded from Resources or a bundle is a blank 8x8 texture named after its path.
using System;

namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;
		readonly TextureFormat m_format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_format = textureFormat;
			Resize(width, height);
		}

		internal void Resize(int width, int height)
		{
			m_width = Math.Max(1, width);
			m_height = Math.Max(1, height);
			m_pixels = new Color[m_width * m_height];
			for (int i = 0; i < m_pixels.Length; i++)
				m_pixels[i] = new Color(1f, 1f, 1f, 1f);
		}

		public TextureFormat format
		{
			get { return m_format; }
		}

		// Sizes the texture from a PNG header (no decoding: the pixels stay blank).
		internal bool LoadImageHeader(byte[] data)
		{
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				Resize(w, h);
				return true;
			}
			Resize(8, 8);
			return false;
		}

		int Index(int x, int y)
		{
			// Out-of-range coordinates wrap around or are held at the edge, as the wrap mode says.
			if (wrapMode == TextureWrapMode.Repeat)
			{
				x = ((x % m_width) + m_width) % m_width;
				y = ((y % m_height) + m_height) % m_height;
			}
			if (x < 0) x = 0;
			if (y < 0) y = 0;
			if (x >= m_width) x = m_width - 1;
			if (y >= m_height) y = m_height - 1;
			return y * m_width + x;
		}

		public Color GetPixel(int x, int y)
		{
			return m_pixels[Index(x, y)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height)
				return;
			m_pixels[y * m_width + x] = color;
		}

		public Color[] GetPixels()
		{
			return (Color[])m_pixels.Clone();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					result[j * blockWidth + i] = GetPixel(x + i, y + j);
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != m_pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, m_pixels, colors.Length);
		}

		public void Apply()
		{
		}

		// Copies a block of the active RenderTexture into this texture.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			int w = (int)source.width, h = (int)source.height;
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++)
				{
					Color c = rt != null ? rt.PixelAt((int)source.x + i, (int)source.y + j) : new Color(0f, 0f, 0f, 0f);
					SetPixel(destX + i, destY + j, c);
				}
		}
	}
}
