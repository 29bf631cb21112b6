/*
 * Moves a starfish around a closed iTween path and points it along its direction of travel. The
 * heading is found from a lagging, smoothed copy of the position. The path parameter only advances
 * while the Animator is in IDLE or STOP, so a tap's "animate" state freezes it in place. While
 * timeLap is shorter than the value it had at Start, it grows back each frame until it is
 * restored.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L7 
{
public class StarFish : MonoBehaviour {
	
	private const float TIME_ROTATION = 0.4f;

	public Transform[] points;
	public float timeLap;
	public float startRotation;
	
	private float _timeRotation;
	
	/// <summary>
	/// Lap time captured at Start. Update eases timeLap back to this value.
	/// </summary>
	private float normalLapTime;
	
	private float _time;
	private Vector3 _lastPos;
	
	private bool _animating;
	
	private Animator _animator;


	void Awake () {
		_animator = GetComponent<Animator>();
	}

	// Use this for initialization
	void Start () {
		_lastPos = Vector3.zero;
		
		normalLapTime = timeLap;
		
		_timeRotation = TIME_ROTATION;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Recovery of a changed timeLap. Each frame multiplies it by (1 + dt/3), about 1.1% at 30
		// fps, until it passes normalLapTime and is snapped back. A larger value snaps back at
		// once.
		if (timeLap != normalLapTime) {
			timeLap *= 1 + Time.deltaTime / 3;
			_timeRotation *= 1 + Time.deltaTime / 3;
			if (timeLap > normalLapTime) {
				timeLap = normalLapTime;
				_timeRotation = TIME_ROTATION;
			}
		}
		
		AnimatorStateInfo state = _animator.GetCurrentAnimatorStateInfo(0);
		if (state.IsName("IDLE") || state.IsName("STOP")) {
			
			// _time is the fraction of a lap in 0..1. Dividing by timeLap makes one full lap take
			// timeLap seconds, and subtracting 1 wraps it.
			_time += Time.deltaTime / timeLap;
			if (_time > 1) _time -= 1;
		}
		
		var pos = iTween.PointOnPath(points, _time);
		transform.position = pos;
		
		float rot = getAngle(_lastPos, pos);
		transform.eulerAngles = new Vector3(0, 0, startRotation + rot);
		
		// Exponential smoothing of _lastPos toward pos in x and y only. With dt 0.02 and
		// _timeRotation 0.4, a is 0.05, so _lastPos moves 5% of the way each frame. Its lag behind
		// pos gives the facing angle above.
		float a = Time.deltaTime / _timeRotation;
		float b = 1 - a;
		_lastPos.x = _lastPos.x * b + pos.x * a; 
		_lastPos.y = _lastPos.y * b + pos.y * a; 
	}
	
	void OnDrawGizmos () {
		iTween.DrawPathGizmos(points);
		Gizmos.color = Color.red;
		for (int i = 0; i < points.Length; ++i) {
			
			Gizmos.DrawSphere(points[i].position,0.1f);
		}
	}
	
	/// <summary>
	/// Returns the angle in degrees from one point to another. Atan only covers -90..90, so 180 is
	/// added when dx is negative. Example: from (0,0) to (-1,1), atan(-1) is -45 and the result is
	/// 135.
	/// </summary>
	public static float getAngle(Vector2 from, Vector2 to) {
		
		float dx = (to.x - from.x);
		float dy = (to.y - from.y);
		float angle = Mathf.Atan(dy/dx) * 180 / Mathf.PI;
		
		if (dx < 0) angle += 180;
		
		return angle;
	}


	void click () {
		HAS2Voices.instance.playSecondaryVoice("137", ".mp3");
		
		// Blocks a new tap animation until updateToFrameAnimator sees frame 212 and clears
		// _animating.
		if (_animating) return;
		AudioEngine.Sound("Game/starFish").Play();
		_animating = true;
		_animator.SetTrigger("animate");
		
	}
	
	private void updateToFrameAnimator(int numFrame) {
		
		if (numFrame == 212) _animating = false;
	}
	
}
}
