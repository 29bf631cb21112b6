// Stand-in for Unity's UnityEngine.RectTransform (engine not available here).
// A Transform for UI: anchors, pivot, anchoredPosition and sizeDelta; its rect follows the parent's rect.
// localPosition (x, y) is derived: parent rect min + parent size * lerp(anchorMin, anchorMax, pivot) + anchoredPosition.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 m_anchoredPosition = new Vector2(0f, 0f);
		Vector2 m_sizeDelta = new Vector2(100f, 100f);
		Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_pivot = new Vector2(0.5f, 0.5f);

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			RectTransform r = other as RectTransform;
			if (r != null)
			{
				m_anchoredPosition = r.m_anchoredPosition;
				m_sizeDelta = r.m_sizeDelta;
				m_anchorMin = r.m_anchorMin;
				m_anchorMax = r.m_anchorMax;
				m_pivot = r.m_pivot;
			}
			else
			{
				SetLocalPosition(other.m_localPosition);
			}
		}

		internal override void CopyPoseFrom(Transform other)
		{
			base.CopyPoseFrom(other);
			RectTransform r = other as RectTransform;
			if (r == null)
				return;
			m_anchoredPosition = r.m_anchoredPosition;
			m_sizeDelta = r.m_sizeDelta;
			m_anchorMin = r.m_anchorMin;
			m_anchorMax = r.m_anchorMax;
			m_pivot = r.m_pivot;
		}

		public Vector2 anchoredPosition
		{
			get { return m_anchoredPosition; }
			set { m_anchoredPosition = value; }
		}

		public Vector3 anchoredPosition3D
		{
			get { return new Vector3(m_anchoredPosition.x, m_anchoredPosition.y, m_localPosition.z); }
			set
			{
				m_anchoredPosition = new Vector2(value.x, value.y);
				m_localPosition = new Vector3(m_localPosition.x, m_localPosition.y, value.z);
			}
		}

		public Vector2 sizeDelta
		{
			get { return m_sizeDelta; }
			set { m_sizeDelta = value; DimensionsChanged(); }
		}

		public Vector2 anchorMin
		{
			get { return m_anchorMin; }
			set { m_anchorMin = value; DimensionsChanged(); }
		}

		public Vector2 anchorMax
		{
			get { return m_anchorMax; }
			set { m_anchorMax = value; DimensionsChanged(); }
		}

		public Vector2 pivot
		{
			get { return m_pivot; }
			set { m_pivot = value; DimensionsChanged(); }
		}

		RectTransform ParentRect
		{
			get { return m_parent as RectTransform; }
		}

		// Size of this rect: the parent's size spanned by the anchors plus sizeDelta.
		Vector2 Size
		{
			get
			{
				RectTransform p = ParentRect;
				float w = m_sizeDelta.x, h = m_sizeDelta.y;
				if (p != null)
				{
					Vector2 ps = p.Size;
					w += ps.x * (m_anchorMax.x - m_anchorMin.x);
					h += ps.y * (m_anchorMax.y - m_anchorMin.y);
				}
				return new Vector2(w, h);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 s = Size;
				return new Rect(-m_pivot.x * s.x, -m_pivot.y * s.y, s.x, s.y);
			}
		}

		// The point in the parent's local space that anchoredPosition is measured from.
		Vector2 AnchorReference()
		{
			RectTransform p = ParentRect;
			if (p == null)
				return new Vector2(0f, 0f);
			Vector2 ps = p.Size;
			float minX = -p.m_pivot.x * ps.x, minY = -p.m_pivot.y * ps.y;
			float ax = m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x;
			float ay = m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y;
			return new Vector2(minX + ps.x * ax, minY + ps.y * ay);
		}

		internal override Vector3 GetLocalPosition()
		{
			Vector2 r = AnchorReference();
			return new Vector3(r.x + m_anchoredPosition.x, r.y + m_anchoredPosition.y, m_localPosition.z);
		}

		internal override void SetLocalPosition(Vector3 value)
		{
			Vector2 r = AnchorReference();
			m_anchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
			m_localPosition = new Vector3(value.x, value.y, value.z);
		}

		// Corners in world space: bottom-left, top-left, top-right, bottom-right.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
				return;
			}
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
		}

		internal override void OnParentChanged()
		{
			DimensionsChanged();
		}

		// Scripts on this object and below hear OnRectTransformDimensionsChange when the rect may have changed size.
		void DimensionsChanged()
		{
			if (m_gameObject == null || m_gameObject.m_building || !m_gameObject.activeInHierarchy)
				return;
			NotifyDimensions(this);
		}

		static void NotifyDimensions(Transform t)
		{
			if (!t.m_gameObject.activeInHierarchy)
				return;
			foreach (Component c in t.m_gameObject.m_components.ToArray())
				if (c is Behaviour && c.m_enabledNotified)
					EngineCore.CallMessage(c, "OnRectTransformDimensionsChange");
			foreach (Transform child in t.m_children.ToArray())
				if (child is RectTransform)
					NotifyDimensions(child);
		}
	}
}
