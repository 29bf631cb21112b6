// Stand-in for Unity's UnityEngine.MeshFilter (engine not available here).
using System;

namespace UnityEngine
{
	/// <summary>Holds the mesh of an object; reading <see cref="mesh"/> gives the filter its own copy the first time.</summary>
	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		[NonSerialized] bool m_Owned;

		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
				{
					m_Mesh = new Mesh();
					m_Owned = true;
				}
				else if (!m_Owned)
				{
					Mesh copy = new Mesh();
					copy.bounds = m_Mesh.bounds;
					copy.name = m_Mesh.name + " Instance";
					m_Mesh = copy;
					m_Owned = true;
				}
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				m_Owned = true;
			}
		}
	}
}
