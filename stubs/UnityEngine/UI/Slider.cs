// Stand-in for Unity's UnityEngine.UI.Slider (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// A value between minValue and maxValue (rounded when wholeNumbers): a change raises
	/// onValueChanged and moves the fill and handle rects' anchors, as Unity does.
	/// </summary>
	public class Slider : Selectable
	{
		public enum Direction
		{
			LeftToRight = 0,
			RightToLeft = 1,
			BottomToTop = 2,
			TopToBottom = 3
		}

		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField] RectTransform m_FillRect;
		[SerializeField] RectTransform m_HandleRect;
		[SerializeField] Direction m_Direction = Direction.LeftToRight;
		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] protected float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				m_MinValue = value;
				Set(m_Value, true);
				UpdateVisuals();
			}
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				m_MaxValue = value;
				Set(m_Value, true);
				UpdateVisuals();
			}
		}

		public virtual float value
		{
			get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value, true); }
		}

		public float normalizedValue
		{
			get
			{
				if (Mathf.Approximately(m_MinValue, m_MaxValue)) return 0f;
				return Mathf.InverseLerp(m_MinValue, m_MaxValue, value);
			}
			set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		}

		float ClampValue(float input)
		{
			float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_WholeNumbers) v = Mathf.Round(v);
			return v;
		}

		/// <summary>
		/// Only code changes the value in this stub, whereas Unity's Slider also sets it from
		/// dragging the handle or clicking the track.
		/// </summary>
		protected virtual void Set(float input, bool sendCallback)
		{
			float v = ClampValue(input);
			if (m_Value == v) return;
			m_Value = v;
			UpdateVisuals();
			if (sendCallback) m_OnValueChanged.Invoke(v);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Set(m_Value, false);
			UpdateVisuals();
		}

		bool Reversed { get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; } }
		int Axis { get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1; } }

		/// <summary>
		/// The fill is always sized through anchors here, whereas Unity sets fillAmount instead
		/// when the fill rect's Image is of Filled type.
		/// </summary>
		void UpdateVisuals()
		{
			float n = normalizedValue;
			int axis = Axis;
			if (m_FillRect != null)
			{
				Vector2 min = Vector2.zero, max = Vector2.one;
				if (Reversed) min[axis] = 1f - n;
				else max[axis] = n;
				m_FillRect.anchorMin = min;
				m_FillRect.anchorMax = max;
			}
			if (m_HandleRect != null)
			{
				Vector2 min = Vector2.zero, max = Vector2.one;
				float p = Reversed ? 1f - n : n;
				min[axis] = p;
				max[axis] = p;
				m_HandleRect.anchorMin = min;
				m_HandleRect.anchorMax = max;
			}
		}
	}
}
