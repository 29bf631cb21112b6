// Stand-in for Unity's UnityEngine.Rigidbody2D (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds a 2D body's settings and velocity; a dynamic body falls and moves each physics step
	/// (below), landing on static colliders and slowed there by friction, without rotation or bounce. AddForce changes the
	/// velocity as one physics step would (Impulse: by force/mass;
	/// Force: by force/mass times Time.fixedDeltaTime) on a dynamic body.
	/// </summary>
	public sealed class Rigidbody2D : Component
	{
		[SerializeField] RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
		[SerializeField] bool m_Simulated = true;
		[SerializeField] float m_Mass = 1f;
		[SerializeField] float m_LinearDrag;
		[SerializeField] float m_AngularDrag = 0.05f;
		[SerializeField] float m_GravityScale = 1f;
		[SerializeField] RigidbodyConstraints2D m_Constraints;
		[SerializeField] RigidbodyInterpolation2D m_Interpolate;
		[SerializeField] RigidbodySleepMode2D m_SleepingMode = RigidbodySleepMode2D.StartAwake;
		[SerializeField] CollisionDetectionMode2D m_CollisionDetection;

		[NonSerialized] Vector2 m_Velocity;
		[NonSerialized] float m_AngularVelocity;
		[NonSerialized] bool m_Sleeping;

		public RigidbodyType2D bodyType { get { return m_BodyType; } set { m_BodyType = value; } }

		public bool isKinematic
		{
			get { return m_BodyType == RigidbodyType2D.Kinematic; }
			set { m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public bool simulated { get { return m_Simulated; } set { m_Simulated = value; } }

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = value > 0.0001f ? value : 0.0001f; }
		}

		public float drag { get { return m_LinearDrag; } set { m_LinearDrag = value; } }
		public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
		public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }

		public RigidbodyConstraints2D constraints
		{
			get { return m_Constraints; }
			set { m_Constraints = value; }
		}

		public bool freezeRotation
		{
			get { return (m_Constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
			set
			{
				if (value) m_Constraints |= RigidbodyConstraints2D.FreezeRotation;
				else m_Constraints &= ~RigidbodyConstraints2D.FreezeRotation;
			}
		}

		[Obsolete("The fixedAngle is no longer supported. Use constraints instead.")]
		public bool fixedAngle
		{
			get { return freezeRotation; }
			set { freezeRotation = value; }
		}

		public RigidbodyInterpolation2D interpolation { get { return m_Interpolate; } set { m_Interpolate = value; } }
		public RigidbodySleepMode2D sleepMode { get { return m_SleepingMode; } set { m_SleepingMode = value; } }
		public CollisionDetectionMode2D collisionDetectionMode { get { return m_CollisionDetection; } set { m_CollisionDetection = value; } }

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set
			{
				m_Velocity = value;
				m_Sleeping = false;
			}
		}

		public float angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = value; }
		}

		/// <summary>The body's position: its transform's x and y.</summary>
		public Vector2 position
		{
			get { return transform.position; }
			set
			{
				Vector3 p = transform.position;
				transform.position = new Vector3(value.x, value.y, p.z);
			}
		}

		public void AddForce(Vector2 force)
		{
			AddForce(force, ForceMode2D.Force);
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (m_BodyType != RigidbodyType2D.Dynamic) return;
			Vector2 dv = force / m_Mass;
			if (mode == ForceMode2D.Force) dv *= Time.fixedDeltaTime;
			if ((m_Constraints & RigidbodyConstraints2D.FreezePositionX) != 0) dv.x = 0f;
			if ((m_Constraints & RigidbodyConstraints2D.FreezePositionY) != 0) dv.y = 0f;
			m_Velocity += dv;
			m_Sleeping = false;
		}
		public void Sleep() { m_Sleeping = true; }

		// Each physics step a dynamic body falls by Physics2D.gravity times its gravityScale and moves by
		// its velocity, slowed by its drag as in Unity (v *= 1 / (1 + dt * drag)). A body with solid
		// colliders lands on the solid colliders of static or kinematic bodies, or of none: a downward move
		// that would start a new overlap is undone and its fall stops, and friction slows it sideways while it
		// rests. Sideways and upward moves are not stopped (there is no full collision response).
		void FixedUpdate()
		{
			if (m_BodyType != RigidbodyType2D.Dynamic || !m_Simulated) return;
			float dt = Time.fixedDeltaTime;
			Vector2 fall = Physics2D.gravity * (m_GravityScale * dt);
			if ((m_Constraints & RigidbodyConstraints2D.FreezePositionX) != 0) fall.x = 0f;
			if ((m_Constraints & RigidbodyConstraints2D.FreezePositionY) != 0) fall.y = 0f;
			m_Velocity += fall;
			m_Velocity *= 1f / (1f + dt * m_LinearDrag);
			Vector2 step = m_Velocity * dt;
			position += new Vector2(step.x, 0f);
			if (step.y >= 0f)
			{
				position += new Vector2(0f, step.y);
				return;
			}
			List<Collider2D> own = new List<Collider2D>();
			foreach (Collider2D c in GetComponentsInChildren<Collider2D>())
			{
				if (!c.isTrigger && c.attachedRigidbody == this) own.Add(c);
			}
			HashSet<Collider2D> before = Physics2DContacts.Solids(own);
			position += new Vector2(0f, step.y);
			foreach (Collider2D c in Physics2DContacts.Solids(own))
			{
				if (!before.Contains(c))
				{
					position -= new Vector2(0f, step.y);
					m_Velocity.y = 0f;
					// Resting on it, the body's sideways speed drops by the friction of the pair (the square root
					// of both materials', 0.4 without one) times the pull of its weight, down to a stop.
					float slow = Mathf.Sqrt(Friction(own[0]) * Friction(c)) * -fall.y;
					m_Velocity.x = Mathf.Abs(m_Velocity.x) <= slow ? 0f : m_Velocity.x - Mathf.Sign(m_Velocity.x) * slow;
					return;
				}
			}
		}

		static float Friction(Collider2D c)
		{
			return c.sharedMaterial != null ? c.sharedMaterial.friction : 0.4f;
		}

		// Contact messages for the frame are sent from here (once per frame, after FixedUpdate).
		void Update()
		{
			Physics2DContacts.StepOncePerFrame();
		}
	}
}
