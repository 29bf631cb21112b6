/*
 * Drives a tentacle that hides when tapped and reappears on a timer. A tap starts the "animate"
 * trigger, marks it hidden and schedules reappearance eight seconds later. From then on Update
 * fires "appear" every eight seconds. Animation frames 64 and 80 hide and restore hideObject,
 * moving the tentacle back along z in between.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;


namespace Belsadex.Bravetor.Lessons.L7
{
public class Tentacle : MonoBehaviour {
	
	
	private const float TIME_APPEAR = 8;
	
	private Animator _animator;
	private float _appearTime;
	
	private bool isHide;
	
	public GameObject hideObject;
	private Vector3 _pos;
	
	void Awake () {
		_animator = GetComponent<Animator>();
		// Infinity keeps Update idle until the first tap sets a real time.
		_appearTime = float.PositiveInfinity;
		
		_pos = transform.localPosition;
	}

	void click () {
		
		// Taps are ignored while hidden, until the next "appear" clears isHide.
		if (isHide) return;
		
		_animator.SetTrigger("animate");
		_appearTime = Time.time + TIME_APPEAR;
		
		isHide = true;
		hideObject.SetActive(true);
		
		transform.position = _pos;
	}
	
	void Update () {
		if (Time.time < _appearTime) return;
		
		// The time is re-armed here, so after the first tap "appear" repeats every 8 seconds
		// whether or not the tentacle was tapped again.
		_appearTime = Time.time + TIME_APPEAR;
		
		_animator.SetTrigger("appear");
		_animator.SetBool("visible", true);
		
		isHide = false;
		hideObject.SetActive(true);
		
		transform.position = _pos;
	}
	
	private void updateToFrameAnimator (int numFrame) {
		// Frame 64 hides hideObject, moves the tentacle 5 units lower in z and plays its sound.
		// Frame 80 restores both.
		if (numFrame == 64)	{
			hideObject.SetActive(false);
			var pos = _pos;
			pos.z -= 5;
			transform.position = pos;
			AudioEngine.Sound("Game/TentaculoMoneda", "Tentacle").SetFormat(AudioFormat.aif).Play(true);
		}
		if (numFrame == 80) {
			hideObject.SetActive(true);
			transform.position = _pos;
		}
	}
}
}
