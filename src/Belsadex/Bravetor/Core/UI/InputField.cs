using UnityEngine;
using UnityEngine.EventSystems;

namespace Belsadex.Bravetor.Core.UI
{
	/// <summary>
	/// The UI input field with a localizable placeholder for the text box of the native keyboard,
	/// and access to that keyboard (null while it is not open or the platform has none).
	/// </summary>
	public class InputField : UnityEngine.UI.InputField
	{
		/// <summary>
		/// Shown in the native keyboard's own text box while it is empty.
		/// </summary>
		[HideInInspector]
		public string keyboardPlaceholder = string.Empty;

		public TouchScreenKeyboard keyboard
		{
			get { return m_Keyboard; }
		}

		public override void OnSelect( BaseEventData eventData )
		{
			base.OnSelect( eventData );
			SetKeyboardPlaceholder();
		}

		public override void OnPointerClick( PointerEventData eventData )
		{
			base.OnPointerClick( eventData );
			SetKeyboardPlaceholder();
		}

		/// <summary>
		/// The base field opens the keyboard without a placeholder; it is opened again with ours.
		/// </summary>
		private void SetKeyboardPlaceholder()
		{
			if ( m_Keyboard == null || string.IsNullOrEmpty( keyboardPlaceholder ) || m_Keyboard.placeholder == keyboardPlaceholder )
				return;

			bool secure = contentType == ContentType.Password || contentType == ContentType.Pin;
			m_Keyboard = TouchScreenKeyboard.Open( m_Keyboard.text, m_Keyboard.type, false, false, secure, false, keyboardPlaceholder );
		}
	}
}
