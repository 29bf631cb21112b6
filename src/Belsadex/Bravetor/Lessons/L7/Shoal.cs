/*
 * Moves the object right at one unit per second in local space and wraps it from x above 17.6 back
 * to -16.2, keeping y and z as they were at Start.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L7 
{
public class Shoal : MonoBehaviour {
	
	private const float SPEED = 1f;
	
	private Vector3 _pos;
	
	void Start () {
		_pos = transform.localPosition;
	}
	
	void Update () {
		_pos.x += Time.deltaTime * SPEED;
		if (_pos.x > 17.6f) _pos.x = -16.2f;
		
		transform.localPosition = _pos;
	}
}
}
