/*
 * On click while the animator is idle, triggers the animation and plays a cuckoo sound. Clicks
 * during the animation are ignored, so they cannot restart it mid-run.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class PineCuco : MonoBehaviour {
        private Animator _animator;

        private void Awake() {
            _animator = GetComponent<Animator>();
        }

        void click() {
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
                return;
            _animator.SetTrigger("animate");

            AudioEngine.Sound("Game/Cucko", "cucko", ".mp3").Play(false);
        }
    }
}
