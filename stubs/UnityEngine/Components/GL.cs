// Stand-in for Unity's UnityEngine.GL (engine not available here).
namespace UnityEngine
{
	/// <summary>Low-level drawing commands: clearing the active render target (nothing else is drawn).</summary>
	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
			if (clearColor && RenderTexture.active != null)
				RenderTexture.active.Fill(backgroundColor);
		}
	}
}
