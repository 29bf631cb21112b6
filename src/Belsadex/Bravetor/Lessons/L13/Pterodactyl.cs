/*
 * Replays the pterodactyl animation each time the object is enabled. It then reacts to reported
 * frame numbers: a sound at 20, scaring the owls under the same parent at 30, and deactivating
 * itself 1.2 seconds after 68.
 */
namespace Belsadex.Bravetor.Lessons.L13 {
    using UnityEngine;

    using Belsadex.Bravetor.Core.Audio;

    public class Pterodactyl : MonoBehaviour {
        private Animator _animator;

        private void Awake() {
            this._animator = this.GetComponent<Animator>();
        }

        private void Update() {
        }

        private void OnEnable() {
            // Awake has already run by now, so the cached animator is set; re-enabling after
            // disableObj replays the animation.
            this._animator.SetTrigger("animate");
        }

        private void updateToFrameAnimator(int numFrame) {
            if (numFrame == 20) {
                AudioEngine.Sound("Game/pterodactyl").Play();
            } else if (numFrame == 30) {
                this.transform.parent.GetComponent<OwlsController>().scaredOwls();
            } else if (numFrame == 68) {
                this.StartCoroutine(Common.functionWithDelay(this.disableObj, 1.2f));
            }
        }

        private void disableObj() {
            this.gameObject.SetActive(false);
        }
    }
}
