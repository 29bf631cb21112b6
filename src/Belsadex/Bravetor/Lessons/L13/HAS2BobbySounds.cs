/*
 * Maps animator frames 55, 173 and 582 to Bobby's NoNo, Happy and Snow sounds; other frames play
 * nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class HAS2BobbySounds : MonoBehaviour {

        void updateToFrameAnimator(int frame) {
            switch (frame) {
                case 173:
                    // Happy and NoNo pass an empty extension, while Snow passes ".wav".
                    AudioEngine.Sound("Animations/Bobby/Happy", "Bobby", string.Empty).Play(false);
                    break;

                case 55:
                    AudioEngine.Sound("Animations/Bobby/NoNo", "Bobby", string.Empty).Play(false);
                    break;

                case 582:
                    AudioEngine.Sound("Animations/Bobby/Snow", "Bobby", ".wav").Play(false);
                    break;
            }

        }
    }
}
