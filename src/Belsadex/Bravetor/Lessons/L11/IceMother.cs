/*
 * Plays happy or sad animator triggers. selfTouch pushes a sliding, slow baby sideways once.
 */
using System;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L11
{
	public class IceMother : MonoBehaviour
	{
		private void Awake()
		{
			_animator = GetComponentInChildren<Animator>();
		}

		public void happy()
		{
			_animator.SetTrigger("happy");
		}

		public void sad()
		{
			_animator.SetTrigger("sad");
		}

		private void selfTouch()
		{
			Baby baby = SI4Controller.instance.baby;
			if (baby == null)
			{
				return;
			}
			// Acts only while the baby is moving under its custom gravity and slower than 2 units
			// per second.
			if (baby.movingState == false)
			{
				return;
			}
			if (baby.GetComponent<Rigidbody2D>().velocity.magnitude > 2f)
			{
				return;
			}
			// Sets the baby's x velocity to 3 toward this mother's side of x = 0, keeps its y
			// velocity, and records the tap time.
			baby.GetComponent<Rigidbody2D>().velocity = new Vector2((transform.position.x >= 0f) ? 3f : -3f, baby.GetComponent<Rigidbody2D>().velocity.y);
			SI4Controller.instance.lastMoveBabyWithTap = Time.time;
			// Removing the Button and the collider makes this push a one-time action.
			UnityEngine.Object.Destroy(GetComponent<Belsadex.Utilities.Button>());
			UnityEngine.Object.Destroy(GetComponent<Collider2D>());
		}

		private Animator _animator;
	}
}
