/*
 * Animates the kids mode character in response to carousel scrolling and user input. A fast
 * release of a drag starts the scroll animation, whose Animator speed then follows the scroll
 * velocity until it settles near the floor speed and idle resumes. Outside scrolling, LateUpdate
 * runs random blinking and an idle check that makes the eyes look at the centre when there is no
 * input and follow the pointer again once input returns.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Belsadex.Bravetor.Core.Audio;

public class KidsModeAnimations : MonoBehaviour {

    /// <summary>
    /// Minimum absolute scroll velocity at drag release that starts the scroll animation.
    /// </summary>
    private const float MIN_VEL_TO_SCROLL_ANIMATION = 70;
    private const int MIN_TIME_TO_BLINK = 3;
    private const int MAX_TIME_TO_BLINK = 5;
    private const float MIN_TIME_TO_IDLE = 3f;

    public KidsModeController controller;
    public Animator animator;
    public EyeMovement leftEye;
    public EyeMovement rightEye;

    private float timeSinceLastBlink = 0;
    private int timeToBlink;
    private bool m_isScrollAnimation;

    private bool m_idle = false;
    private float m_idleTime = 0;

    private float m_animationStopTime = 0;
    
    private void Start(){
        // Unity's integer Random.Range excludes the maximum, so the first blink waits 3 or 4
        // seconds.
        timeToBlink = Random.Range(MIN_TIME_TO_BLINK, MAX_TIME_TO_BLINK);
    }

    private void Update(){
        SetScrollAnimationSpeed ();
        CheckAnimationStop();
    }

    private void LateUpdate(){
        RandomBlink ();
        CheckIdle ();
    }

    public void PlayIdle(){
        leftEye.Enable(true);
        rightEye.Enable(true);
        animator.speed = 1;
        animator.SetBool ("Idle", true);
        m_isScrollAnimation = false;
    }

    public void PlayScroll(){
        leftEye.Enable(false);
        rightEye.Enable(false);
        animator.SetBool ("Idle", false);
        animator.SetTrigger ("Scroll");
        m_isScrollAnimation = true;
    }
    
    public void PlayBlink(){
        leftEye.Blink ();
        rightEye.Blink ();
    }

    public void PlayLookAtCenter(){
        leftEye.ChangeState(EyeMovement.EyeState.LOOK_CENTER);
        rightEye.ChangeState(EyeMovement.EyeState.LOOK_CENTER);
    }

    /// <summary>
    /// The stop timer is reset on every fast release, but the slider sound and scroll trigger play
    /// only if the scroll animation is not already running.
    /// </summary>
    public void OnScrollDragStop(){
        if (Mathf.Abs(controller.scroll.GetVelocity()) >= MIN_VEL_TO_SCROLL_ANIMATION){
            m_animationStopTime = 0;
            if(!m_isScrollAnimation)
            {
                AudioEngine.Sound("KidsMode/Slider", "Slider", ".mp3").Play(true);
                PlayScroll();
            }
        }
    }

    /// <summary>
    /// Animator speed is the velocity divided by 50, with 0.1 as the floor. Example: a velocity of
    /// 200 gives speed 4, and a velocity of 3 gives 0.06, which is raised to 0.1.
    /// </summary>
    private void SetScrollAnimationSpeed () {
        if (m_isScrollAnimation){
            float speed = Mathf.Max (Mathf.Abs(controller.scroll.GetVelocity()) / 50, 0.1f);
            animator.speed = speed;
        }
    }

    /// <summary>
    /// Blinking is suppressed during the scroll animation and its timer is reset, so a blink never
    /// fires right after scrolling ends.
    /// </summary>
    private void RandomBlink () {
        if (m_isScrollAnimation) {
            timeSinceLastBlink = 0;
            return;
        }

        timeSinceLastBlink += Time.deltaTime;
        if (timeSinceLastBlink >= timeToBlink) {
            PlayBlink ();
            timeSinceLastBlink = 0;
            timeToBlink = Random.Range (MIN_TIME_TO_BLINK, MAX_TIME_TO_BLINK);
        }
    }

    /// <summary>
    /// Idle time grows only while no key or button is held and the character is not already idle.
    /// After more than 3 seconds without input, the eyes look at the centre once. Any key or mouse
    /// movement switches them back to following the pointer and resets the timer.
    /// </summary>
    private void CheckIdle(){
        if (m_isScrollAnimation) {
            m_idleTime = 0;
            return;
        }

        if (!Input.anyKey && !m_idle) 
            m_idleTime += Time.deltaTime;

        if (Input.anyKey || Input.GetAxis ("Mouse X") != 0f || Input.GetAxis("Mouse Y") != 0f) {
            if (m_idle){
                leftEye.ChangeState(EyeMovement.EyeState.FOLLOW_POINTER);
                rightEye.ChangeState(EyeMovement.EyeState.FOLLOW_POINTER);
            }

            m_idleTime = 0;
            m_idle = false;
        } else if(m_idleTime > MIN_TIME_TO_IDLE){
            if (!m_idle) {
                leftEye.ChangeState(EyeMovement.EyeState.LOOK_CENTER);
                rightEye.ChangeState(EyeMovement.EyeState.LOOK_CENTER);
            }

            m_idle = true;
        }
    }

    /// <summary>
    /// Time adds up while the animation speed sits at the 0.1 floor, and idle plays after more than
    /// 0.2 s. The timer is reset only by a fast drag release in OnScrollDragStop.
    /// </summary>
    private void CheckAnimationStop () {
        if (m_isScrollAnimation && (animator.speed <= 0.1f)) {
            m_animationStopTime += Time.deltaTime;
            if (m_animationStopTime > 0.2f) {
                PlayIdle ();
            }
        }
    }
}
