// Stand-in for Unity's UnityEngine.GL (engine not available here).
namespace UnityEngine
{
	/// <summary>Low-level drawing commands. Nothing is drawn here, so clearing the render target changes nothing.</summary>
	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
		}
	}
}
