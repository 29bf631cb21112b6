// Stand-in for Unity's UnityEngine.Input (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Reads an input state that a test or the player sets through the Set*/Press*/Release*
	/// methods below (there is no device here). A press or release counts as "Down"/"Up" from
	/// the moment it is set through the end of the next frame; held buttons and keys stay
	/// held until released. Touches, axes and acceleration keep the values last set.
	/// EngineLoop.Reset clears everything.
	/// </summary>
	public static class Input
	{
		sealed class ButtonState
		{
			public bool held;
			public int downFrame = int.MinValue;
			public int upFrame = int.MinValue;
		}

		static Vector3 s_MousePosition;
		static readonly Dictionary<int, ButtonState> s_Mouse = new Dictionary<int, ButtonState>();
		static readonly Dictionary<KeyCode, ButtonState> s_Keys = new Dictionary<KeyCode, ButtonState>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static Touch[] s_Touches = new Touch[0];
		static Vector3 s_Acceleration;
		static bool s_MultiTouchEnabled = true;

		static Input()
		{
			EngineLoop.Resetting += ResetState;
		}

		/// <summary>Clears all input state (also done by EngineLoop.Reset).</summary>
		public static void ResetState()
		{
			s_MousePosition = Vector3.zero;
			s_Mouse.Clear();
			s_Keys.Clear();
			s_Axes.Clear();
			s_Touches = new Touch[0];
			s_Acceleration = Vector3.zero;
			s_MultiTouchEnabled = true;
			NativeView = null;
		}

		static bool ThisOrNextFrame(int frame)
		{
			int now = Time.frameCount;
			return now == frame || now == frame + 1;
		}

		static ButtonState Get<TKey>(Dictionary<TKey, ButtonState> map, TKey key, bool create)
		{
			ButtonState s;
			if (!map.TryGetValue(key, out s) && create)
			{
				s = new ButtonState();
				map[key] = s;
			}
			return s;
		}

		static void Press(ButtonState s)
		{
			s.held = true;
			s.downFrame = Time.frameCount;
		}

		static void Release(ButtonState s)
		{
			if (!s.held) return;
			s.held = false;
			s.upFrame = Time.frameCount;
		}

		// ---------------- Setters (tests / player) ----------------

		public static void SetMousePosition(Vector3 position)
		{
			s_MousePosition = position;
		}

		/// <summary>Presses a mouse button (0 left, 1 right, 2 middle), optionally moving the pointer first.</summary>
		public static void PressMouseButton(int button)
		{
			Press(Get(s_Mouse, button, true));
		}

		public static void PressMouseButton(int button, Vector3 position)
		{
			s_MousePosition = position;
			PressMouseButton(button);
		}

		public static void ReleaseMouseButton(int button)
		{
			Release(Get(s_Mouse, button, true));
		}

		public static void ReleaseMouseButton(int button, Vector3 position)
		{
			s_MousePosition = position;
			ReleaseMouseButton(button);
		}

		/// <summary>
		/// A plug-in's native view shown over the game (a web view): while set, it takes the keys
		/// pressed, as the focused view does on a device, and the game does not see them.
		/// </summary>
		public static Action<KeyCode> NativeView { get; set; }

		public static void PressKey(KeyCode key)
		{
			if (NativeView != null)
			{
				NativeView(key);
				return;
			}
			Press(Get(s_Keys, key, true));
		}

		public static void ReleaseKey(KeyCode key)
		{
			Release(Get(s_Keys, key, true));
		}

		/// <summary>Sets the touches of the coming frames (none: no finger on the screen).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
		}

		public static void SetAxis(string axisName, float value)
		{
			s_Axes[axisName] = value;
		}

		public static void SetAcceleration(Vector3 value)
		{
			s_Acceleration = value;
		}

		// ---------------- Unity API ----------------

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static bool GetMouseButton(int button)
		{
			ButtonState s = Get(s_Mouse, button, false);
			return s != null && s.held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			ButtonState s = Get(s_Mouse, button, false);
			return s != null && ThisOrNextFrame(s.downFrame);
		}

		public static bool GetMouseButtonUp(int button)
		{
			ButtonState s = Get(s_Mouse, button, false);
			return s != null && ThisOrNextFrame(s.upFrame);
		}

		public static bool GetKey(KeyCode key)
		{
			ButtonState s = Get(s_Keys, key, false);
			return s != null && s.held;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			ButtonState s = Get(s_Keys, key, false);
			return s != null && ThisOrNextFrame(s.downFrame);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			ButtonState s = Get(s_Keys, key, false);
			return s != null && ThisOrNextFrame(s.upFrame);
		}

		/// <summary>Any key or mouse button held.</summary>
		public static bool anyKey
		{
			get
			{
				foreach (ButtonState s in s_Keys.Values) if (s.held) return true;
				foreach (ButtonState s in s_Mouse.Values) if (s.held) return true;
				return false;
			}
		}

		public static float GetAxis(string axisName)
		{
			float v;
			return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			float v;
			if (!s_Axes.TryGetValue(axisName, out v)) return 0f;
			if (axisName == "Mouse X" || axisName == "Mouse Y" || axisName == "Mouse ScrollWheel") return v;
			return Math.Sign(v);
		}

		public static int touchCount { get { return s_Touches.Length; } }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_Touches.Length)
				throw new ArgumentException("Index out of bounds.");
			return s_Touches[index];
		}

		public static Vector3 acceleration { get { return s_Acceleration; } }

		public static bool multiTouchEnabled
		{
			get { return s_MultiTouchEnabled; }
			set { s_MultiTouchEnabled = value; }
		}
	}
}
