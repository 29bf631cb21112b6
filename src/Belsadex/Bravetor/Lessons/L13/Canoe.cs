/*
 * Starts the animator's "animate" trigger when clicked while idle, and plays sounds at animator
 * frames chosen in the inspector through the three frame fields.
 */
using UnityEngine;

using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class Canoe : MonoBehaviour {
        private Animator _animator;

        public int frameSoundShowUp;
        public int frameSoundSmell;
        public int frameSoundHide;

        private void Awake () {
            _animator = GetComponent<Animator>();
        }

        private void click () {
            // Clicks count only while the base layer is in the "IDLE" state, so clicking
            // mid-animation does not retrigger it.
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
                return;
            _animator.SetTrigger("animate");
        }

        private void updateToFrameAnimator (int frame) {
            // Each check is independent, so if frameSoundSmell equals another frame field, both
            // sounds play on that frame.
            if (frame == frameSoundSmell)
                AudioEngine.Sound("Game/ardillaOlfatea", string.Empty, string.Empty).Play(false);

            if (frame == frameSoundShowUp || frame == frameSoundHide)
                AudioEngine.Sound("Game/ardillaSale", string.Empty, string.Empty).Play(false);
        }
    }
}
