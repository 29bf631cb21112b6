/*
 * Rocks a whale slowly around z by up to about 4 degrees, and triggers a blink every three seconds
 * once the Animator is in IDLE. Taps in IDLE, STOP or Blink alternate between the "fish" and
 * "water" triggers, starting with "fish", each with its own sound.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L7 
{
public class Whale : MonoBehaviour
{
	private const float SPEED = 1f;
	private const float BLINK_TIME = 3;

    private Animator _animator;

    private Vector3 _angle;
    private float _nextBlink;
    /// <summary>
    /// Oscillates between about -1 and 1. Multiplied by 4, it gives the z angle in degrees.
    /// </summary>
    private float _rotationState;
    private bool _animation1;
    private bool inc;
	
	void Awake () {
        _animator = GetComponent<Animator>();

        _angle = Vector3.zero;
	}

    // Use this for initialization
    void Start ()
    {
        _nextBlink = Time.time + BLINK_TIME;
	}
	
	// Update is called once per frame
	void Update () {

        updateRotation();
        
        updateBlink();
	}
	
	private void updateRotation()
    {
        // The step is scaled by (1.1 - |state|), so the rocking is fastest near the middle and
        // slows near the ends. At 0 it moves 1.1 per second, and at 0.9 only 0.2 per second. inc
        // starts false, so it first swings negative.
        _rotationState += Time.deltaTime * (inc ? SPEED : -SPEED) * (1.1f - Mathf.Abs(_rotationState));
        if (_rotationState > 1) inc = false;
        if (_rotationState < -1) inc = true;
        
        _angle.z = _rotationState * 4;
        transform.eulerAngles = _angle;
    }
    
    private void updateBlink()
    {
        if (Time.time < _nextBlink) return;
        
        // If the whale is not idle, _nextBlink stays unchanged, so the blink is retried each frame
        // until IDLE is reached.
        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("IDLE")) return;
        
        _animator.SetTrigger("blink");
        _nextBlink = Time.time + BLINK_TIME;
    }


    void click()
    {
        HAS2Voices.instance.playSecondaryVoice("131", ".mp3");
		
		if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("IDLE") && !_animator.GetCurrentAnimatorStateInfo(0).IsName("STOP") && !_animator.GetCurrentAnimatorStateInfo(0).IsName("Blink"))
			return;
		
		// _animation1 false gives "fish" with the mouth sound, and true gives "water" with the
		// water sound. It flips after each accepted tap.
		_animator.SetTrigger(_animation1 ? "water" : "fish");

		if (_animation1) AudioEngine.Sound("Game/BallenaAgua", "Whale").SetFormat(AudioFormat.aif).Play(true);
		else AudioEngine.Sound("Game/BallenaBoca", "Whale").SetFormat(AudioFormat.aif).Play(true);
		
		_animation1 = !_animation1;
    }
}

}
