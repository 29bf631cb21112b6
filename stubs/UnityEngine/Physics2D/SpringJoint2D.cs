// Stand-in for Unity's UnityEngine.SpringJoint2D (engine not available here).
namespace UnityEngine
{
	/// <summary>A 2D spring joint; it is only looked up (joints are not simulated).</summary>
	public sealed class SpringJoint2D : AnchoredJoint2D
	{
	}
}
