// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// The scene's UI event hub: the selected object and raycasts over the enabled raycasters
	/// (BaseRaycaster components). It does not poll Input by itself; a test raises pointer
	/// events with ExecuteEvents. IsPointerOverGameObject raycasts at Input's mouse (pointer -1)
	/// or touch position.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();

		[SerializeField] GameObject m_FirstSelected;

		[NonSerialized] GameObject m_CurrentSelected;
		[NonSerialized] bool m_SelectionGuard;

		public static EventSystem current
		{
			get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
			set
			{
				int i = s_Systems.IndexOf(value);
				if (i >= 0)
				{
					s_Systems.RemoveAt(i);
					s_Systems.Insert(0, value);
				}
			}
		}

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
		public bool alreadySelecting { get { return m_SelectionGuard; } }

		protected override void OnEnable()
		{
			base.OnEnable();
			s_Systems.Add(this);
		}

		protected override void OnDisable()
		{
			s_Systems.Remove(this);
			base.OnDisable();
		}

		protected override void Start()
		{
			base.Start();
			if (m_FirstSelected != null && m_CurrentSelected == null) SetSelectedGameObject(m_FirstSelected);
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
				return;
			}
			m_SelectionGuard = true;
			try
			{
				if (selected == m_CurrentSelected) return;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
				m_CurrentSelected = selected;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			}
			finally
			{
				m_SelectionGuard = false;
			}
		}

		/// <summary>Every UI object under the event's position, front-most first.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (BaseRaycaster r in BaseRaycaster.Active) r.Raycast(eventData, raycastResults);
			raycastResults.Sort(Compare);
		}

		static int Compare(RaycastResult a, RaycastResult b)
		{
			if (a.module != b.module)
			{
				if (a.module != null && b.module != null)
				{
					int c = b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
					if (c != 0) return c;
					c = b.module.renderOrderPriority.CompareTo(a.module.renderOrderPriority);
					if (c != 0) return c;
				}
			}
			if (a.sortingLayer != b.sortingLayer) return b.sortingLayer.CompareTo(a.sortingLayer);
			if (a.sortingOrder != b.sortingOrder) return b.sortingOrder.CompareTo(a.sortingOrder);
			if (a.depth != b.depth) return b.depth.CompareTo(a.depth);
			if (a.distance != b.distance) return a.distance.CompareTo(b.distance);
			return a.index.CompareTo(b.index);
		}

		/// <summary>Whether the mouse is over a UI object.</summary>
		public bool IsPointerOverGameObject()
		{
			return IsPointerOverGameObject(-1);
		}

		/// <summary>Whether a pointer (-1..-3 mouse buttons, 0+ touch finger ids) is over a UI object.</summary>
		public bool IsPointerOverGameObject(int pointerId)
		{
			Vector2 position;
			if (pointerId < 0)
			{
				position = Input.mousePosition;
			}
			else
			{
				bool found = false;
				position = Vector2.zero;
				foreach (Touch t in Input.touches)
				{
					if (t.fingerId == pointerId)
					{
						position = t.position;
						found = true;
						break;
					}
				}
				if (!found) return false;
			}
			PointerEventData data = new PointerEventData(this);
			data.pointerId = pointerId;
			data.position = position;
			List<RaycastResult> results = new List<RaycastResult>();
			RaycastAll(data, results);
			return results.Count > 0;
		}

		public override string ToString()
		{
			return "<b>Selected:</b>" + currentSelectedGameObject;
		}
	}
}
