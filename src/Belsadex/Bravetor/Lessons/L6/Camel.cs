/*
 * Plays the camel animation on click, one run at a time, and reacts to frames the animation
 * reports: a sound at 175, four createShit calls at 290 and the end of the run at 334.
 */
using UnityEngine;

using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class Camel : MonoBehaviour
    {
        Animator _animator;
        bool _animating;
        public CamelShit shit;

        void Awake()
        {
            _animator = this.GetComponent<Animator>();
        }

        void click()
        {
            // Clicks are ignored until frame 334 clears _animating.
            if (_animating) return;

            _animating = true;

            _animator.SetTrigger("animate");

            HAS2Voices.instance.playSecondaryVoice("112");
        }

        void updateToFrameAnimator(int numFrame)
        {
            if (numFrame == 175)
            {
                AudioEngine.Sound("Game/camel", "Camel").SetFormat(AudioFormat.aif).Play();
            }
            else if (numFrame == 290)
            {
                shit.createShit();
                shit.createShit();
                shit.createShit();
                shit.createShit();
            }
            else if (numFrame == 334)
            {
                _animating = false;
            }
        }
    }
}
