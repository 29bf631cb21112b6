/*
 * Pushes the parent's Rigidbody2D by the frame-to-frame change in device acceleration, scaled by
 * 10000, so jerking the device swings it. Awake seeds the last readings so the first frame sees
 * only a change, not the full reading.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L1
{
	public class Pinata : MonoBehaviour
	{
		private const float MAX_ANGLE = 45;
		
		public float velocity;
		public bool directionRight;

		private float lastAccelerationX;
		private float lastAccelerationY;
		
		private void Awake ()
		{
			lastAccelerationX = Input.acceleration.x;
			lastAccelerationY = Input.acceleration.y;
		}
		
		private void Update ()
		{	
			float accelRotationsSpeedX = Input.acceleration.x - lastAccelerationX;
			lastAccelerationX = Input.acceleration.x;
			float accelRotationsSpeedY = Input.acceleration.y - lastAccelerationY;
			lastAccelerationY = Input.acceleration.y;
			
			transform.parent.GetComponent<Rigidbody2D>().AddForce(new Vector2(accelRotationsSpeedX * 10000, accelRotationsSpeedY * 10000));
		}

	}
}
