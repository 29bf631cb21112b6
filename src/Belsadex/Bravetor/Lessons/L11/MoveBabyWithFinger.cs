/*
 * While the mouse button is held and the baby isn't kinematic, sets the baby's horizontal velocity
 * toward the pointer and records the time on SI4Controller.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L11
{
	public class MoveBabyWithFinger : MonoBehaviour
	{
		private void noTouching()
		{
			this.touching = false;
		}

		private void Update()
		{
			Baby baby = SI4Controller.instance.baby;
			if (!baby)
			{
				this.noTouching();
				return;
			}
			if (!Input.GetMouseButton(0))
			{
				this.noTouching();
				return;
			}
			if (baby.GetComponent<Rigidbody2D>().isKinematic)
			{
				this.noTouching();
				return;
			}
			Vector2 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition) - baby.transform.position;
			float magnitude = vector.magnitude;
			// A new touch starting more than 4 units from the baby counts only if the ray under
			// the pointer hits some collider.
			if (!this.touching && magnitude > 4f)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				Collider2D collider2D = Physics2D.Raycast(ray.origin, ray.direction).collider;
				if (collider2D == null)
				{
					this.noTouching();
					return;
				}
			}
			// Within 1 unit of the baby, velocity is left unchanged and the touching state is
			// kept.
			if (Mathf.Abs(magnitude) < 1f)
			{
				return;
			}
			baby.GetComponent<Rigidbody2D>().velocity = this.GetVelocity(baby.transform.position, baby.GetComponent<Rigidbody2D>().velocity);
			this.touching = true;
			SI4Controller.instance.lastMoveBabyWithTap = Time.time;
		}

		private Vector2 GetVelocity(Vector3 babyPosition, Vector3 babyVelocity)
		{
			// The pointer offset is scaled by deltaTime·100, and vertical velocity is kept. For
			// example, a pointer 3 units right at 60 fps gives x = 5, which is clamped to 4.
			Vector2 offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - babyPosition;
			offset *= Time.deltaTime * 100f;
			Vector2 velocity = offset;
			velocity.y = babyVelocity.y;
			if (velocity.x > MAX_VELOCITY)
			{
				velocity.x = MAX_VELOCITY;
			}
			else if (velocity.x < -MAX_VELOCITY)
			{
				velocity.x = -MAX_VELOCITY;
			}
			return velocity;
		}

		private const float MAX_VELOCITY = 4f;

		private bool touching;
	}
}
