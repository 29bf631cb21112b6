// Stand-in for Unity's UnityEngine.UI.LayoutGroup (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Base of the layout groups: positions (and, when told, sizes) its active children inside
	/// its rect minus padding. It lays out when enabled, when LayoutRebuilder asks, and in
	/// LateUpdate when marked dirty or when its set of active children changed.
	/// </summary>
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] protected RectOffset m_Padding = new RectOffset();
		[SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		[NonSerialized] bool m_Dirty = true;
		[NonSerialized] int m_LastChildSignature;

		public RectOffset padding
		{
			get { return m_Padding; }
			set
			{
				m_Padding = value ?? new RectOffset();
				m_Dirty = true;
			}
		}

		protected RectTransform rectTransform { get { return transform as RectTransform; } }

		/// <summary>The active children that take part in layout, in sibling order.</summary>
		protected List<RectTransform> rectChildren
		{
			get
			{
				List<RectTransform> list = new List<RectTransform>();
				Transform t = transform;
				for (int i = 0; i < t.childCount; i++)
				{
					RectTransform c = t.GetChild(i) as RectTransform;
					if (c == null || !c.gameObject.activeInHierarchy) continue;
					LayoutElement le = c.GetComponent<LayoutElement>();
					if (le != null && le.isActiveAndEnabled && le.ignoreLayout) continue;
					list.Add(c);
				}
				return list;
			}
		}

		internal void MarkDirty()
		{
			m_Dirty = true;
		}

		internal void SetLayoutNow()
		{
			m_Dirty = false;
			m_LastChildSignature = ChildSignature();
			if (rectTransform == null) return;
			SetLayoutHorizontal();
			SetLayoutVertical();
		}

		int ChildSignature()
		{
			int h = 17;
			foreach (RectTransform c in rectChildren) h = h * 31 + c.GetInstanceID();
			return h;
		}

		public abstract void SetLayoutHorizontal();
		public abstract void SetLayoutVertical();

		/// <summary>Padding plus the children's preferred sizes (and spacing) along an axis.</summary>
		public abstract float GetTotalPreferredSize(int axis);

		protected override void OnEnable()
		{
			base.OnEnable();
			SetLayoutNow();
		}

		protected override void OnRectTransformDimensionsChange()
		{
			base.OnRectTransformDimensionsChange();
			m_Dirty = true;
		}

		protected virtual void LateUpdate()
		{
			if (m_Dirty || ChildSignature() != m_LastChildSignature) SetLayoutNow();
		}

		protected float GetAlignmentOnAxis(int axis)
		{
			int a = (int)m_ChildAlignment;
			return axis == 0 ? (a % 3) * 0.5f : (a / 3) * 0.5f;
		}

		/// <summary>Where content of the given size (without padding) starts along an axis, following the alignment.</summary>
		protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
		{
			float required = requiredSpaceWithoutPadding + (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
			float available = rectTransform.rect.size[axis];
			float surplus = available - required;
			return (axis == 0 ? m_Padding.left : m_Padding.top) + surplus * GetAlignmentOnAxis(axis);
		}

		/// <summary>Places a child from the left (x) or top (y) edge, optionally setting its size.</summary>
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size, bool setSize)
		{
			if (rect == null) return;
			if (!setSize) size = rect.sizeDelta[axis];
			Vector2 anchorMin = rect.anchorMin, anchorMax = rect.anchorMax;
			anchorMin[axis] = axis == 0 ? 0f : 1f;
			anchorMax[axis] = axis == 0 ? 0f : 1f;
			rect.anchorMin = anchorMin;
			rect.anchorMax = anchorMax;
			Vector2 sizeDelta = rect.sizeDelta;
			sizeDelta[axis] = size;
			rect.sizeDelta = sizeDelta;
			Vector2 p = rect.anchoredPosition;
			p[axis] = axis == 0 ? pos + size * rect.pivot.x : -pos - size * (1f - rect.pivot.y);
			rect.anchoredPosition = p;
		}

		/// <summary>Min, preferred and flexible size of a child: from its LayoutElement, a nested group or an Image's sprite.</summary>
		protected static void GetLayoutSizes(RectTransform child, int axis, out float min, out float preferred, out float flexible)
		{
			min = 0f;
			preferred = 0f;
			flexible = 0f;
			LayoutGroup nested = child.GetComponent<LayoutGroup>();
			if (nested != null && nested.isActiveAndEnabled) preferred = nested.GetTotalPreferredSize(axis);
			Image img = child.GetComponent<Image>();
			if (img != null && img.isActiveAndEnabled && img.overrideSprite != null)
			{
				Rect r = img.overrideSprite.rect;
				preferred = System.Math.Max(preferred, (axis == 0 ? r.width : r.height) / img.pixelsPerUnit);
			}
			LayoutElement le = child.GetComponent<LayoutElement>();
			if (le != null && le.isActiveAndEnabled)
			{
				float m = axis == 0 ? le.minWidth : le.minHeight;
				float p = axis == 0 ? le.preferredWidth : le.preferredHeight;
				float f = axis == 0 ? le.flexibleWidth : le.flexibleHeight;
				if (m >= 0f) min = m;
				if (p >= 0f) preferred = p;
				if (f >= 0f) flexible = f;
			}
			preferred = System.Math.Max(min, preferred);
		}
	}
}
