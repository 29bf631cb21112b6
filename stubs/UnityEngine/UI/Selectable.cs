// Stand-in for Unity's UnityEngine.UI.Selectable (engine not available here).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Base of the interactive UI controls: interactable (also switched off by a CanvasGroup
	/// above), the target graphic and its state transition (colour tint on the CanvasRenderer
	/// or sprite swap on the Image), pointer enter/exit/down/up and selection.
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition
		{
			None = 0,
			ColorTint = 1,
			SpriteSwap = 2,
			Animation = 3
		}

		protected enum SelectionState
		{
			Normal = 0,
			Highlighted = 1,
			Pressed = 2,
			Disabled = 3
		}

		[SerializeField] Transition m_Transition = Transition.ColorTint;
		[SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] SpriteState m_SpriteState;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;

		[NonSerialized] bool m_PointerInside;
		[NonSerialized] bool m_PointerDown;
		[NonSerialized] bool m_HasSelection;
		public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; OnSetProperty(); } }

		public Image image
		{
			get { return m_TargetGraphic as Image; }
			set { m_TargetGraphic = value; }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
					EventSystem.current.SetSelectedGameObject(null);
				OnSetProperty();
			}
		}

		/// <summary>Interactable here and in every CanvasGroup above.</summary>
		public virtual bool IsInteractable()
		{
			bool groupsAllow, blocks;
			float alpha;
			CanvasGroup.Combine(transform, out groupsAllow, out blocks, out alpha);
			return m_Interactable && groupsAllow;
		}

		protected SelectionState currentSelectionState
		{
			get
			{
				if (!IsInteractable()) return SelectionState.Disabled;
				if (m_PointerDown && m_PointerInside) return SelectionState.Pressed;
				if (m_HasSelection || m_PointerInside) return SelectionState.Highlighted;
				return SelectionState.Normal;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			OnSetProperty();
		}

		/// <summary>
		/// Only the pointer and selection flags are reset here. Unity's Selectable also returns the
		/// target graphic to its normal look on disable: white tint, no override sprite and the
		/// normal trigger.
		/// </summary>
		protected override void OnDisable()
		{
			m_PointerInside = false;
			m_PointerDown = false;
			m_HasSelection = false;
			base.OnDisable();
		}

		/// <summary>
		/// This is always instant in this stub, whereas Unity snaps only outside play mode and
		/// fades the change while playing.
		/// </summary>
		void OnSetProperty()
		{
			DoStateTransition(currentSelectionState, true);
		}

		/// <summary>
		/// Animation and None change nothing here, whereas for Animation Unity's Selectable sets
		/// the matching Animator trigger.
		/// </summary>
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			switch (m_Transition)
			{
				case Transition.ColorTint:
				{
					if (m_TargetGraphic == null) return;
					Color c;
					switch (state)
					{
						case SelectionState.Highlighted: c = m_Colors.highlightedColor; break;
						case SelectionState.Pressed: c = m_Colors.pressedColor; break;
						case SelectionState.Disabled: c = m_Colors.disabledColor; break;
						default: c = m_Colors.normalColor; break;
					}
					m_TargetGraphic.CrossFadeColor(c * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
					break;
				}
				case Transition.SpriteSwap:
				{
					Image img = image;
					if (img == null) return;
					Sprite s;
					switch (state)
					{
						case SelectionState.Highlighted: s = m_SpriteState.highlightedSprite; break;
						case SelectionState.Pressed: s = m_SpriteState.pressedSprite; break;
						case SelectionState.Disabled: s = m_SpriteState.disabledSprite; break;
						default: s = null; break;
					}
					img.overrideSprite = s;
					break;
				}
			}
		}

		/// <summary>Makes this the EventSystem's selected object.</summary>
		public virtual void Select()
		{
			EventSystem es = EventSystem.current;
			if (es == null || es.alreadySelecting) return;
			es.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			// A null eventData gets through here, and selection is taken without Unity's check
			// that the navigation mode is not None.
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			m_PointerDown = true;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			m_PointerDown = false;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			m_PointerInside = true;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			m_PointerInside = false;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			m_HasSelection = true;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			m_HasSelection = false;
			DoStateTransition(currentSelectionState, false);
		}
	}
}
