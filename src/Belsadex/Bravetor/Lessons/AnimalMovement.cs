/*
 * Moves its object along a path of offsets from its starting local position over totalTime
 * seconds, then removes itself.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	public class AnimalMovement : MonoBehaviour {
		public float totalTime;
		private Vector3 _startPosition;
		private Vector3 _position;
		public Vector3[] points;
		private float _time;

		private void Start () {
			_startPosition = _position = transform.localPosition;
		}

		private void Update () {
			// A totalTime of zero makes the step infinite, so the first frame lands at the path's
			// end.
			_time += Time.deltaTime / totalTime;
			if (_time > 1) {
				_time = 1;
				Destroy (this);
			}
			_position = _startPosition + iTween.PointOnPath(points, _time);
			transform.localPosition = _position;
		}
	}
}
