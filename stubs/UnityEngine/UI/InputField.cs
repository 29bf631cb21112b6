// Stand-in for Unity's UnityEngine.UI.InputField (engine not available here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// An editable text field. Setting text applies the character limit, shows the text (or
	/// asterisks for passwords) in textComponent, hides the placeholder while there is text,
	/// and raises onValueChanged when it changed. ActivateInputField focuses it (and opens a
	/// TouchScreenKeyboard where one is supported); DeactivateInputField ends the edit and
	/// raises onEndEdit. Typing is simulated by setting text.
	/// </summary>
	public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ContentType
		{
			Standard = 0,
			Autocorrected = 1,
			IntegerNumber = 2,
			DecimalNumber = 3,
			Alphanumeric = 4,
			Name = 5,
			EmailAddress = 6,
			Password = 7,
			Pin = 8,
			Custom = 9
		}

		public enum LineType
		{
			SingleLine = 0,
			MultiLineSubmit = 1,
			MultiLineNewline = 2
		}

		public enum InputType
		{
			Standard = 0,
			AutoCorrect = 1,
			Password = 2
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[SerializeField] protected Text m_TextComponent;
		[SerializeField] protected Graphic m_Placeholder;
		[SerializeField] ContentType m_ContentType = ContentType.Standard;
		[SerializeField] InputType m_InputType = InputType.Standard;
		[SerializeField] TouchScreenKeyboardType m_KeyboardType = TouchScreenKeyboardType.Default;
		[SerializeField] LineType m_LineType = LineType.SingleLine;
		[SerializeField] int m_CharacterLimit;
		[SerializeField] char m_AsteriskChar = '*';
		[SerializeField] bool m_ReadOnly;
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] protected string m_Text = "";

		[NonSerialized] protected TouchScreenKeyboard m_Keyboard;
		[NonSerialized] bool m_HasFocus;
		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
		/// <summary>
		/// Unity also sets the line, input and keyboard types from the content type; this stub only
		/// refreshes the label.
		/// </summary>
		public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; UpdateLabel(); } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public virtual string text
		{
			get { return m_Text; }
			// Unity also strips newlines and tabs from single-line fields and filters characters
			// by content type; this stub only applies the character limit.
			set
			{
				string v = value ?? "";
				if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
				if (m_Text == v) return;
				m_Text = v;
				if (m_Keyboard != null) m_Keyboard.text = v;
				UpdateLabel();
				m_OnValueChanged.Invoke(m_Text);
			}
		}

		protected void UpdateLabel()
		{
			if (m_TextComponent != null)
			{
				bool hidden = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin || m_InputType == InputType.Password;
				m_TextComponent.text = hidden ? new string(m_AsteriskChar, m_Text.Length) : m_Text;
			}
			if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateLabel();
		}

		protected override void OnDisable()
		{
			if (m_HasFocus) DeactivateInputField();
			base.OnDisable();
		}

		/// <summary>Focuses the field for editing.</summary>
		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable() || m_ReadOnly) return;
			// Focus is taken at once here; Unity waits for the next update.
			m_HasFocus = true;
			if (TouchScreenKeyboard.isSupported)
			{
				m_Keyboard = TouchScreenKeyboard.Open(m_Text, m_KeyboardType, m_InputType == InputType.AutoCorrect, m_LineType != LineType.SingleLine, m_InputType == InputType.Password, false, "");
			}
		}

		/// <summary>Ends editing: the field loses focus and onEndEdit is raised with the text.</summary>
		public void DeactivateInputField()
		{
			if (!m_HasFocus) return;
			m_HasFocus = false;
			if (m_Keyboard != null)
			{
				m_Keyboard.active = false;
				m_Keyboard = null;
			}
			m_OnEndEdit.Invoke(m_Text);
		}

		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
			base.OnDeselect(eventData);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			ActivateInputField();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			// Submitting a focused field ends the edit here; Unity keeps it focused.
			if (!m_HasFocus) ActivateInputField();
			else DeactivateInputField();
		}
	}
}
