/*
 * Drives an animal's Animator through the "eat" integer (0 idle, 1 prepare, 2 eating, 3 shake,
 * following EEatPhases) and the show and burp triggers. animator is null until Start runs.
 */
using System.Collections;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L1
{
	public class PinataAnimal : MonoBehaviour
	{
		private enum EEatPhases
		{
			idle, prepareEat, eating, shake
		}

		public Transform mouthTransform;
		public Animator animator { get; set; }

		private void Start()
		{
			animator = GetComponentInChildren<Animator>();
		}

		public void show()
		{
			animator.SetTrigger("show");
		}

		public void prepareEat()
		{
			animator.SetInteger("eat", 1);
		}
		
		/// <summary>
		/// Sets eating only after eatTime, to line up with the food's shrink time.
		/// </summary>
		public void eat(float eatTime)
		{
			StartCoroutine(setInt(eatTime, 2));
		}

		public void dropHerFood()
		{
			// Leaves an ongoing shake in place instead of going back to idle.
			if (animator.GetInteger("eat") == (int)EEatPhases.shake)
				return;
			
			animator.SetInteger("eat", 0);
		}
		
		public void eatsLastFood()
		{
			animator.SetTrigger("burp");			
			StartCoroutine(allHappy());
		}
		
		/// <summary>
		/// Polls every 0.2 s until layer 0 is no longer in eat1, eat2 or burp. It then finds the
		/// "Game" object and starts its BP1Controller.allHappyAndFinish on this component.
		/// </summary>
		private IEnumerator allHappy()
		{
			bool isEating = true;
			while (isEating)
			{
				yield return new WaitForSeconds(0.2f);
				AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
				isEating = info.IsName("eat1") || info.IsName("eat2") || info.IsName("burp");
			}
			
			GameObject go = GameObject.Find("Game");
			BP1Controller pc = go.GetComponent<BP1Controller>();
			
			StartCoroutine(pc.allHappyAndFinish());
		}
		
		public void shake()
		{
			animator.SetInteger("eat", (int)EEatPhases.shake);
			StartCoroutine(stopShake());
		}
		
		private IEnumerator setInt(float delay, int value)
		{
			yield return new WaitForSeconds(delay);
			animator.SetInteger("eat", value);
		}
		
		
		private IEnumerator stopShake()
		{
			yield return new WaitForSeconds(0.5f);
			
			// Resets only if the state is still shake, so a prepare or eat set during the 0.5 s is
			// kept.
			if (animator.GetInteger("eat") == 3)
				animator.SetInteger("eat", 0);
		}
		
	}
}
