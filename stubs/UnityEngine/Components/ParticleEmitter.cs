// Stand-in for Unity's legacy UnityEngine.ParticleEmitter (engine not available here).
namespace UnityEngine
{
	/// <summary>Legacy particle emitter: keeps its emit switch and emission range.</summary>
	public class ParticleEmitter : Component
	{
		[SerializeField] bool m_Emit = true;
		[SerializeField] float m_MinEmission = 50f;
		[SerializeField] float m_MaxEmission = 50f;

		public bool emit
		{
			get { return m_Emit; }
			set { m_Emit = value; }
		}

		public float minEmission
		{
			get { return m_MinEmission; }
			set { m_MinEmission = value; }
		}

		public float maxEmission
		{
			get { return m_MaxEmission; }
			set { m_MaxEmission = value; }
		}
	}
}
