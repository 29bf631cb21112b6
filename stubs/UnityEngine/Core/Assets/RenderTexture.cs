// Stand-in for Unity's UnityEngine.RenderTexture (engine not available here).
// A render target that nothing draws into: every pixel stays clear.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		internal Color PixelAt(int x, int y)
		{
			return new Color(0f, 0f, 0f, 0f);
		}
	}
}
