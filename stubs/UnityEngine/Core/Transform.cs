// Stand-in for Unity's UnityEngine.Transform (engine not available here).
// Position, rotation and scale of an object and its place in the parent/child hierarchy.
// World values compose simply: world position = parent position + parent rotation * (parent scale * local position).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition = new Vector3(0f, 0f, 0f);
		internal Quaternion m_localRotation = new Quaternion(0f, 0f, 0f, 1f);
		internal Vector3 m_localScale = new Vector3(1f, 1f, 1f);

		internal virtual void CopyFrom(Transform other)
		{
			m_parent = other.m_parent;
			m_children.AddRange(other.m_children);
			foreach (Transform c in m_children)
				c.m_parent = this;
			if (m_parent != null)
			{
				int i = m_parent.m_children.IndexOf(other);
				if (i >= 0)
					m_parent.m_children[i] = this;
			}
			m_localPosition = other.m_localPosition;
			m_localRotation = other.m_localRotation;
			m_localScale = other.m_localScale;
		}

		// Copies the local pose (and for UI, the rect layout) of another transform; the hierarchy is untouched.
		internal virtual void CopyPoseFrom(Transform other)
		{
			m_localPosition = other.m_localPosition;
			m_localRotation = other.m_localRotation;
			m_localScale = other.m_localScale;
		}

		// ---------------- Local values ----------------

		public Vector3 localPosition
		{
			get { return GetLocalPosition(); }
			set { SetLocalPosition(value); }
		}

		internal virtual Vector3 GetLocalPosition() { return m_localPosition; }
		internal virtual void SetLocalPosition(Vector3 value) { m_localPosition = value; }

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		// ---------------- World values ----------------

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Multiplies each axis by the parent's scale and ignores rotation, unlike Unity, whose
		/// lossy scale comes from the full world matrix and changes under a rotated parent with
		/// uneven scale.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				if (m_parent == null)
					return m_localScale;
				Vector3 p = m_parent.lossyScale;
				return new Vector3(p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z);
			}
		}

		public Vector3 right
		{
			get { return rotation * new Vector3(1f, 0f, 0f); }
		}

		public Vector3 up
		{
			get { return rotation * new Vector3(0f, 1f, 0f); }
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 scaled = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
			return position + rotation * scaled;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// ---------------- Hierarchy ----------------

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null)
					t = t.m_parent;
				return t;
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, null) || p.m_destroyed)
				p = null;
			if (ReferenceEquals(p, m_parent))
				return;
			for (Transform t = p; t != null; t = t.m_parent)
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Can't make a transform a child of itself or of its own child.");
					return;
				}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = m_gameObject.activeInHierarchy;
			int oldScene = root.m_gameObject.m_sceneHandle;

			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null)
			{
				p.m_children.Add(this);
				m_gameObject.m_sceneHandle = p.root.m_gameObject.m_sceneHandle;
			}
			else
			{
				// A detached object stays in the scene it was in.
				m_gameObject.m_sceneHandle = oldScene;
			}

			if (worldPositionStays)
			{
				rotation = worldRot;
				Vector3 ps = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
				m_localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
				position = worldPos;
			}
			OnParentChanged();
			if (wasActive != m_gameObject.activeInHierarchy && !m_gameObject.m_building)
				EngineCore.RefreshHierarchy(m_gameObject);
		}

		internal virtual void OnParentChanged() { }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_children.Count)
				throw new IndexOutOfRangeException("Transform child out of bounds");
			return m_children[index];
		}

		// Finds a child by name, or by a path "A/B" below this transform.
		public Transform Find(string n)
		{
			if (n == null)
				return null;
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform found = null;
				foreach (Transform c in t.m_children)
					if (c.m_gameObject.name == part) { found = c; break; }
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string n)
		{
			return Find(n);
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.m_parent)
				if (ReferenceEquals(t, p))
					return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform c in m_children.ToArray())
				c.SetParent(null, true);
		}

		public int GetSiblingIndex()
		{
			return m_parent == null ? EngineCore.RootSiblingIndex(this) : m_parent.m_children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place here, whereas Unity moves it among the scene's root
			// objects.
			if (m_parent == null)
				return;
			List<Transform> list = m_parent.m_children;
			list.Remove(this);
			if (index < 0) index = 0;
			if (index > list.Count) index = list.Count;
			list.Insert(index, this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			// As above, a root transform is not moved to the end here, unlike in Unity.
			if (m_parent != null)
				SetSiblingIndex(m_parent.m_children.Count);
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
	}
}
