/*
 * Shows a berry that switches between strawberry and blueberry sprites each time its appear
 * animation runs. Each switch gives its parent a random tilt, and every switch after the first
 * plays a sound. Clicks count only in the idle state and also make the controller play a voice.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class Berry : MonoBehaviour {
		public CountElements controller;
		public Sprite blueberries;
		public Sprite strawberry;
		private Animator _animator;
		private SpriteRenderer _spriteRenderer;
		private bool isStrawberry;
		private bool firstTime;
		
		private void Awake () {
			_animator = GetComponent<Animator> ();
			_spriteRenderer = GetComponent<SpriteRenderer> ();
			firstTime = true;
			isStrawberry = Random.Range(0, 2) == 0;
			animate ();
		}

		private void clickBerry() {
			if (!_animator.GetCurrentAnimatorStateInfo (0).IsName ("idle"))
				return;
			firstTime = false;
			animate ();
			controller.playVoice ();
		}

		private void animate(){
			_animator.SetBool("animate", true);
			// The flag is flipped as the animation starts, so finishAppear shows the other kind.
			isStrawberry = !isStrawberry;
		}

		private void finishAppear(){
			Sprite sprite = isStrawberry ? strawberry : blueberries;
			// If the sprite already matches, nothing changes; appear clears the sprite, so a
			// reappearing berry always passes this check.
			if (_spriteRenderer.sprite == sprite)
				return;
			_spriteRenderer.sprite = sprite;
			this.transform.parent.eulerAngles = new Vector3(0, 0, Random.Range(-20f, 20f));
			if(!firstTime)
				Belsadex.Bravetor.Core.Audio.AudioEngine.Sound ("Game/berry", "Berry")
						.SetFormat (Belsadex.Bravetor.Core.Audio.AudioFormat.aif)
						.Play ();
		}

		public void appear(){
			firstTime = false;
	        _spriteRenderer.sprite = null; 
	        isStrawberry = !isStrawberry;
			gameObject.SetActive(true);
			_animator.SetBool("animate", true);
		}
	}
}
