/*
 * Sweeps the z rotation from startRotation to finishRotation once every time seconds, then snaps
 * back and repeats.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L13
{
	public class WorldRotation : MonoBehaviour
	{
		public float time = 4;
		public float position = 0.2f;
		private float _pos;
		public float startRotation;
		public float finishRotation;
		public bool randomPosition;
		private Vector3 eulerAngles;

		void Start()
		{
			// The start phase is random or the fixed position fraction; e.g. 0.2 with time 4
			// begins 0.8 s into the sweep.
			if (randomPosition) {
				_pos = Random.Range(0,1f);
				eulerAngles = transform.eulerAngles;
			} else {
				_pos = position;
				eulerAngles = transform.eulerAngles;
			}
		}
		
		void Update()
		{
			_pos += Time.deltaTime / time;
			if (_pos > 1)
				_pos--;

			// A phase of 0.5 gives the angle halfway between start and finish.
			eulerAngles.z = startRotation + (finishRotation -  startRotation ) * _pos ;
   			transform.eulerAngles = eulerAngles ;

		}
	}
}
