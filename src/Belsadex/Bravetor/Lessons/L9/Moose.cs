/*
 * Plays the moose animation and a voice on click, then sounds at frames 135 (WAV) and 195 (MP3).
 * Further clicks are ignored until frame 272 is reported.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class Moose : MonoBehaviour {
		private Animator _animator;

		private bool animating;

		private void Awake () {
			_animator = GetComponent<Animator> ();
		}

		#region Temporíja
		private void mooseClick(){
			if(animating)
				return;
			animating = true;
			_animator.SetTrigger ("animate");
			HAS2Voices.instance.playSecondaryVoice ("86", ".mp3");
		}

		private void updateToFrameAnimator (int numFrame) {
			if (numFrame == 135) {
				AudioEngine.Sound ("Game/moose2", "Moose")
						.SetFormat (AudioFormat.wav)
						.Play ();
			} 
			else if (numFrame == 195){
				AudioEngine.Sound ("Game/moose3", "Moose")
						.SetFormat (AudioFormat.mp3)
						.Play ();
			} 
			else if (numFrame == 272) {
				// This is the only place the click lock is released.
				animating = false;
			}
		}
		#endregion
	}
}
