using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// Draws attention to an element: while enabled it rocks the element about z, and after
	/// TIME_SHAKE seconds it puts the angle back and disables itself.
	/// </summary>
	public class EnhancementShake : MonoBehaviour
	{
		private const float TIME_SHAKE = 7f;
		private const float MAX_ANGLE = 10f;
		private const float SPEED = 20f;

		private float _startTime;
		private float _angle;

		private void Awake()
		{
			enabled = false;
		}

		private void OnEnable()
		{
			_startTime = Time.time;
			_angle = transform.localEulerAngles.z;
		}

		private void OnDisable()
		{
			setAngle(_angle);
		}

		private void Update()
		{
			if (Time.time - _startTime > TIME_SHAKE)
			{
				enabled = false;
				return;
			}
			setAngle(_angle + Mathf.Sin((Time.time - _startTime) * SPEED) * MAX_ANGLE);
		}

		private void setAngle(float z)
		{
			Vector3 euler = transform.localEulerAngles;
			euler.z = z;
			transform.localEulerAngles = euler;
		}
	}
}
