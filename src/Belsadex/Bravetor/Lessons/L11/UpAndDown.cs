/*
 * Moves the object back and forth from its starting local position by up to movementX and
 * movementY, at a rate set by velocity. An axis whose movement is zero or negative keeps its
 * position.
 */
using UnityEngine;


namespace Belsadex.Bravetor.Lessons.L11
{
	public class UpAndDown : MonoBehaviour
	{
		public float velocity;
		
		public float movementX;
		public float movementY;
		
		private float pos;
		private float originalX;
		private float originalY;
		
		Vector3 position;
		
		private void Start()
		{
			position = transform.localPosition;

			originalX = position.x;
			originalY = position.y;
		}
		
		private void Update()
		{
			if (movementX > 0f ) {
				// PingPong bounces between 0 and the limit. With velocity 1 and movementX 2, at
				// time 3 it gives 1, so x is original + 1.
				position.x = originalX + Mathf.PingPong(Time.time * velocity, movementX);
				}
			
			if (movementY > 0f ) {
				position.y = originalY + Mathf.PingPong(Time.time * velocity, movementY);
				}
				
			transform.localPosition = position;
		}
	}
}
