/*
 * Plays the frog animation and voice on click. The animator frame callback plays a croak at frame
 * 49 and re-allows clicks at frame 75.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class Frog : MonoBehaviour
    {
        private Animator _animator;
        private bool animating;

        private void Awake() {
            _animator = GetComponent<Animator>();
        }

        private void Start() {
            // Starting as true blocks clicks until the first call with frame 75 arrives.
            animating = true;
        }

        void clickFrog()
        {
            // While a run is under way, further clicks are dropped, so the trigger fires once per
            // animation.
            if (animating)
                return;

            animating = true;

            _animator.SetTrigger("animate");

            HAS2Voices.instance.playSecondaryVoice("67", ".mp3", false);
        }

        void updateToFrameAnimator(int numFrame) {
            if (numFrame == 49)
                AudioEngine.Sound("Game/frog2", "frog2", ".wav").SetVolume(25).Play(false);
            if(numFrame == 75)
                animating = false;
        }
    }
}
