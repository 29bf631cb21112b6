/*
 * Plays the skull animation on click, one run at a time; reported frames play the skull sound at 5
 * and allow the next click at 190.
 */
using UnityEngine;

using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class DesertSkull : MonoBehaviour
    {

        Animator _animator;
        bool _animating;

        void Awake()
        {
            _animator = this.GetComponent<Animator>();
        }

        void click()
        {
            if (_animating) return;

            _animating = true;

            _animator.SetTrigger("animate");
        }

        void updateToFrameAnimator(int numFrame)
        {
            if (numFrame == 5)
            {
                AudioEngine.Sound("Game/skull", "Skull").SetFormat(AudioFormat.aif).Play();
            }
            else if (numFrame == 190)
            {
                _animating = false;
            }
        }
    }
}
