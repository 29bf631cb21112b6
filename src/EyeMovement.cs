/*
 * Animates a cartoon eye each LateUpdate: the pupil eases toward the pointer or the centre
 * depending on m_state, and the eyelid eases to sit 90 units above the pupil. Blink hands the
 * eyelid to a DOTween tween by clearing m_eyelidSmooth, and OnBlinkFinished sets the flag again so
 * smoothing resumes. Enable(false) freezes both parts, while ChangeState and Blink turn movement
 * back on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EyeMovement : MonoBehaviour
{
    public enum EyeState
    {
        LOOK_CENTER,
        FOLLOW_POINTER,
    }

    public RectTransform eye = null;
    public Image pupil = null;
    public Image eyelid = null;

    public Transform referencePoint = null;

    public bool inverse = false;
    public float force = 0.5f;
    public Vector2 radius = Vector2.zero;

    /// <summary>
    /// Eye's starting anchored y, read in Awake and restored by ResetPosition and at the end of a
    /// blink.
    /// </summary>
    private float m_eyeOriginalPos;

    private EyeState m_state = EyeState.FOLLOW_POINTER;

    private Vector3 m_pupilPos;
    private Vector3 m_pupilVel;

    private bool m_enabled = true;

    private Vector3 m_eyelidPos;
    private Vector3 m_eyelidVel;

    /// <summary>
    /// While false, MoveEyelid skips its SmoothDamp and only copies m_eyelidPos to the transform,
    /// so the blink tween's value is what shows.
    /// </summary>
    private bool m_eyelidSmooth = true;

    #region Mono
    private void Awake()
    {
        m_eyeOriginalPos = eye.anchoredPosition.y;
    }

    private void OnEnable()
    {
        ResetPosition();
    }

    private void LateUpdate()
    {
        Move();
    }
    #endregion

    public void Enable(bool enabled)
    {
        m_enabled = enabled;
    }

    public void ResetPosition()
    {
        eye.anchoredPosition = new Vector2(eye.anchoredPosition.x, m_eyeOriginalPos);
    }

    public EyeState GetState()
    {
        return m_state;
    }

    public void ChangeState(EyeState state)
    {
        Enable(true);
        m_state = state;
    }

    public void Blink()
    {
        Enable(true);
        m_eyelidSmooth = false;
        // Killing by the eyelid id stops an earlier blink's eyelid tween so repeated blinks don't
        // stack.
        DOTween.Kill(eyelid);
        // Tweens only the eyelid's stored y to 14.5 over 0.2 s; the transform is updated from
        // m_eyelidPos in MoveEyelid.
        DOTween.To(() => m_eyelidPos.y, y => m_eyelidPos = new Vector3(m_eyelidPos.x, y, m_eyelidPos.z), 14.5f, 0.2f).SetUpdate(UpdateType.Late).SetId(eyelid).OnComplete(OnBlinkFinished);
        // After 0.05 s the eye rises to anchored y 160 over 0.4 s, then returns to its original y
        // over 0.2 s.
        eye.DOAnchorPosY(160, 0.4f).SetUpdate(UpdateType.Late).SetDelay(0.05f).OnComplete(() =>
        {
            eye.DOAnchorPosY(m_eyeOriginalPos, 0.2f).SetUpdate(UpdateType.Late);
        });
    }

    private void Move()
    {
        if (!m_enabled)
        {
            return;
        }
        MovePupil();
        MoveEyelid();
    }

    private void MovePupil()
    {
        Vector3 localPosition = m_pupilPos;

        switch (m_state)
        {
            case EyeState.FOLLOW_POINTER:
                localPosition = CalculatePupilPosFromPointer();
                break;
            case EyeState.LOOK_CENTER:
                localPosition = new Vector3(0f, 0f);
                break;
            default:
                break;
        }

        if (inverse)
        {
            // Mirrors the horizontal target, for example for the opposite eye.
            localPosition.x = -localPosition.x;
        }

        // SmoothDamp with 0.05 s smoothing; m_pupilVel keeps the damping velocity between frames.
        m_pupilPos = Vector3.SmoothDamp(m_pupilPos, localPosition, ref m_pupilVel, 0.05f);
        pupil.transform.localPosition = m_pupilPos;
    }

    private void MoveEyelid()
    {
        Vector3 localPosition = m_eyelidPos;

        switch (m_state)
        {
            case EyeState.FOLLOW_POINTER:
                // Both states keep the eyelid 90 units above the pupil, so it tracks the pupil's
                // vertical motion.
                localPosition = new Vector3(m_eyelidPos.x, m_pupilPos.y + 90f, m_eyelidPos.z);
                break;
            case EyeState.LOOK_CENTER:
                localPosition = new Vector3(m_eyelidPos.x, m_pupilPos.y + 90f, m_eyelidPos.z);
                break;
            default:
                break;
        }

        // The eyelid is optional; with none assigned only the pupil moves.
        if (eyelid != null)
        {
            if (m_eyelidSmooth)
            {
                m_eyelidPos = Vector3.SmoothDamp(m_eyelidPos, localPosition, ref m_eyelidVel, 0.1f);
            }
            eyelid.transform.localPosition = m_eyelidPos;
        }
    }

    private Vector3 CalculatePupilPosFromPointer()
    {
        Vector3 worldPoint;
        // Projects the mouse position onto the eye rectangle's plane as seen by Camera.main.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(eye, Input.mousePosition, Camera.main, out worldPoint);
        Vector3 direction = worldPoint - referencePoint.position;
        float angle = Mathf.Atan2(direction.y, direction.x);
        // Each axis is scaled by force and clamped to the radius, then signed by the angle; e.g.
        // direction (100, 0), force 0.5, radius (20, 10) gives angle 0 and pupil offset (20, 0).
        float x = Mathf.Cos(angle) * Mathf.Clamp(Mathf.Abs(direction.x) * force, 0, radius.x);
        float y = Mathf.Sin(angle) * Mathf.Clamp(Mathf.Abs(direction.y) * force, 0, radius.y);
        return new Vector3(x, y, 0f);
    }

    private void OnBlinkFinished()
    {
        m_eyelidSmooth = true;
    }
}
