// Stand-in for Unity's UnityEngine.AnchoredJoint2D (engine not available here).
namespace UnityEngine
{
	/// <summary>A 2D joint with an anchor on each body.</summary>
	public class AnchoredJoint2D : Joint2D
	{
		[SerializeField] Vector2 m_ConnectedAnchor;
		public Vector2 connectedAnchor { get { return m_ConnectedAnchor; } set { m_ConnectedAnchor = value; } }
	}
}
