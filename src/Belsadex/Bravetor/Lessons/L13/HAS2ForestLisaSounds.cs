/*
 * Maps frame 490 to Lisa's Happy sound and frame 618 to NoNo, both ".wav"; any other frame plays
 * nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class HAS2ForestLisaSounds : MonoBehaviour {

        void updateToFrameAnimator(int frame) {
            switch (frame) {
                case 490:
                    AudioEngine.Sound("Animations/Lisa/Happy", "Lisa", ".wav").Play(false);
                    break;

                case 618:
                    AudioEngine.Sound("Animations/Lisa/NoNo", "Lisa", ".wav").Play(false);
                    break;
            }


        }
    }
}
