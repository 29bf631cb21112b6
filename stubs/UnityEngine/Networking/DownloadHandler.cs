// Stand-in for Unity's UnityEngine.Networking.DownloadHandler (engine not available here).
// Holds the body that a UnityWebRequest received.
using System.Text;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal volatile byte[] m_data;

		public byte[] data
		{
			get { return m_data; }
		}

		// The body as UTF-8 text, without a byte order mark.
		public string text
		{
			get
			{
				byte[] b = m_data;
				if (b == null)
					return "";
				int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, start, b.Length - start);
			}
		}
	}
}
