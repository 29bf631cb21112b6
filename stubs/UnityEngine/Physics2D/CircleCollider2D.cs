// Stand-in for Unity's UnityEngine.CircleCollider2D (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A circle of the given radius around the offset; the radius scales with the larger of the x/y lossy scales, as in Unity.</summary>
	public sealed class CircleCollider2D : Collider2D
	{
		[SerializeField] float m_Radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}

		internal Vector2 WorldCenter { get { return ToWorld(Vector2.zero); } }

		// The circle keeps its round shape under non-uniform scale, so its tests run in world space.
		internal override bool ContainsLocal(Vector2 local)
		{
			Vector2 w = ToWorld(local);
			return (w - WorldCenter).sqrMagnitude <= WorldRadius * WorldRadius;
		}

		internal override IEnumerable<Vector2> OutlineLocal()
		{
			// Four extreme points, converted back to local space, so the bounds come out as the world circle's box.
			Vector2 c = WorldCenter;
			float r = WorldRadius;
			yield return ToLocal(c + new Vector2(-r, 0f));
			yield return ToLocal(c + new Vector2(r, 0f));
			yield return ToLocal(c + new Vector2(0f, -r));
			yield return ToLocal(c + new Vector2(0f, r));
		}

		internal override bool IntersectLocal(Vector2 a, Vector2 b, out float t, out Vector2 normal)
		{
			// Work in world space, then hand back a local normal for Collider2D.Intersect to turn round again.
			Vector2 wa = ToWorld(a), wb = ToWorld(b);
			Vector2 c = WorldCenter;
			float r = WorldRadius;
			t = 0f;
			normal = Vector2.zero;
			Vector2 d = wb - wa;
			Vector2 f = wa - c;
			if (f.sqrMagnitude <= r * r)
			{
				normal = LocalNormal(-d.normalized);
				return true;
			}
			float qa = Vector2.Dot(d, d);
			if (qa < 1e-12f) return false;
			float qb = 2f * Vector2.Dot(f, d);
			float qc = Vector2.Dot(f, f) - r * r;
			float disc = qb * qb - 4f * qa * qc;
			if (disc < 0f) return false;
			float t1 = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
			if (t1 < 0f || t1 > 1f) return false;
			t = t1;
			Vector2 hit = wa + d * t1;
			normal = LocalNormal((hit - c).normalized);
			return true;
		}

		internal override bool OverlapsCircle(Vector2 center, float radius)
		{
			float r = WorldRadius + radius;
			return (center - WorldCenter).sqrMagnitude <= r * r;
		}

		Vector2 LocalNormal(Vector2 worldNormal)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * new Vector3(worldNormal.x, worldNormal.y, 0f);
			Vector3 s = transform.lossyScale;
			return new Vector2(l.x * Math.Sign(s.x == 0f ? 1f : s.x), l.y * Math.Sign(s.y == 0f ? 1f : s.y));
		}
	}
}
