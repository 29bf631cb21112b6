/*
 * Maps frames 289, 464 and 544 to Billy's NoNo, Happy and Fly sounds for the forest scene; other
 * frames play nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class HAS2ForestBillySounds : MonoBehaviour {

        void updateToFrameAnimator(int frame) {
            switch (frame) {
                case 544:
                    // Fly and NoNo pass an empty extension here; only Happy passes ".wav".
                    AudioEngine.Sound("Animations/Billy/Fly", "Billy", string.Empty).Play(false);
                    break;

                case 464:
                    AudioEngine.Sound("Animations/Billy/Happy", "Billy", ".wav").Play(false);
                    break;

                case 289:
                    AudioEngine.Sound("Animations/Billy/NoNo", "Billy", string.Empty).Play(false);
                    break;
            }

        }
    }
}
