// Stand-in for Unity's UnityEngine.TouchScreenKeyboard (engine not available here).
namespace UnityEngine
{
	/// <summary>
	/// The on-screen keyboard. Open gives an instance that holds its text and stays active
	/// until the code (or a test playing the user) closes it: set <see cref="active"/> false,
	/// or call <see cref="Submit"/> / <see cref="Cancel"/>.
	/// </summary>
	public class TouchScreenKeyboard
	{
		public enum Status
		{
			Visible = 0,
			Done = 1,
			Canceled = 2,
			LostFocus = 3
		}

		static TouchScreenKeyboard s_Current;

		string m_Text;
		Status m_Status = Status.Visible;

		public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			m_Text = text ?? "";
			type = keyboardType;
			placeholder = textPlaceholder;
		}

		public static bool isSupported { get { return false; } }

		/// <summary>True while the most recently opened keyboard is showing.</summary>
		public static bool visible { get { return s_Current != null && s_Current.active; } }

		/// <summary>The most recently opened keyboard (for tests).</summary>
		public static TouchScreenKeyboard current { get { return s_Current; } }

		public static TouchScreenKeyboard Open(string text)
		{
			return Open(text, TouchScreenKeyboardType.Default, true, false, false, false, "");
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			return Open(text, keyboardType, true, false, false, false, "");
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			s_Current = new TouchScreenKeyboard(text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder);
			return s_Current;
		}

		public TouchScreenKeyboardType type { get; private set; }
		public string placeholder { get; private set; }

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public bool active
		{
			get { return m_Status == Status.Visible; }
			set
			{
				if (value) m_Status = Status.Visible;
				else if (m_Status == Status.Visible) m_Status = Status.LostFocus;
			}
		}

		public Status status { get { return m_Status; } }

		/// <summary>The user dismisses the keyboard (test helper).</summary>
		public void Cancel()
		{
			m_Status = Status.Canceled;
		}
	}
}
