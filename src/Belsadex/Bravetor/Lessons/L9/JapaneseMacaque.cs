/*
 * Plays the macaque animation and a voice when clicked, plays a sound when frame 52 is reported,
 * and blocks new clicks until frame 77 is reported.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class JapaneseMacaque : MonoBehaviour
	{
		private Animator _animator;
	    private bool _animating;
	    public bool instantiateMeshFilter;

		private void Awake ()
		{
			_animator = GetComponent<Animator> ();

			// When set, this object gets its own copy of the filter's mesh.
			if (instantiateMeshFilter) 
			{
				MeshFilter filter = GetComponent<MeshFilter> ();
				filter.mesh = Instantiate (filter.mesh);
			}
		}

	    #region Temporíja
	    private void clickMacaque()
	    {
	        if (_animating)
	            return;
	        _animating = true;
	        _animator.SetTrigger("animate");
	    	HAS2Voices.instance.playSecondaryVoice("85", ".mp3");

		    // The collider, when present, is switched off and is not turned back on here.
		    var collider = gameObject.GetComponent<BoxCollider2D> ();
		    if (collider) 
		    	collider.enabled = false;
	    }


		private void updateToFrameAnimator(int numFrame) {
			if (numFrame == 52) {
				AudioEngine.Sound ("Game/macaque1", "Monkey")		
						.SetFormat (AudioFormat.aif)
						.Play ();
			} else if (numFrame == 77) {
				_animating = false;
			}
		}
	    #endregion
	}
}
