/*
 * Moves a steamboat right across the scene and wraps it from x above 18 back to -15. A tap sets
 * the speed to 5 and the target tilt to 40 degrees, and plays a voice and a sound. Each frame the
 * speed falls by 3 per second back to 0.2, the target tilt falls by 20 per second, and the actual
 * angle chases the target at 120 degrees per second.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L7 
{
public class SteamBoat : MonoBehaviour {
	
	private const float SPEED = 0.2f;
	
	private float _speed;
	private Vector3 _pos;
	private float _angle;
	private Vector3 _eulerAngle;
	private float _targetAngle;

	void Awake () {
		_speed = SPEED;
		_pos = transform.localPosition;
		_angle = 0;
		_eulerAngle = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		
		_pos.x += Time.deltaTime * _speed;
		if (_pos.x > 18) _pos.x = -15;
		
		transform.localPosition = _pos;
		
		// Speed decay after a tap: from 5 down to the 0.2 base takes 1.6 seconds, and then it is
		// clamped.
		if (_speed != SPEED) {
			_speed -= Time.deltaTime * 3;
			if (_speed < SPEED) _speed = SPEED;
		}

		if (_angle != _targetAngle) {
			
			updateTargetAngle();
			
			_eulerAngle.z = _angle;
			transform.eulerAngles = _eulerAngle;
		}
		// The target tilt keeps decreasing while positive. Its last step can leave it slightly
		// below zero, and the angle follows it there.
		if (_targetAngle > 0) {
			
			_targetAngle -= Time.deltaTime * 20;
		}
	}


	void click () {
		_speed = 5;
		_targetAngle = 40;

		HAS2Voices.instance.playSecondaryVoice("134", ".mp3");
		AudioEngine.Sound("Game/BarcoAgua", "SteamBoat").SetFormat(AudioFormat.aif).Play(true);
	}
	
	/// <summary>
	/// Moves _angle toward _targetAngle by at most 120 degrees per second, clamping so it never
	/// overshoots in either direction.
	/// </summary>
	private void updateTargetAngle () {
		
		if (_angle != _targetAngle)	{
			if (_angle > _targetAngle)	{
				_angle -= Time.deltaTime * 120;
				if (_angle < _targetAngle) _angle = _targetAngle;
			} else {
				_angle += Time.deltaTime * 120;
				if (_angle > _targetAngle) _angle = _targetAngle;
			}
		}
	}
	
}
}
