/*
 * Plays the lesson character's animations by setting Animator triggers; Init must run first, as it
 * takes the character from the controller and caches the Animator that the trigger methods use.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L10
{
	public class LaundryCharacterManager : MonoBehaviour {

		public MH3Controller laundryManager;
		public GameObject animal;
		public Animator animator;
		public int markerLeft = 4;

		public void Init(){
			animal      = laundryManager.character;
			animator    = animal.GetComponent<Animator>();
		}

		public  void NonoAnimation()
		{
			animator.SetTrigger("Nono");
		}

		public  void HappyAnimation()
		{
			animator.SetTrigger("Happy");
		}

		public  void FinishAnimation()
		{
			animator.SetTrigger("Finish");
		}
	}
}
