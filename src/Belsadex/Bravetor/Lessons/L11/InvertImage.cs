/*
 * Every timeChange seconds, flips the sign of the local scale on x, y or both, which mirrors the
 * object. timeNextChange moves ahead by timeChange instead of being reset from the current time,
 * so the flips stay on a fixed schedule, with at most one flip per frame.
 */
using UnityEngine;


namespace Belsadex.Bravetor.Lessons.L11
{
	public class InvertImage : MonoBehaviour
	{
		public bool invertX;
		
		public bool invertY;
		
		[SerializeField] float timeChange;
		
		float timeNextChange;
	
	
		private void Awake()
		{
			timeNextChange = Time.time + timeChange; 
		}
		
		private void Update()
		{
			if (Time.time > timeNextChange) 
			{
				timeNextChange += timeChange;
				
				Vector3 tempScale = transform.localScale; 
				
				if (invertX) 
				{
					tempScale.x = -tempScale.x;
				}
				
				if (invertY) 
				{
					tempScale.y = -tempScale.y;
				}
				
				transform.localScale = tempScale;
			}
		
		}
	
	
	}

}
