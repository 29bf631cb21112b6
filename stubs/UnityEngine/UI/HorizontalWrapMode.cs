// Stand-in for Unity's UnityEngine.HorizontalWrapMode (engine not available here).
namespace UnityEngine
{
	/// <summary>Whether text wraps at the rectangle's width or runs past it.</summary>
	public enum HorizontalWrapMode
	{
		Wrap = 0,
		Overflow = 1
	}
}
