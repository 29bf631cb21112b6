// Stand-in for Unity's UnityEngine.TextAnchor (engine not available here).
namespace UnityEngine
{
	/// <summary>Where text (or layout children) sit inside their rectangle.</summary>
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}
}
