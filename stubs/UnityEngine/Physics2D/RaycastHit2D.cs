// Stand-in for Unity's UnityEngine.RaycastHit2D (engine not available here).
namespace UnityEngine
{
	/// <summary>What a 2D query hit; converts to false when nothing was hit.</summary>
	public struct RaycastHit2D
	{
		Vector2 m_Centroid;
		Vector2 m_Point;
		Vector2 m_Normal;
		float m_Distance;
		float m_Fraction;
		Collider2D m_Collider;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance, float fraction)
		{
			m_Collider = collider;
			m_Point = point;
			m_Centroid = point;
			m_Normal = normal;
			m_Distance = distance;
			m_Fraction = fraction;
		}

		public Collider2D collider { get { return m_Collider; } }
		public Vector2 point { get { return m_Point; } set { m_Point = value; } }
		public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.m_Collider != null;
		}
	}
}
