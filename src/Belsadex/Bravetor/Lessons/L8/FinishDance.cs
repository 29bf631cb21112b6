/*
 * Tells the radio to swap the dancing side whenever the animator leaves the state this behaviour
 * sits on; the radio sets itself here in its Start.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	public class FinishDance : StateMachineBehaviour
	{
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			this.radio.ChangeSide();
		}

		[HideInInspector]
		public BedroomRadioManager radio;
	}
}
