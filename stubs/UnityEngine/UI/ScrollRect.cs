// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine not available here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Scrolls its content inside the viewport. The normalized positions are read from and
	/// written to the content's position relative to the viewport (content is a child of the
	/// viewport); drags move the content; after a drag the velocity decays with inertia,
	/// Clamped/Elastic keep the content inside, and onValueChanged is raised in LateUpdate
	/// whenever the content moved, as in Unity. Time is unscaled.
	/// </summary>
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		public enum MovementType
		{
			Unrestricted = 0,
			Elastic = 1,
			Clamped = 2
		}

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField] RectTransform m_Content;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] MovementType m_MovementType = MovementType.Elastic;
		[SerializeField] float m_Elasticity = 0.1f;
		[SerializeField] bool m_Inertia = true;
		[SerializeField] float m_DecelerationRate = 0.135f;
		[SerializeField] float m_ScrollSensitivity = 1f;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] Scrollbar m_HorizontalScrollbar;
		[SerializeField] Scrollbar m_VerticalScrollbar;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		[NonSerialized] Vector2 m_Velocity;
		[NonSerialized] bool m_Dragging;
		[NonSerialized] Vector2 m_PointerStartLocalCursor;
		[NonSerialized] Vector2 m_ContentStartPosition;
		[NonSerialized] Vector2 m_PrevPosition;
		[NonSerialized] bool m_HasPrev;
		[NonSerialized] Scrollbar m_HookedH;
		[NonSerialized] Scrollbar m_HookedV;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		protected RectTransform viewRect
		{
			get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
		}

		// ---------------- Bounds ----------------

		/// <summary>View rect and content box in view-local space; a content smaller than the view is widened around its pivot.</summary>
		bool GetBounds(out Rect view, out Rect contentBox)
		{
			view = new Rect();
			contentBox = new Rect();
			RectTransform vr = viewRect;
			if (vr == null || m_Content == null) return false;
			view = vr.rect;
			Vector3[] corners = new Vector3[4];
			m_Content.GetWorldCorners(corners);
			Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
			foreach (Vector3 c in corners)
			{
				Vector3 l = vr.InverseTransformPoint(c);
				min = Vector2.Min(min, l);
				max = Vector2.Max(max, l);
			}
			Vector2 size = max - min;
			Vector2 pivot = m_Content.pivot;
			for (int axis = 0; axis < 2; axis++)
			{
				float diff = view.size[axis] - size[axis];
				if (diff > 0f)
				{
					min[axis] -= diff * pivot[axis];
					max[axis] += diff * (1f - pivot[axis]);
				}
			}
			contentBox = Rect.MinMaxRect(min.x, min.y, max.x, max.y);
			return true;
		}

		float GetNormalized(int axis)
		{
			Rect view, box;
			if (!GetBounds(out view, out box)) return 0f;
			float hidden = box.size[axis] - view.size[axis];
			if (hidden <= 0f || Mathf.Approximately(hidden, 0f)) return view.min[axis] > box.min[axis] ? 1f : 0f;
			return (view.min[axis] - box.min[axis]) / hidden;
		}

		void SetNormalized(float value, int axis)
		{
			Rect view, box;
			if (!GetBounds(out view, out box)) return;
			float hidden = box.size[axis] - view.size[axis];
			float boxMin = view.min[axis] - value * hidden;
			float shift = boxMin - box.min[axis];
			if (Math.Abs(shift) <= 0.01f) return;
			Vector2 p = m_Content.anchoredPosition;
			p[axis] += shift;
			m_Content.anchoredPosition = p;
			m_Velocity[axis] = 0f;
		}

		public float horizontalNormalizedPosition
		{
			get { return GetNormalized(0); }
			set { SetNormalized(value, 0); }
		}

		public float verticalNormalizedPosition
		{
			get { return GetNormalized(1); }
			set { SetNormalized(value, 1); }
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set
			{
				SetNormalized(value.x, 0);
				SetNormalized(value.y, 1);
			}
		}

		/// <summary>How far the content must move (in view-local units) to be inside the view after moving by delta.</summary>
		Vector2 CalculateOffset(Vector2 delta)
		{
			Vector2 offset = Vector2.zero;
			if (m_MovementType == MovementType.Unrestricted) return offset;
			Rect view, box;
			if (!GetBounds(out view, out box)) return offset;
			for (int axis = 0; axis < 2; axis++)
			{
				if (axis == 0 ? !m_Horizontal : !m_Vertical) continue;
				float min = box.min[axis] + delta[axis];
				float max = box.max[axis] + delta[axis];
				if (min > view.min[axis]) offset[axis] = view.min[axis] - min;
				else if (max < view.max[axis]) offset[axis] = view.max[axis] - max;
			}
			return offset;
		}

		static float RubberDelta(float overStretching, float viewSize)
		{
			return (1f - 1f / (Math.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * Math.Sign(overStretching);
		}

		void SetContentAnchoredPosition(Vector2 position)
		{
			if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
			if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
			if (position != m_Content.anchoredPosition) m_Content.anchoredPosition = position;
		}

		// ---------------- Pointer events ----------------

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			m_Velocity = Vector2.zero;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
			m_PointerStartLocalCursor = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
			m_ContentStartPosition = m_Content.anchoredPosition;
			m_Dragging = true;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			m_Dragging = false;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
			Vector2 local;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out local)) return;
			Vector2 pointerDelta = local - m_PointerStartLocalCursor;
			Vector2 position = m_ContentStartPosition + pointerDelta;
			Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
			position += offset;
			if (m_MovementType == MovementType.Elastic)
			{
				Rect view = viewRect.rect;
				if (offset.x != 0f) position.x -= RubberDelta(offset.x, view.size.x);
				if (offset.y != 0f) position.y -= RubberDelta(offset.y, view.size.y);
			}
			SetContentAnchoredPosition(position);
		}

		public virtual void OnScroll(PointerEventData data)
		{
			if (!IsActive() || m_Content == null) return;
			Vector2 delta = data.scrollDelta;
			delta.y *= -1f;
			if (m_Vertical && !m_Horizontal)
			{
				if (Math.Abs(delta.x) > Math.Abs(delta.y)) delta.y = delta.x;
				delta.x = 0f;
			}
			if (m_Horizontal && !m_Vertical)
			{
				if (Math.Abs(delta.y) > Math.Abs(delta.x)) delta.x = delta.y;
				delta.y = 0f;
			}
			Vector2 position = m_Content.anchoredPosition + delta * m_ScrollSensitivity;
			if (m_MovementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
			SetContentAnchoredPosition(position);
		}

		// ---------------- Frame update ----------------

		protected override void OnEnable()
		{
			base.OnEnable();
			HookScrollbars();
			m_HasPrev = false;
		}

		/// <summary>
		/// The scrollbar listeners hooked in OnEnable stay attached here, so a scrollbar moved
		/// while this is disabled still scrolls the content; Unity removes them in OnDisable.
		/// </summary>
		protected override void OnDisable()
		{
			m_Velocity = Vector2.zero;
			m_Dragging = false;
			base.OnDisable();
		}

		void HookScrollbars()
		{
			if (m_HookedH != m_HorizontalScrollbar)
			{
				if (m_HookedH != null) m_HookedH.onValueChanged.RemoveListener(OnHorizontalScrollbar);
				m_HookedH = m_HorizontalScrollbar;
				if (m_HookedH != null) m_HookedH.onValueChanged.AddListener(OnHorizontalScrollbar);
			}
			if (m_HookedV != m_VerticalScrollbar)
			{
				if (m_HookedV != null) m_HookedV.onValueChanged.RemoveListener(OnVerticalScrollbar);
				m_HookedV = m_VerticalScrollbar;
				if (m_HookedV != null) m_HookedV.onValueChanged.AddListener(OnVerticalScrollbar);
			}
		}

		void OnHorizontalScrollbar(float value)
		{
			SetNormalized(value, 0);
		}

		void OnVerticalScrollbar(float value)
		{
			SetNormalized(value, 1);
		}

		protected virtual void LateUpdate()
		{
			if (m_Content == null) return;
			float dt = Time.unscaledDeltaTime;
			Vector2 offset = CalculateOffset(Vector2.zero);
			if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
			{
				Vector2 position = m_Content.anchoredPosition;
				for (int axis = 0; axis < 2; axis++)
				{
					if (m_MovementType == MovementType.Elastic && offset[axis] != 0f)
					{
						float speed = m_Velocity[axis];
						float smooth = m_Elasticity;
						position[axis] = Mathf.SmoothDamp(position[axis], position[axis] + offset[axis], ref speed, smooth, float.PositiveInfinity, dt);
						if (Math.Abs(speed) < 1f) speed = 0f;
						m_Velocity[axis] = speed;
					}
					else if (m_Inertia)
					{
						m_Velocity[axis] *= (float)Math.Pow(m_DecelerationRate, dt);
						if (Math.Abs(m_Velocity[axis]) < 1f) m_Velocity[axis] = 0f;
						position[axis] += m_Velocity[axis] * dt;
					}
					else
					{
						m_Velocity[axis] = 0f;
					}
				}
				if (m_MovementType == MovementType.Clamped)
				{
					Vector2 o = CalculateOffset(position - m_Content.anchoredPosition);
					position += o;
				}
				SetContentAnchoredPosition(position);
			}
			if (m_Dragging && m_Inertia && dt > 0f && m_HasPrev)
			{
				Vector2 newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / dt;
				m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, dt * 10f);
			}
			Vector2 current = m_Content.anchoredPosition;
			// Only a change of the content's position raises onValueChanged here; Unity also
			// raises it when the view or content bounds change.
			if (!m_HasPrev || current != m_PrevPosition)
			{
				bool first = !m_HasPrev;
				m_PrevPosition = current;
				m_HasPrev = true;
				UpdateScrollbars();
				if (!first) m_OnValueChanged.Invoke(normalizedPosition);
			}
		}

		void UpdateScrollbars()
		{
			Rect view, box;
			if (!GetBounds(out view, out box)) return;
			if (m_HorizontalScrollbar != null)
			{
				// The size is view over content only; Unity also subtracts the current
				// out-of-bounds offset, so an elastic overshoot shrinks the handle there but not
				// here.
				m_HorizontalScrollbar.size = box.width > 0f ? Mathf.Clamp01(view.width / box.width) : 1f;
				m_HorizontalScrollbar.Set(horizontalNormalizedPosition, false);
			}
			if (m_VerticalScrollbar != null)
			{
				m_VerticalScrollbar.size = box.height > 0f ? Mathf.Clamp01(view.height / box.height) : 1f;
				m_VerticalScrollbar.Set(verticalNormalizedPosition, false);
			}
		}
	}
}
