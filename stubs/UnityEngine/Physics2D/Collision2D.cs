// Stand-in for Unity's UnityEngine.Collision2D (engine not available here).
namespace UnityEngine
{
	/// <summary>
	/// The data passed to OnCollisionEnter2D/Stay2D/Exit2D. Nothing simulates collisions here,
	/// so a test builds one with <see cref="Collision2D(Collider2D, Collider2D)"/> to call the handlers.
	/// </summary>
	public class Collision2D
	{
		Collider2D m_Collider;
		Collider2D m_OtherCollider;
		Vector2 m_RelativeVelocity;

		public Collision2D()
		{
		}

		/// <summary>A collision of <paramref name="collider"/> (the other object) against <paramref name="otherCollider"/> (the receiver's own).</summary>
		public Collision2D(Collider2D collider, Collider2D otherCollider)
		{
			m_Collider = collider;
			m_OtherCollider = otherCollider;
		}
		public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }

		public Vector2 relativeVelocity
		{
			get { return m_RelativeVelocity; }
			set { m_RelativeVelocity = value; }
		}
	}
}
