// Stand-in for Unity's UnityEngine.ForceMode2D (engine not available here).
namespace UnityEngine
{
	/// <summary>How AddForce applies a force.</summary>
	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1
	}
}
