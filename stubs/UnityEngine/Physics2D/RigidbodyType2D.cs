// Stand-in for Unity's UnityEngine.RigidbodyType2D (engine not available here).
namespace UnityEngine
{
	/// <summary>Kind of 2D body.</summary>
	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}
}
