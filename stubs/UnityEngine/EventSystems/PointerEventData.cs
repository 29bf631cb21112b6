// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>Data of a pointer (mouse or touch) event: where it is, where it was pressed, what it is over and drags.</summary>
	public class PointerEventData : BaseEventData
	{
		/// <summary>
		/// Carries Unity's constructor defaults, its pointerPress and lastPress bookkeeping and its
		/// pressEventCamera, but lacks members that Unity's class has, such as
		/// pointerCurrentRaycast, rawPointerPress, pointerClick and hovered.
		/// </summary>
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public PointerEventData(EventSystem eventSystem)
			: base(eventSystem)
		{
			eligibleForClick = false;
			pointerId = -1;
			position = Vector2.zero;
			delta = Vector2.zero;
			pressPosition = Vector2.zero;
			clickTime = 0f;
			clickCount = 0;
			scrollDelta = Vector2.zero;
			useDragThreshold = true;
			dragging = false;
			button = InputButton.Left;
		}

		public GameObject pointerEnter { get; set; }
		public GameObject lastPress { get; private set; }
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public bool eligibleForClick { get; set; }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public Vector2 scrollDelta { get; set; }
		public bool useDragThreshold { get; set; }
		public bool dragging { get; set; }
		public InputButton button { get; set; }

		GameObject m_PointerPress;

		public GameObject pointerPress
		{
			get { return m_PointerPress; }
			set
			{
				if (m_PointerPress == value) return;
				lastPress = m_PointerPress;
				m_PointerPress = value;
			}
		}

		public Camera pressEventCamera
		{
			get { return pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null; }
		}

		public override string ToString()
		{
			return "<b>Position</b>: " + position + "\n<b>delta</b>: " + delta + "\n<b>eligibleForClick</b>: " + eligibleForClick +
				"\n<b>pointerEnter</b>: " + pointerEnter + "\n<b>pointerPress</b>: " + pointerPress + "\n<b>pointerDrag</b>: " + pointerDrag;
		}
	}
}
