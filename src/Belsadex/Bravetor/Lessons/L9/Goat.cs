/*
 * Plays the goat animation and a voice on click, and ignores clicks until the animation reports
 * frame 240 or later.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class Goat : MonoBehaviour {
		private Animator _animator;
		private bool _animating;
		#region Temporíja
		private bool m_firstTime = false;
		#endregion
		private void Awake() {
			_animator = GetComponent<Animator> ();
		}

		#region Temporíja
		private void click() {
			if (_animating)
				return;
			_animating = true;
			_animator.SetTrigger ("animate");
			HAS2Voices.instance.playSecondaryVoice ("87", ".mp3");
		}


		/// <summary>
		/// Frame 15 plays the bleat and sets m_firstTime, so the next frame 39 only clears the
		/// flag; frame 39 plays its own bleat only when frame 15 has not been seen since.
		/// </summary>
		private void updateToFrameAnimator(int numFrame) {
			if (numFrame == 15) {
				m_firstTime = true;
				Belsadex.Bravetor.Core.Audio.AudioEngine.Sound ("Game/goat", "Goat")
						.SetFormat (Belsadex.Bravetor.Core.Audio.AudioFormat.aif)
						.Play ();
			} else if (numFrame >= 240) {
				_animating = false;
			} else if (numFrame == 39) {
				if(m_firstTime)
					m_firstTime = false;
				else 
					Belsadex.Bravetor.Core.Audio.AudioEngine.Sound ("Game/goat", "Goat")
						.SetFormat (Belsadex.Bravetor.Core.Audio.AudioFormat.aif)
						.Play ();
			}
		}
		#endregion
	}
}
