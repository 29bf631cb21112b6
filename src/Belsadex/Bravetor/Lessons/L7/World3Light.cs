/*
 * Sweeps a light's z rotation between -75 and 75 degrees at one degree per second. When the end is
 * passed, the angle jumps to the opposite end. inverted chooses the direction.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L7 
{
public class World3Light : MonoBehaviour {
	
	private const float SPEED = 1f;
	
	public float _angle;
	private Vector3 _eulerAngles;
	
	public bool inverted;
	
	// Use this for initialization
	void Start () {
		_eulerAngles = Vector3.zero;
		_eulerAngles.z = transform.eulerAngles.z;
		_angle = transform.localEulerAngles.z;
		// localEulerAngles reports 0..360, so angles above 75 are mapped to negatives. For
		// example, 350 becomes -10 and the sweep can start mid-range.
		if (_angle > 75) _angle -= 360;
	}
	
	// Update is called once per frame
	void Update () {
		_angle += Time.deltaTime * (inverted ? -1 : 1) * SPEED;
		
		// The angle is copied before the wrap check, so a wrapped value is shown from the next
		// frame on.
		_eulerAngles.z = _angle;
		
		if (inverted) {
			if (_angle < -75) _angle = 75;
		} else {
			if (_angle > 75) _angle = -75;
		}
		
		transform.eulerAngles = _eulerAngles;
	}
}
}
