// Stand-in for Unity's UnityEngine.Collider2D (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of the 2D colliders. Each shape answers point and segment tests in world space
	/// through its transform (position, rotation, lossy scale) and offset; Physics2D queries
	/// use these. There is no simulation.
	/// </summary>
	public abstract class Collider2D : Behaviour
	{
		static readonly List<Collider2D> s_Enabled = new List<Collider2D>();

		[SerializeField] bool m_IsTrigger;
		[SerializeField] Vector2 m_Offset;
		[SerializeField] PhysicsMaterial2D m_Material;

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
		public PhysicsMaterial2D sharedMaterial { get { return m_Material; } set { m_Material = value; } }

		/// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get { return gameObject != null ? gameObject.GetComponentInParent<Rigidbody2D>() : null; }
		}

		internal static IEnumerable<Collider2D> Live()
		{
			foreach (Collider2D c in s_Enabled.ToArray())
			{
				if (c != null && c.isActiveAndEnabled) yield return c;
			}
		}

		void OnEnable()
		{
			if (!s_Enabled.Contains(this)) s_Enabled.Add(this);
		}

		// ---------------- Geometry helpers ----------------

		/// <summary>A world point in this collider's local 2D space (offset removed).</summary>
		internal Vector2 ToLocal(Vector2 world)
		{
			Transform t = transform;
			Vector3 p = t.InverseTransformPoint(new Vector3(world.x, world.y, t.position.z));
			return new Vector2(p.x - m_Offset.x, p.y - m_Offset.y);
		}

		/// <summary>A point of this collider's local 2D space (offset added) in world space.</summary>
		internal Vector2 ToWorld(Vector2 local)
		{
			Vector3 p = transform.TransformPoint(new Vector3(local.x + m_Offset.x, local.y + m_Offset.y, 0f));
			return new Vector2(p.x, p.y);
		}

		/// <summary>True when the world point lies inside the shape.</summary>
		public bool OverlapPoint(Vector2 point)
		{
			return ContainsLocal(ToLocal(point));
		}

		internal abstract bool ContainsLocal(Vector2 local);

		/// <summary>Local-space corner or outline points used for the bounds.</summary>
		internal abstract IEnumerable<Vector2> OutlineLocal();

		/// <summary>
		/// First crossing of the local segment a→b with the shape's outline: t in [0,1] along the segment
		/// and the local outward normal there. Starting inside gives t = 0.
		/// </summary>
		internal abstract bool IntersectLocal(Vector2 a, Vector2 b, out float t, out Vector2 normal);

		/// <summary>Segment test in world space; the hit normal is given in world space.</summary>
		internal bool Intersect(Vector2 from, Vector2 to, out float t, out Vector2 normal)
		{
			Vector2 a = ToLocal(from);
			Vector2 b = ToLocal(to);
			if (!IntersectLocal(a, b, out t, out normal)) return false;
			Vector3 wn = transform.rotation * new Vector3(normal.x, normal.y, 0f);
			Vector3 s = transform.lossyScale;
			normal = new Vector2(wn.x * Math.Sign(s.x == 0f ? 1f : s.x), wn.y * Math.Sign(s.y == 0f ? 1f : s.y)).normalized;
			return true;
		}

		/// <summary>World-space axis-aligned box around the shape.</summary>
		public Bounds bounds
		{
			get
			{
				bool any = false;
				Vector2 min = Vector2.zero, max = Vector2.zero;
				foreach (Vector2 l in OutlineLocal())
				{
					Vector2 w = ToWorld(l);
					if (!any)
					{
						min = max = w;
						any = true;
					}
					else
					{
						min = Vector2.Min(min, w);
						max = Vector2.Max(max, w);
					}
				}
				float z = transform != null ? transform.position.z : 0f;
				if (!any)
				{
					Vector2 c = transform != null ? ToWorld(Vector2.zero) : Vector2.zero;
					return new Bounds(new Vector3(c.x, c.y, z), Vector3.zero);
				}
				Bounds b = new Bounds();
				b.SetMinMax(new Vector3(min.x, min.y, z), new Vector3(max.x, max.y, z));
				return b;
			}
		}

		/// <summary>Whether a world circle touches the shape: its centre inside, or an outline edge within the radius.</summary>
		internal virtual bool OverlapsCircle(Vector2 center, float radius)
		{
			if (OverlapPoint(center)) return true;
			Vector2 first = Vector2.zero, prev = Vector2.zero;
			bool any = false;
			foreach (Vector2 l in OutlineLocal())
			{
				Vector2 w = ToWorld(l);
				if (!any)
				{
					first = w;
					any = true;
				}
				else if (DistanceToSegment(center, prev, w) <= radius)
				{
					return true;
				}
				prev = w;
			}
			if (!any) return false;
			return ClosedOutline && DistanceToSegment(center, prev, first) <= radius || (prev - center).magnitude <= radius;
		}

		/// <summary>Whether the outline's last point joins its first (all shapes but the edge).</summary>
		internal virtual bool ClosedOutline { get { return true; } }

		internal static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 ab = b - a;
			float len2 = Vector2.Dot(ab, ab);
			float t = len2 > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2) : 0f;
			return (p - (a + ab * t)).magnitude;
		}

		/// <summary>The outline in world space, one point list per closed path (or the open line of an edge).</summary>
		internal virtual List<Vector2[]> WorldLoops()
		{
			List<Vector2> pts = new List<Vector2>();
			foreach (Vector2 l in OutlineLocal()) pts.Add(ToWorld(l));
			return new List<Vector2[]> { pts.ToArray() };
		}

		void OnDisable()
		{
			s_Enabled.Remove(this);
			Physics2DContacts.Forget(this);
		}

		void OnDestroy()
		{
			s_Enabled.Remove(this);
			Physics2DContacts.Forget(this);
		}

		// Shared segment/segment crossing used by polygon and edge shapes.
		internal static bool SegmentCross(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float t)
		{
			t = 0f;
			Vector2 r = b - a;
			Vector2 s = d - c;
			float denom = r.x * s.y - r.y * s.x;
			if (Math.Abs(denom) < 1e-12f) return false;
			Vector2 ac = c - a;
			float tt = (ac.x * s.y - ac.y * s.x) / denom;
			float u = (ac.x * r.y - ac.y * r.x) / denom;
			if (tt < 0f || tt > 1f || u < 0f || u > 1f) return false;
			t = tt;
			return true;
		}
	}
}
