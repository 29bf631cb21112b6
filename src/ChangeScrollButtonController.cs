/*
 * Drives the animated button that switches the kids screen between its activities view and its
 * history view. The Animator triggers chosen in ChangeButtonState depend on whether the button is
 * already showing the requested state. A click asks the shared KidsModeController to switch views.
 * The view state and hidden flag are kept between calls, and OnEnable uses them to replay the last
 * state.
 */
using UnityEngine;
using DG.Tweening;
using Belsadex.Bravetor.Analytics;

public class ChangeScrollButtonController : MonoBehaviour {
    public enum ButtonState
    {
        Activities,
        History
    }

    /// <summary>
    /// Trigger names must match the parameters defined in the assigned Animator Controller.
    /// </summary>
    private const string TO_EYE_TRIGGER = "ToEye";
    private const string TO_HOME_TRIGGER = "ToHome";
    private const string SHOW_TRIGGER = "Show";
    private const string HIDE_TRIGGER = "Hide";
    private const string EYE_START_VISIBLE_TRIGGER = "EyeStartVisible";
    private const string HOME_START_VISIBLE_TRIGGER = "HomeStartVisible";

    public Animator animator;

    private ButtonState m_buttonState;

    /// <summary>
    /// Starts true, so the first ChangeButtonState call always plays a transition trigger and never
    /// a start-visible one.
    /// </summary>
    private bool m_hidden = true;

    private KidsModeController m_kidsModeController;

    private void Start()
    {
        // ON_CLICK relies on this lookup having run in Start before the button can be clicked.
        m_kidsModeController = UIMgr.GetInstance().GetController<KidsModeController>();
    }

    private void OnEnable() {
        // Restore state (maybe lost after a scene change)
        if (ActivityHistoryMgr.GetInstance().ShouldShowHistory())
            ChangeButtonState(m_buttonState);
    }

    /// <summary>
    /// A transition trigger plays only when the state changes or the button was hidden; otherwise
    /// the start-visible trigger just redraws the current state. For example, with the state at
    /// Activities and the button not hidden, asking for Activities again sets EyeStartVisible,
    /// while asking for History sets ToHome.
    /// </summary>
    public void ChangeButtonState(ButtonState state)
    {
        bool isNewState = m_buttonState != state || m_hidden;
        switch (state)
        {
            case ButtonState.Activities:
                if (isNewState)
                    animator.SetTrigger(TO_EYE_TRIGGER);
                else
                    animator.SetTrigger(EYE_START_VISIBLE_TRIGGER);
                break;
            case ButtonState.History:
                if (isNewState)
                    animator.SetTrigger(TO_HOME_TRIGGER);
                else
                    animator.SetTrigger(HOME_START_VISIBLE_TRIGGER);
                break;
        }

        m_buttonState = state;
        // Any state change also counts as showing the button, so a later call with the same state
        // will not replay the transition.
        m_hidden = false;
    }

    public void Show(){
        m_hidden = false;
        animator.SetTrigger(SHOW_TRIGGER);
    }

    public void Hide(){
        m_hidden = true;
        animator.SetTrigger(HIDE_TRIGGER);
    }

    public void ON_CLICK()
    {
        // Records the button as the source for the history analytics context before the view
        // switches.
        Events.SetContextParam(Events.Context.History, Events.Parameter.Source, Events.Value.Button);
        switch (m_buttonState)
        {
            case ButtonState.Activities:
                // Leaving the activities view is allowed only when the history manager says
                // history should be shown; otherwise the click does nothing.
                if (ActivityHistoryMgr.GetInstance().ShouldShowHistory())
                    m_kidsModeController.ChangeToHistory();
                break;
            case ButtonState.History:
                m_kidsModeController.ChangeToActivities();
                break;
        }
    }
}
