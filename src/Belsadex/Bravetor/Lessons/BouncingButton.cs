using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// A pressable element: while enabled its scale pulses up by amount and back once every period
	/// seconds, and a press on its 2D collider sends "buttonDown" to its object and up to its parents.
	/// Disabled, it keeps its own scale and takes no presses.
	/// </summary>
	public class BouncingButton : MonoBehaviour
	{
		public float amount = 0.1f;
		public float period = 1f;

		private Vector3 _scale;
		private float _time;

		void Awake()
		{
			_scale = transform.localScale;
		}

		void Update()
		{
			_time += Time.deltaTime;
			transform.localScale = _scale * (1f + amount * Mathf.Abs(Mathf.Sin(_time * Mathf.PI / period)));
		}

		void OnMouseDown()
		{
			if (enabled)
				SendMessageUpwards("buttonDown", SendMessageOptions.DontRequireReceiver);
		}

		void OnDisable()
		{
			_time = 0f;
			transform.localScale = _scale;
		}
	}
}
