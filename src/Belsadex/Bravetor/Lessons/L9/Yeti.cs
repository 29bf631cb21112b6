/*
 * Plays the yeti animation and a voice on click. Frame 2 starts a WAV sound with no owner name,
 * and frame 76 releases the click lock.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class Yeti : MonoBehaviour {
		private Animator _animator;
		private bool _animating;

		private void Awake() {
			_animator = GetComponent<Animator> ();
		}

		#region Temporíja
		private void clickYeti(){
			if(_animating)
				return;
			_animating = true;
			_animator.SetTrigger ("animate");
			HAS2Voices.instance.playSecondaryVoice("92", ".mp3");
		}

		private void updateToFrameAnimator (int numFrame) {
			if (numFrame == 2) {
				AudioEngine.Sound ("Game/yeti")
						.SetFormat (AudioFormat.wav)
						.Play (true);
			} else if (numFrame == 76) {
				_animating = false;
			}
		}
		#endregion
	}
}
