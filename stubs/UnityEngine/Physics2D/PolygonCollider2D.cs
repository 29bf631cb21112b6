// Stand-in for Unity's UnityEngine.PolygonCollider2D (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// One or more closed paths in local space. Left without points, it takes the outline of
	/// its SpriteRenderer's sprite (here: the sprite's rectangle), or a unit square, as Unity
	/// fits a freshly added polygon collider to the sprite.
	/// </summary>
	public sealed class PolygonCollider2D : Collider2D
	{
		/// <summary>One closed path (kept in a class so the list of paths can be serialized and copied).</summary>
		[Serializable]
		sealed class Path
		{
			public Vector2[] points = new Vector2[0];
		}

		[SerializeField] List<Path> m_Paths = new List<Path>();

		void EnsurePath()
		{
			if (m_Paths.Count > 0) return;
			float minX = -0.5f, minY = -0.5f, maxX = 0.5f, maxY = 0.5f;
			SpriteRenderer sr = gameObject != null ? gameObject.GetComponent<SpriteRenderer>() : null;
			if (sr != null && sr.sprite != null)
			{
				Bounds b = sr.sprite.bounds;
				minX = b.min.x;
				minY = b.min.y;
				maxX = b.max.x;
				maxY = b.max.y;
			}
			m_Paths.Add(new Path { points = new[] { new Vector2(minX, minY), new Vector2(maxX, minY), new Vector2(maxX, maxY), new Vector2(minX, maxY) } });
		}

		void Awake()
		{
			EnsurePath();
		}

		/// <summary>The points of the first path.</summary>
		public Vector2[] points
		{
			get
			{
				EnsurePath();
				return m_Paths.Count > 0 ? (Vector2[])m_Paths[0].points.Clone() : new Vector2[0];
			}
			set
			{
				m_Paths.Clear();
				m_Paths.Add(new Path { points = value != null ? (Vector2[])value.Clone() : new Vector2[0] });
			}
		}

		internal override bool ContainsLocal(Vector2 p)
		{
			EnsurePath();
			bool inside = false;
			foreach (Path pathData in m_Paths)
			{
				Vector2[] path = pathData.points;
				for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
				{
					Vector2 a = path[i], b = path[j];
					if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
						inside = !inside;
				}
			}
			return inside;
		}

		internal override IEnumerable<Vector2> OutlineLocal()
		{
			EnsurePath();
			foreach (Path path in m_Paths)
			{
				foreach (Vector2 v in path.points) yield return v;
			}
		}

		internal override List<Vector2[]> WorldLoops()
		{
			EnsurePath();
			List<Vector2[]> loops = new List<Vector2[]>();
			foreach (Path path in m_Paths)
			{
				Vector2[] w = new Vector2[path.points.Length];
				for (int i = 0; i < w.Length; i++) w[i] = ToWorld(path.points[i]);
				loops.Add(w);
			}
			return loops;
		}

		internal override bool IntersectLocal(Vector2 a, Vector2 b, out float t, out Vector2 normal)
		{
			t = 0f;
			normal = Vector2.zero;
			if (ContainsLocal(a))
			{
				normal = -(b - a).normalized;
				return true;
			}
			bool hit = false;
			float best = float.MaxValue;
			foreach (Path pathData in m_Paths)
			{
				Vector2[] path = pathData.points;
				for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
				{
					float tt;
					if (SegmentCross(a, b, path[j], path[i], out tt) && tt < best)
					{
						best = tt;
						hit = true;
						Vector2 e = path[i] - path[j];
						Vector2 n = new Vector2(e.y, -e.x).normalized;
						if (Vector2.Dot(n, b - a) > 0f) n = -n;
						normal = n;
					}
				}
			}
			if (hit) t = best;
			return hit;
		}
	}
}
