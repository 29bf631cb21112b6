// Stand-in for Unity's UnityEngine.Joint2D (engine not available here).
namespace UnityEngine
{
	/// <summary>Base of the 2D joints. Joints are not simulated.</summary>
	public class Joint2D : Behaviour
	{
	}
}
