// Stand-in for Unity's UnityEngine.UI.Scrollbar (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>A 0..1 scroll value with a handle of a given size; a change raises onValueChanged and moves the handle's anchors.</summary>
	public class Scrollbar : Selectable
	{
		public enum Direction
		{
			LeftToRight = 0,
			RightToLeft = 1,
			BottomToTop = 2,
			TopToBottom = 3
		}

		[Serializable]
		public class ScrollEvent : UnityEvent<float>
		{
		}

		[SerializeField] RectTransform m_HandleRect;
		[SerializeField] Direction m_Direction = Direction.LeftToRight;
		[SerializeField] float m_Value;
		[SerializeField] float m_Size = 0.2f;
		[SerializeField] int m_NumberOfSteps;
		[SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

		public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; UpdateVisuals(); } }

		public float value
		{
			get
			{
				float v = m_Value;
				if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
				return v;
			}
			set { Set(value, true); }
		}

		public float size
		{
			get { return m_Size; }
			set
			{
				m_Size = Mathf.Clamp01(value);
				UpdateVisuals();
			}
		}

		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		/// <summary>
		/// Only code changes the value in this stub. Unity's Scrollbar also sets it from dragging
		/// the handle, clicking the track and move events, but this stub handles no pointer input
		/// beyond Selectable's.
		/// </summary>
		internal void Set(float input, bool sendCallback)
		{
			float old = value;
			m_Value = Mathf.Clamp01(input);
			if (old == value) return;
			UpdateVisuals();
			if (sendCallback) m_OnValueChanged.Invoke(value);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateVisuals();
		}

		void UpdateVisuals()
		{
			if (m_HandleRect == null) return;
			int axis = m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1;
			bool reversed = m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom;
			Vector2 min = Vector2.zero, max = Vector2.one;
			float movement = value * (1f - m_Size);
			if (reversed)
			{
				min[axis] = 1f - movement - m_Size;
				max[axis] = 1f - movement;
			}
			else
			{
				min[axis] = movement;
				max[axis] = movement + m_Size;
			}
			m_HandleRect.anchorMin = min;
			m_HandleRect.anchorMax = max;
		}
	}
}
