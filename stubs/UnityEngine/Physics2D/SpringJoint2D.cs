// Stand-in for Unity's UnityEngine.SpringJoint2D (engine not available here).
namespace UnityEngine
{
	/// <summary>
	/// A 2D spring from the body to a point of the world (its connectedAnchor; there is no connected body
	/// here): each physics step a dynamic body is pulled toward keeping its distance from that point, as a
	/// spring of the given frequency (Hz) and damping ratio. With autoConfigureDistance the distance is the
	/// one the body has at its first step.
	/// </summary>
	public sealed class SpringJoint2D : AnchoredJoint2D
	{
		[SerializeField] float m_Distance = 1f;
		[SerializeField] bool m_AutoConfigureDistance = true;
		[SerializeField] float m_Frequency = 1f;
		[SerializeField] float m_DampingRatio;

		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public bool autoConfigureDistance { get { return m_AutoConfigureDistance; } set { m_AutoConfigureDistance = value; } }
		public float frequency { get { return m_Frequency; } set { m_Frequency = value; } }
		public float dampingRatio { get { return m_DampingRatio; } set { m_DampingRatio = value; } }

		void FixedUpdate()
		{
			Rigidbody2D body = GetComponent<Rigidbody2D>();
			if (body == null || body.bodyType != RigidbodyType2D.Dynamic || !body.simulated) return;
			Vector2 gap = connectedAnchor - body.position;
			if (m_AutoConfigureDistance)
			{
				m_Distance = gap.magnitude;
				m_AutoConfigureDistance = false;
			}
			if (gap.magnitude < 1e-5f) return;
			Vector2 along = gap.normalized;
			float omega = 2f * Mathf.PI * m_Frequency;
			float pull = omega * omega * (gap.magnitude - m_Distance) - 2f * m_DampingRatio * omega * Vector2.Dot(body.velocity, along);
			body.velocity += along * (pull * Time.fixedDeltaTime);
		}
	}
}
