/*
 * Food item that can be hopped as a hint, or shrunk into a mouth and then destroyed. Update runs
 * the shrink while disappear is set, and otherwise re-enables a disabled collider once the item is
 * below y = 0.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L1
{
	public class Food : MonoBehaviour
	{
		private const float TIME_SHAKE = 7;
		public BP.EGame2Figure type;

		private float _timeisappear;
		
		private bool disappear;
		private Vector3 _targetPosition;
		private Vector3 _targetScale;
		private Vector3 _originalPosition;
		private Vector3 _originalScale;
		private float _time;
		
		Animator animator;

		private void Awake()
		{
			animator = GetComponent<Animator>();
			animator.enabled = false;
		}
		
		private void Update()
		{
			if (disappear)
			{
				disappearing();
			}
			else
			{
				if(!GetComponent<Collider2D>().enabled)
				{
					if(transform.position.y < 0)
					{
						GetComponent<Collider2D>().enabled = true;
					}
				}
			}
		}
		
		/// <summary>
		/// The animator is disabled in Awake and only switched on here; the item also gets an
		/// upward impulse of 5.
		/// </summary>
		public void Shake()
		{
			animator.enabled = true;
			GetComponent<Animator>().SetTrigger("shake");
			GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 5), ForceMode2D.Impulse);
		}
		
		/// <summary>
		/// Removes the Rigidbody2D and Collider2D so neither physics nor dragging can move the item
		/// during the shrink; the target keeps the item's own z.
		/// </summary>
		public void startDisappear(Vector2 position, float time)
		{
			_timeisappear = time;
			_originalPosition = transform.position;
			_targetPosition = position;
			_targetPosition.z = transform.position.z;
			_originalScale = transform.localScale;
			_targetScale = Vector3.zero;
			_time = 0;
			Destroy(GetComponent<Rigidbody2D>());
			Destroy(GetComponent<Collider2D>());
			disappear = true;
		}
		
		public void disappearing()
		{
			// Progress rises by deltaTime/time and reaches 1 after time seconds; for 0.5 s at 60
			// fps that is about 0.033 per frame. A time of 0 makes it infinite, so the item is
			// destroyed on the first frame.
			_time += Time.deltaTime / _timeisappear;
			if (_time > 1)
			{
				Destroy(gameObject);
			}
			else
			{	
				transform.position = Vector3.Lerp(_originalPosition, _targetPosition, _time);
				transform.localScale = Vector3.Lerp(_originalScale, _targetScale, _time);
			}
		}
		
		private void disableAnimator()
		{
			animator.enabled = false;
		}
		
	}
}
