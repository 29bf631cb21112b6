// Stand-in for Unity's UnityEngine.Physics2D (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// 2D physics queries over the enabled colliders on active objects, using each collider's
	/// shape in world space (box, circle, polygon, edge). There is no simulation. A ray whose
	/// 2D direction is zero (e.g. a camera ray along z) tests the colliders under its origin.
	/// Results are ordered by distance, then by z (nearest the camera, i.e. lowest z, first).
	/// </summary>
	public class Physics2D
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		static Vector2 s_Gravity = new Vector2(0f, -9.81f);
		/// <summary>
		/// Nothing in this stub sets s_QueriesHitTriggers or s_QueriesStartInColliders to anything
		/// but true. Queries therefore always include triggers, and rays that start inside a
		/// collider always report it. Unity lets scripts change both through
		/// Physics2D.queriesHitTriggers and Physics2D.queriesStartInColliders.
		/// </summary>
		static bool s_QueriesHitTriggers = true;
		static bool s_QueriesStartInColliders = true;
		static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();

		static Physics2D()
		{
			// When EngineLoop.Resetting fires, this hook puts gravity and the two query flags back
			// to their defaults and clears every pair passed to IgnoreCollision. Unity's Physics2D
			// has no ResetSettings, so there these settings stay as set until a script changes
			// them.
			EngineLoop.Resetting += ResetSettings;
		}

		public static Vector2 gravity { get { return s_Gravity; } set { s_Gravity = value; } }

		static long PairKey(Collider2D a, Collider2D b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y)
			{
				int t = x;
				x = y;
				y = t;
			}
			return ((long)x << 32) | (uint)y;
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			long key = PairKey(collider1, collider2);
			if (ignore) s_IgnoredPairs.Add(key);
			else s_IgnoredPairs.Remove(key);
		}

		public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			if (collider1 == null || collider2 == null) return false;
			return s_IgnoredPairs.Contains(PairKey(collider1, collider2));
		}

		/// <summary>Back to the default settings (for tests).</summary>
		public static void ResetSettings()
		{
			s_Gravity = new Vector2(0f, -9.81f);
			s_QueriesHitTriggers = true;
			s_QueriesStartInColliders = true;
			s_IgnoredPairs.Clear();
		}

		// ---------------- Filtering and ordering ----------------

		static bool Passes(Collider2D c, int layerMask, float minDepth, float maxDepth)
		{
			if (c.isTrigger && !s_QueriesHitTriggers) return false;
			int layer = c.gameObject.layer;
			if ((layerMask & (1 << layer)) == 0) return false;
			float z = c.transform.position.z;
			return z >= minDepth && z <= maxDepth;
		}

		sealed class Candidate
		{
			public RaycastHit2D hit;
			public float z;
			public int order;
		}

		static RaycastHit2D[] Sorted(List<Candidate> list)
		{
			list.Sort((a, b) =>
			{
				int c = a.hit.distance.CompareTo(b.hit.distance);
				if (c != 0) return c;
				c = a.z.CompareTo(b.z);
				if (c != 0) return c;
				return b.order.CompareTo(a.order);
			});
			RaycastHit2D[] result = new RaycastHit2D[list.Count];
			for (int i = 0; i < result.Length; i++) result[i] = list[i].hit;
			return result;
		}

		// ---------------- Rays ----------------

		static RaycastHit2D[] Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			List<Candidate> list = new List<Candidate>();
			int order = 0;
			bool pointOnly = direction.sqrMagnitude < 1e-12f;
			Vector2 dir = pointOnly ? Vector2.zero : direction.normalized;
			float length = float.IsInfinity(distance) || distance > 1e7f ? 1e7f : Math.Max(0f, distance);
			Vector2 end = origin + dir * length;
			foreach (Collider2D c in Collider2D.Live())
			{
				order++;
				if (!Passes(c, layerMask, minDepth, maxDepth)) continue;
				if (pointOnly || length <= 0f)
				{
					if (c.OverlapPoint(origin))
						list.Add(new Candidate { hit = new RaycastHit2D(c, origin, -dir, 0f, 0f), z = c.transform.position.z, order = order });
					continue;
				}
				if (!s_QueriesStartInColliders && c.OverlapPoint(origin)) continue;
				float t;
				Vector2 normal;
				if (c.Intersect(origin, end, out t, out normal))
				{
					Vector2 point = origin + (end - origin) * t;
					float fraction = float.IsInfinity(distance) ? t * length : t;
					list.Add(new Candidate { hit = new RaycastHit2D(c, point, normal, t * length, fraction), z = c.transform.position.z, order = order });
				}
			}
			return Sorted(list);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return First(Cast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity));
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return First(Cast(origin, direction, distance, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity));
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return First(Cast(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity));
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth)
		{
			return First(Cast(origin, direction, distance, layerMask, minDepth, float.PositiveInfinity));
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			return First(Cast(origin, direction, distance, layerMask, minDepth, maxDepth));
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			return Cast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
		{
			return Cast(origin, direction, distance, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			return Cast(origin, direction, distance, layerMask, minDepth, maxDepth);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
		{
			return Linecast(start, end, DefaultRaycastLayers);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			return First(LinecastAll(start, end, layerMask));
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
		{
			return LinecastAll(start, end, DefaultRaycastLayers);
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask)
		{
			Vector2 d = end - start;
			RaycastHit2D[] hits = Cast(start, d, d.magnitude, layerMask, float.NegativeInfinity, float.PositiveInfinity);
			return hits;
		}

		static RaycastHit2D First(RaycastHit2D[] hits)
		{
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		/// <summary>A 3D ray against the 2D colliders: each collider is tested where the ray crosses its z plane.</summary>
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray)
		{
			return GetRayIntersectionAll(ray, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance)
		{
			return GetRayIntersectionAll(ray, distance, DefaultRaycastLayers);
		}

		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask)
		{
			List<Candidate> list = new List<Candidate>();
			int order = 0;
			foreach (Collider2D c in Collider2D.Live())
			{
				order++;
				if (!Passes(c, layerMask, float.NegativeInfinity, float.PositiveInfinity)) continue;
				float z = c.transform.position.z;
				Vector3 d = ray.direction;
				float along;
				if (Math.Abs(d.z) < 1e-9f)
				{
					if (Math.Abs(ray.origin.z - z) > 1e-4f) continue;
					along = 0f;
				}
				else
				{
					along = (z - ray.origin.z) / d.z;
				}
				if (along < 0f || along > distance) continue;
				Vector3 p = ray.GetPoint(along);
				Vector2 p2 = new Vector2(p.x, p.y);
				if (!c.OverlapPoint(p2)) continue;
				list.Add(new Candidate { hit = new RaycastHit2D(c, p2, new Vector2(-d.x, -d.y), along, distance > 0f && !float.IsInfinity(distance) ? along / distance : along), z = z, order = order });
			}
			return Sorted(list);
		}

		public static RaycastHit2D GetRayIntersection(Ray ray)
		{
			return First(GetRayIntersectionAll(ray));
		}

		public static RaycastHit2D GetRayIntersection(Ray ray, float distance)
		{
			return First(GetRayIntersectionAll(ray, distance));
		}

		public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
		{
			return First(GetRayIntersectionAll(ray, distance, layerMask));
		}

		// ---------------- Overlaps ----------------

		static Collider2D[] Overlap(Func<Collider2D, bool> test, int layerMask, float minDepth, float maxDepth)
		{
			List<Candidate> list = new List<Candidate>();
			int order = 0;
			foreach (Collider2D c in Collider2D.Live())
			{
				order++;
				if (!Passes(c, layerMask, minDepth, maxDepth) || !test(c)) continue;
				list.Add(new Candidate { hit = new RaycastHit2D(c, Vector2.zero, Vector2.zero, 0f, 0f), z = c.transform.position.z, order = order });
			}
			RaycastHit2D[] hits = Sorted(list);
			Collider2D[] result = new Collider2D[hits.Length];
			for (int i = 0; i < hits.Length; i++) result[i] = hits[i].collider;
			return result;
		}

		public static Collider2D OverlapPoint(Vector2 point)
		{
			return OverlapPoint(point, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			return OverlapPoint(point, layerMask, float.NegativeInfinity, float.PositiveInfinity);
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask, float minDepth, float maxDepth)
		{
			Collider2D[] all = OverlapPointAll(point, layerMask, minDepth, maxDepth);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return OverlapPointAll(point, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
		{
			return OverlapPointAll(point, layerMask, float.NegativeInfinity, float.PositiveInfinity);
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask, float minDepth, float maxDepth)
		{
			return Overlap(c => c.OverlapPoint(point), layerMask, minDepth, maxDepth);
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius)
		{
			return OverlapCircle(point, radius, DefaultRaycastLayers);
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return OverlapCircleAll(point, radius, DefaultRaycastLayers);
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			return Overlap(c => c.OverlapsCircle(point, radius), layerMask, float.NegativeInfinity, float.PositiveInfinity);
		}
	}
}
