/*
 * Plays a cuckoo sound at frame 30 of the owl's animation and hides the owl at frame 71 or 122.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class Owl : MonoBehaviour {

        void updateToFrameAnimator(int numFrame) {
            if (numFrame == 30) {
                AudioEngine.Sound("Game/cuckoo1", "cuckoo", ".wav").Play(false);
            } else if (numFrame == 122 ||
                    numFrame == 71) {
                // OwlsController calls SetActive(true) before each trigger, so a hidden owl can be
                // shown again.
                gameObject.SetActive(false);
            }
        }
    }
}
