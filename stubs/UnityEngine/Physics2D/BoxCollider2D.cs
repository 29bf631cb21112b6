// Stand-in for Unity's UnityEngine.BoxCollider2D (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A rectangle of the given size around the offset, in the object's local space.</summary>
	public sealed class BoxCollider2D : Collider2D
	{
		/// <summary>
		/// Tests points and segments against the box in local space, clipping the segment against
		/// each axis in turn; unlike Unity's BoxCollider2D it has no edgeRadius or autoTiling, so
		/// its corners always stay sharp.
		/// </summary>
		[SerializeField] Vector2 m_Size = new Vector2(1f, 1f);

		public Vector2 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override bool ContainsLocal(Vector2 p)
		{
			return Math.Abs(p.x) <= m_Size.x * 0.5f && Math.Abs(p.y) <= m_Size.y * 0.5f;
		}

		internal override IEnumerable<Vector2> OutlineLocal()
		{
			float hx = m_Size.x * 0.5f, hy = m_Size.y * 0.5f;
			yield return new Vector2(-hx, -hy);
			yield return new Vector2(hx, -hy);
			yield return new Vector2(hx, hy);
			yield return new Vector2(-hx, hy);
		}

		internal override bool IntersectLocal(Vector2 a, Vector2 b, out float t, out Vector2 normal)
		{
			normal = Vector2.zero;
			t = 0f;
			if (ContainsLocal(a))
			{
				normal = -(b - a).normalized;
				return true;
			}
			float hx = m_Size.x * 0.5f, hy = m_Size.y * 0.5f;
			float tMin = 0f, tMax = 1f;
			Vector2 d = b - a;
			Vector2 n = Vector2.zero;
			for (int axis = 0; axis < 2; axis++)
			{
				float origin = axis == 0 ? a.x : a.y;
				float dir = axis == 0 ? d.x : d.y;
				float half = axis == 0 ? hx : hy;
				if (Math.Abs(dir) < 1e-12f)
				{
					if (origin < -half || origin > half) return false;
					continue;
				}
				float t1 = (-half - origin) / dir;
				float t2 = (half - origin) / dir;
				float sign = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					sign = 1f;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					n = axis == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign);
				}
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			t = tMin;
			normal = n;
			return true;
		}
	}
}
