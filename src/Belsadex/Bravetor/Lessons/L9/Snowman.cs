/*
 * Animates the snowman and plays its sound and a voice on click; a click during the animation
 * extends it by ANIMATE_TIME. When idle, Update fires a "hand" trigger every HAND_TIME seconds.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class Snowman : MonoBehaviour {
		private const float HAND_TIME = 8;
		private const float ANIMATE_TIME = 2;

		private Animator _animator;
		private bool _animating;
		private float _nextEventTime;

		private void Awake () {
			_animator = GetComponent<Animator> ();
		}

		#region Temporíja
		private void click() {
			_nextEventTime = Time.time + ANIMATE_TIME;
			if(_animating)
				return;
			_animating = true;
			_animator.SetBool ("animating", true);
			_nextEventTime = Time.time + ANIMATE_TIME;
			AudioEngine.Sound ("Game/snowman", "snowman")
						.SetFormat (AudioFormat.wav)
						.Play ();

			HAS2Voices.instance.playSecondaryVoice("91", ".mp3");
		}

		void Update(){
			// _nextEventTime starts at zero, so the first Update fires the hand trigger at once.
			if(Time.time < _nextEventTime)
				return;
			if(_animating){
				_animator.SetBool ("animating", false);
				_animating = false;
				_nextEventTime = Time.time + HAND_TIME;
				// The sound stops 1.7 s later unless a new click has restarted the animation by
				// then.
				StartCoroutine(Common.functionWithDelay(stopSound, 1.7f));
			}
			else{
				_animator.SetTrigger("hand");
				_nextEventTime = Time.time + HAND_TIME;
			}
		}

		void stopSound(){
			if(!_animating)
				AudioEngine.StopSound("snowman");
		}
		#endregion
	}
}
