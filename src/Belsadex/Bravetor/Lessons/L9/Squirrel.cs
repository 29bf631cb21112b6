/*
 * Runs a squirrel that fires a "nose" trigger every NOSE_TIME seconds and, on click, an "eat"
 * animation with a voice. Frame reports drive the rest: one of two berries is hidden and brought
 * back after 6 seconds, the eat sound is followed by a smell sound, and the click lock is
 * released.
 */
using UnityEngine;
using System.Collections;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class Squirrel : MonoBehaviour {
		private const float NOSE_TIME = 5;
		private Animator _animator;
		private bool _animating;
		private float _nextNose;
		public Berry[] eatBerries;

		private bool firstBerry;

		private bool justEat;
		
		private void Awake () {
			_animator = GetComponent<Animator> ();
			justEat = false;
		}

		private void Start () {
			_nextNose = Time.time + NOSE_TIME;
		}

		#region Temporíja
		void click () {
			if (_animating)
				return;
			_animating = true;
			_animator.SetTrigger ("eat");
			_nextNose = Time.time + NOSE_TIME;
			HAS2Voices.instance.playSecondaryVoice("88", ".mp3");
		}

		private void Update () {
			if (Time.time < _nextNose)
				return;
			_animator.SetTrigger ("nose");
			_nextNose = Time.time + NOSE_TIME;
		}

		public void updateToFrameAnimator (int numFrame){
			if (numFrame == 141) {
				AudioEngine.Sound ("Game/squirrelEat", "Squirrel")
						.SetFormat (AudioFormat.aif)
						.Play (true);
				this.justEat = true;
			}
			if(numFrame == 140){
				// Alternates berries starting at index 1, since firstBerry starts false, so
				// eatBerries needs at least two entries.
				int berryIndex = firstBerry ? 0 : 1;
				eatBerries[berryIndex].gameObject.SetActive(false);
				StartCoroutine(appearBerry(berryIndex));
				firstBerry = !firstBerry;
			}
			else if(numFrame == 229 || numFrame == 115){
				_animating = false;
			}
			else if(numFrame == 23 || numFrame == 249){
				// The smell sound plays only once after an eat sound, since justEat is cleared
				// here.
				if(this.justEat){
					AudioEngine.Sound ("Game/squirrelSmell", "Squirrel")
						.SetFormat (AudioFormat.aif)
						.Play (true);
					this.justEat = false;
				}
			}
		}

		IEnumerator appearBerry(int numBerry){
			yield return new WaitForSeconds(6);
			eatBerries[numBerry].appear ();
		}

		#endregion
	}
}
