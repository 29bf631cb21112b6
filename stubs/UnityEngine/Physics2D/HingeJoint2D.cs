// Stand-in for Unity's UnityEngine.HingeJoint2D (engine not available here).
namespace UnityEngine
{
	/// <summary>A 2D hinge; keeps its anchors only.</summary>
	public sealed class HingeJoint2D : AnchoredJoint2D
	{
	}
}
