// Part of the Unity engine stand-in (engine and device not available here): the touch screen. One finger
// that the player or a test puts down, moves and lifts, doing what Unity does on a touch:
// - Input's mouse button 0 and touch 0 follow the finger (Began, Moved, Stationary, Ended), and the
//   "Mouse X"/"Mouse Y" axes give its move in the frame (the pixels times Unity's 0.1 sensitivity);
// - the UI object touched gets the pointer events of Unity's input module (enter, down, potential drag,
//   begin drag, drag, end drag, up, click), each on the first object up the hierarchy that handles it;
//   with no UI layout here, the caller names the UI object under the finger;
// - each frame, before Update, the 2D collider under the pointer (a ray from the main camera) gets
//   OnMouseDown, OnMouseDrag while held, OnMouseUp, and OnMouseUpAsButton when released over it.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Touchscreen
	{
		static bool s_down;
		static int s_changedFrame;
		static Vector2 s_position;
		static TouchPhase s_phase;
		static PointerEventData s_pointer;
		static GameObject s_mousePressed;
		static bool s_mouseWasHeld;

		static Touchscreen()
		{
			EngineLoop.Resetting += delegate
			{
				s_down = false;
				s_pointer = null;
				s_mousePressed = null;
				s_mouseWasHeld = false;
			};
		}

		/// <summary>Whether a finger is on the screen.</summary>
		public static bool IsDown
		{
			get { return s_down; }
		}

		/// <summary>
		/// Where an object is on the screen: a 2D collider's or a renderer's object through the main camera;
		/// a UI object at its position (a screen-space canvas).
		/// </summary>
		public static Vector2 ScreenPoint(GameObject go)
		{
			Camera cam = Camera.main;
			Collider2D col = go.GetComponent<Collider2D>();
			Vector3 world = col != null ? col.bounds.center : go.transform.position;
			if (cam != null && go.GetComponentInParent<Canvas>() == null)
				return cam.WorldToScreenPoint(world);
			return go.transform.position;
		}

		/// <summary>Puts the finger down at a screen point, on uiTarget (the UI object there, or null).</summary>
		public static void Press(Vector2 point, GameObject uiTarget)
		{
			if (s_down) Release();
			s_down = true;
			s_position = point;
			SetPhase(TouchPhase.Began, Vector2.zero);
			Input.PressMouseButton(0, point);

			s_pointer = null;
			if (uiTarget == null) return;
			PointerEventData data = new PointerEventData(EventSystem.current);
			data.pointerId = 0;
			data.position = point;
			data.pressPosition = point;
			data.eligibleForClick = true;
			data.clickTime = Time.unscaledTime;
			data.clickCount = 1;
			data.pointerEnter = uiTarget;
			s_pointer = data;
			ExecuteEvents.ExecuteHierarchy(uiTarget, data, ExecuteEvents.pointerEnterHandler);
			GameObject pressed = ExecuteEvents.ExecuteHierarchy(uiTarget, data, ExecuteEvents.pointerDownHandler);
			if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(uiTarget);
			data.pointerPress = pressed;
			data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(uiTarget);
			if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
		}

		/// <summary>Moves the finger (held) to a screen point; the touched UI object is dragged.</summary>
		public static void Move(Vector2 point)
		{
			if (!s_down) return;
			Vector2 delta = point - s_position;
			s_position = point;
			SetPhase(TouchPhase.Moved, delta);
			Input.SetMousePosition(point);
			PointerEventData data = s_pointer;
			if (data == null || data.pointerDrag == null) return;
			data.position = point;
			data.delta = delta;
			if (!data.dragging)
			{
				ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
				data.dragging = true;
				if (data.pointerPress != data.pointerDrag)
				{
					ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
					data.eligibleForClick = false;
					data.pointerPress = null;
				}
			}
			ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
		}

		/// <summary>Lifts the finger, on uiTarget (the UI object under it now, or null).</summary>
		public static void Release(GameObject uiTarget = null)
		{
			if (!s_down) return;
			s_down = false;
			SetPhase(TouchPhase.Ended, Vector2.zero);
			Input.ReleaseMouseButton(0, s_position);
			PointerEventData data = s_pointer;
			s_pointer = null;
			if (data == null) return;
			ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(uiTarget);
			if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
			if (data.pointerDrag != null && data.dragging)
				ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
			if (data.pointerEnter != null)
				ExecuteEvents.ExecuteHierarchy(data.pointerEnter, data, ExecuteEvents.pointerExitHandler);
		}

		static void SetPhase(TouchPhase phase, Vector2 delta)
		{
			s_phase = phase;
			s_changedFrame = Time.frameCount;
			Touch t = new Touch();
			t.fingerId = 0;
			t.position = s_position;
			t.deltaPosition = delta;
			t.phase = phase;
			Input.SetTouches(t);
			Input.SetAxis("Mouse X", delta.x * 0.1f);
			Input.SetAxis("Mouse Y", delta.y * 0.1f);
		}

		// Run by the engine loop before Update: ages the touch one frame after it changed, and sends the
		// OnMouse* messages to the 2D collider under the pointer.
		internal static void SendMouseEvents()
		{
			if (s_changedFrame < Time.frameCount - 1)
			{
				if (s_phase == TouchPhase.Ended) Input.SetTouches();
				else if (s_phase != TouchPhase.Stationary) SetPhase(TouchPhase.Stationary, Vector2.zero);
			}

			bool held = Input.GetMouseButton(0);
			if (held && !s_mouseWasHeld)
			{
				s_mousePressed = ColliderUnderMouse();
				Send(s_mousePressed, "OnMouseDown");
			}
			else if (held)
			{
				Send(s_mousePressed, "OnMouseDrag");
			}
			else if (s_mouseWasHeld)
			{
				GameObject pressed = s_mousePressed;
				s_mousePressed = null;
				Send(pressed, "OnMouseUp");
				if (pressed != null && ColliderUnderMouse() == pressed)
					Send(pressed, "OnMouseUpAsButton");
			}
			s_mouseWasHeld = held;
		}

		static GameObject ColliderUnderMouse()
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			RaycastHit2D hit = Physics2D.GetRayIntersection(cam.ScreenPointToRay(Input.mousePosition));
			return hit.collider != null ? hit.collider.gameObject : null;
		}

		static void Send(GameObject go, string message)
		{
			if (go != null && go.activeInHierarchy)
				go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
