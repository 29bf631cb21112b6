/*
 * Plays the icicle animation and its sound on click, but only while the Animator is in its
 * "nothing" state, so clicks during the animation are ignored.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class CabinIcicles : MonoBehaviour {
		private Animator _animator;

		private void Awake () {
			_animator = GetComponent<Animator> ();
		}

		#region Temporíja
		private void click () {
			if (!_animator.GetCurrentAnimatorStateInfo (0).IsName ("nothing"))
				return;
			_animator.SetTrigger ("animate");
			AudioEngine.Sound ("Game/cabinicicles", "Icicles")
						.SetFormat (AudioFormat.aif)
						.Play (true);
		}
		#endregion
	}
}
