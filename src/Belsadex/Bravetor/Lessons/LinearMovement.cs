using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// Moves the object from one point to another in a given time, eased (Util.movementWithAcceleration)
	/// or at a constant speed. A new movement replaces the one running.
	/// </summary>
	public class LinearMovement : MonoBehaviour
	{
		private Vector3 _origin;
		private Vector3 _target;
		private float _time;
		private float _duration;
		private bool _accelerated;
		private bool _moving;

		public void startMovement(Vector3 origin, Vector3 target, float time, bool accelerated)
		{
			_origin = origin;
			_target = target;
			_duration = time;
			_accelerated = accelerated;
			_time = 0f;
			_moving = true;
			transform.position = origin;
		}

		private void Update()
		{
			if (!_moving)
			{
				return;
			}
			_time = Mathf.Min(1f, _time + Time.deltaTime / _duration);
			float t = _accelerated ? Util.movementWithAcceleration(0f, 1f, _time) : _time;
			transform.position = Vector3.Lerp(_origin, _target, t);
			if (_time >= 1f)
			{
				_moving = false;
			}
		}
	}
}
