// Part of the Unity engine stand-in (engine not available here): the contact events of 2D physics.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Tells scripts when colliders, moved by code or by their bodies, start, keep and
	/// stop overlapping, once per frame after FixedUpdate (run from the first Rigidbody2D's
	/// Update): OnTriggerEnter2D/Stay2D/Exit2D when one of the pair is a trigger, otherwise
	/// OnCollisionEnter2D/Stay2D/Exit2D. As in Unity, a pair needs a Rigidbody2D on at least
	/// one side (not two static bodies), and pairs set with Physics2D.IgnoreCollision are skipped.
	/// Shapes are compared exactly for circles and by outline for boxes, polygons and edges.
	/// </summary>
	internal static class Physics2DContacts
	{
		sealed class Pair
		{
			public Collider2D a;
			public Collider2D b;
			public bool trigger;
		}

		static readonly Dictionary<long, Pair> s_Touching = new Dictionary<long, Pair>();
		static int s_LastFrame = -1;

		static Physics2DContacts()
		{
			EngineLoop.Resetting += () =>
			{
				s_Touching.Clear();
				s_LastFrame = -1;
			};
		}

		static long Key(Collider2D a, Collider2D b)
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

		/// <summary>Runs the contact pass at most once per frame.</summary>
		internal static void StepOncePerFrame()
		{
			if (Time.frameCount == s_LastFrame) return;
			s_LastFrame = Time.frameCount;
			Step();
		}

		/// <summary>A collider went away: its pairs end with Exit messages.</summary>
		internal static void Forget(Collider2D c)
		{
			List<long> gone = new List<long>();
			foreach (KeyValuePair<long, Pair> kv in s_Touching)
			{
				if (ReferenceEquals(kv.Value.a, c) || ReferenceEquals(kv.Value.b, c)) gone.Add(kv.Key);
			}
			foreach (long k in gone)
			{
				Pair p = s_Touching[k];
				s_Touching.Remove(k);
				Send(p, "Exit");
			}
		}

		static bool Eligible(Collider2D a, Collider2D b)
		{
			if (a.gameObject == b.gameObject) return false;
			Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			if (ra == null && rb == null) return false;
			if (ra != null && rb != null && ReferenceEquals(ra, rb)) return false;
			if (ra != null && !ra.simulated || rb != null && !rb.simulated) return false;
			bool staticA = ra == null || ra.bodyType == RigidbodyType2D.Static;
			bool staticB = rb == null || rb.bodyType == RigidbodyType2D.Static;
			if (staticA && staticB) return false;
			return !Physics2D.GetIgnoreCollision(a, b);
		}

		static void Step()
		{
			List<Collider2D> live = new List<Collider2D>(Collider2D.Live());
			HashSet<long> now = new HashSet<long>();
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i], b = live[j];
					if (!Eligible(a, b) || !Overlap(a, b)) continue;
					long k = Key(a, b);
					now.Add(k);
					if (!s_Touching.ContainsKey(k))
					{
						Pair p = new Pair { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
						s_Touching[k] = p;
						entered.Add(p);
					}
				}
			}
			List<Pair> stayed = new List<Pair>();
			List<long> ended = new List<long>();
			foreach (KeyValuePair<long, Pair> kv in s_Touching)
			{
				if (!now.Contains(kv.Key)) ended.Add(kv.Key);
				else if (!entered.Contains(kv.Value)) stayed.Add(kv.Value);
			}
			foreach (long k in ended)
			{
				Pair p = s_Touching[k];
				s_Touching.Remove(k);
				Send(p, "Exit");
			}
			foreach (Pair p in entered) Send(p, "Enter");
			foreach (Pair p in stayed) Send(p, "Stay");
		}

		static void Send(Pair p, string phase)
		{
			if (p.trigger)
			{
				Deliver(p.a, "OnTrigger" + phase + "2D", p.b);
				Deliver(p.b, "OnTrigger" + phase + "2D", p.a);
			}
			else
			{
				Deliver(p.a, "OnCollision" + phase + "2D", new Collision2D(p.b, p.a));
				Deliver(p.b, "OnCollision" + phase + "2D", new Collision2D(p.a, p.b));
			}
		}

		// Sent to the collider's object and, when different, to its rigidbody's object.
		static void Deliver(Collider2D self, string message, object arg)
		{
			if (self == null) return;
			GameObject go = self.gameObject;
			if (go == null || !go.activeInHierarchy) return;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// The solid colliders (not triggers; on no body, or a static or kinematic one) that one of the given
		/// colliders of a moving body overlaps.
		/// </summary>
		internal static HashSet<Collider2D> Solids(List<Collider2D> own)
		{
			HashSet<Collider2D> found = new HashSet<Collider2D>();
			foreach (Collider2D o in Collider2D.Live())
			{
				Rigidbody2D body = o.attachedRigidbody;
				if (o.isTrigger || body != null && (body.bodyType == RigidbodyType2D.Dynamic || !body.simulated)) continue;
				foreach (Collider2D c in own)
				{
					if (c.isActiveAndEnabled && !Physics2D.GetIgnoreCollision(c, o) && Overlap(c, o))
					{
						found.Add(o);
						break;
					}
				}
			}
			return found;
		}

		// ---------------- Shape overlap ----------------

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Bounds ba = a.bounds, bb = b.bounds;
			if (ba.min.x > bb.max.x || ba.max.x < bb.min.x || ba.min.y > bb.max.y || ba.max.y < bb.min.y) return false;
			CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
			if (ca != null) return b.OverlapsCircle(ca.WorldCenter, ca.WorldRadius);
			if (cb != null) return a.OverlapsCircle(cb.WorldCenter, cb.WorldRadius);
			List<Vector2[]> la = a.WorldLoops(), lb = b.WorldLoops();
			foreach (Vector2[] loop in la) foreach (Vector2 v in loop) if (b.OverlapPoint(v)) return true;
			foreach (Vector2[] loop in lb) foreach (Vector2 v in loop) if (a.OverlapPoint(v)) return true;
			foreach (Vector2[] pa in la)
			{
				foreach (Vector2[] pb in lb)
				{
					if (EdgesCross(pa, a.ClosedOutline, pb, b.ClosedOutline)) return true;
				}
			}
			return false;
		}

		static bool EdgesCross(Vector2[] a, bool closedA, Vector2[] b, bool closedB)
		{
			int na = closedA ? a.Length : a.Length - 1;
			int nb = closedB ? b.Length : b.Length - 1;
			for (int i = 0; i < na; i++)
			{
				Vector2 a0 = a[i], a1 = a[(i + 1) % a.Length];
				for (int j = 0; j < nb; j++)
				{
					float t;
					if (Collider2D.SegmentCross(a0, a1, b[j], b[(j + 1) % b.Length], out t)) return true;
				}
			}
			return false;
		}
	}
}
