// Stand-in for Unity's UnityEngine.Collider (3D; engine not available here).
namespace UnityEngine
{
	/// <summary>A 3D collider; the code only looks it up and destroys it.</summary>
	public class Collider : Component
	{
	}
}
