// Stand-in for Unity's UnityEngine.EdgeCollider2D (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An open line of points in local space: segments can cross it, points never lie inside it.</summary>
	public sealed class EdgeCollider2D : Collider2D
	{
		[SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		public Vector2[] points
		{
			get { return (Vector2[])m_Points.Clone(); }
			set { m_Points = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		internal override bool ContainsLocal(Vector2 local)
		{
			return false;
		}

		internal override IEnumerable<Vector2> OutlineLocal()
		{
			return m_Points;
		}

		internal override bool ClosedOutline { get { return false; } }

		internal override bool IntersectLocal(Vector2 a, Vector2 b, out float t, out Vector2 normal)
		{
			t = 0f;
			normal = Vector2.zero;
			bool hit = false;
			float best = float.MaxValue;
			for (int i = 1; i < m_Points.Length; i++)
			{
				float tt;
				if (SegmentCross(a, b, m_Points[i - 1], m_Points[i], out tt) && tt < best)
				{
					best = tt;
					hit = true;
					Vector2 e = m_Points[i] - m_Points[i - 1];
					Vector2 n = new Vector2(-e.y, e.x).normalized;
					if (Vector2.Dot(n, b - a) > 0f) n = -n;
					normal = n;
				}
			}
			if (hit) t = best;
			return hit;
		}
	}
}
