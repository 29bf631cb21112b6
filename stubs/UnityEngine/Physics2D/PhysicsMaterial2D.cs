// Stand-in for Unity's UnityEngine.PhysicsMaterial2D (engine not available here).
namespace UnityEngine
{
	/// <summary>Friction and bounciness of 2D colliders.</summary>
	public sealed class PhysicsMaterial2D : Object
	{
		[SerializeField] float m_Friction = 0.4f;
		[SerializeField] float m_Bounciness;

		public PhysicsMaterial2D()
		{
		}

		public PhysicsMaterial2D(string name)
		{
			this.name = name;
		}

		public float friction { get { return m_Friction; } set { m_Friction = value; } }
		public float bounciness { get { return m_Bounciness; } set { m_Bounciness = value; } }
	}
}
