// Stand-in for Unity's UnityEngine.CollisionDetectionMode2D (engine not available here).
namespace UnityEngine
{
	/// <summary>How a 2D body checks for collisions between steps.</summary>
	public enum CollisionDetectionMode2D
	{
		None = 0,
		Discrete = 0,
		Continuous = 1
	}
}
