// Stand-in for Unity's UnityEngine.Font (engine not available here): a named font, no glyphs.
namespace UnityEngine
{
	public sealed class Font : Object
	{
		public Font()
		{
		}
	}
}
