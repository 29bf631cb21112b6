// Stand-in for Unity's UnityEngine.Renderer (engine not available here).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Base of the renderers: holds enabled, sorting and materials. Nothing is drawn.
	/// Reading <see cref="material"/> gives this renderer its own copy of the shared
	/// material the first time, as in Unity.
	/// </summary>
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] int m_SortingOrder;
		[SerializeField] string m_SortingLayerName = "Default";
		[SerializeField] Material[] m_Materials = new Material[0];
		[NonSerialized] bool[] m_Owned = new bool[0];

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		public string sortingLayerName
		{
			get { return m_SortingLayerName; }
			set { m_SortingLayerName = value ?? "Default"; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
				{
					m_Materials = new Material[1];
					m_Owned = new bool[1];
				}
				m_Materials[0] = value;
				m_Owned[0] = false;
			}
		}

		/// <summary>This renderer's own material (copied from the shared one on first use).</summary>
		public Material material
		{
			get { return OwnedMaterial(0); }
			set
			{
				sharedMaterial = value;
				if (m_Owned.Length > 0) m_Owned[0] = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Material[] result = new Material[m_Materials.Length];
				for (int i = 0; i < result.Length; i++) result[i] = OwnedMaterial(i);
				return result;
			}
			set
			{
				m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
				m_Owned = new bool[m_Materials.Length];
				for (int i = 0; i < m_Owned.Length; i++) m_Owned[i] = true;
			}
		}

		Material OwnedMaterial(int index)
		{
			if (m_Owned.Length != m_Materials.Length)
			{
				bool[] owned = new bool[m_Materials.Length];
				Array.Copy(m_Owned, owned, Math.Min(m_Owned.Length, owned.Length));
				m_Owned = owned;
			}
			if (index >= m_Materials.Length) return null;
			Material shared = m_Materials[index];
			if (shared == null) return null;
			if (!m_Owned[index])
			{
				Material copy = new Material(shared);
				copy.name = shared.name + " (Instance)";
				m_Materials[index] = copy;
				m_Owned[index] = true;
			}
			return m_Materials[index];
		}

		/// <summary>World-space box of what is drawn; a point at the object's position unless a subclass knows its size.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Transform t = transform;
				return new Bounds(t != null ? t.position : Vector3.zero, Vector3.zero);
			}
		}
	}
}
