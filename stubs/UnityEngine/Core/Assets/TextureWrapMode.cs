// Stand-in for Unity's UnityEngine.TextureWrapMode (engine not available here).
namespace UnityEngine
{
	/// <summary>How a texture treats coordinates outside its size: tiled or held at the edge.</summary>
	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}
}
