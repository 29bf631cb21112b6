// Stand-in for Unity's UnityEngine.Texture (engine not available here): a size, no picture.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;
		TextureWrapMode m_wrapMode = TextureWrapMode.Clamp;

		public virtual int width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		public virtual int height
		{
			get { return m_height; }
			set { m_height = value; }
		}

		// Clamp by default, as imported sprite textures are; GetPixel follows it.
		public TextureWrapMode wrapMode
		{
			get { return m_wrapMode; }
			set { m_wrapMode = value; }
		}
	}
}
