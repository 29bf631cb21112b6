/*
 * Maps animator frame numbers to Billy's sounds; any frame not listed plays nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class HAS2BillySounds : MonoBehaviour {

        void updateToFrameAnimator(int frame) {
            // Cases are keyed by frame, not listed in order: frame 2 plays Fly, 10 NoNo, 192 Happy
            // and 372 Cactus. Extensions differ per clip (.wav or .aif).
            switch (frame) {
                case 372:
                    AudioEngine.Sound("Animations/Billy/Cactus", "Billy", ".wav").Play(false);
                    break;

                case 2:
                    AudioEngine.Sound("Animations/Billy/Fly", "Billy", ".aif").Play(false);
                    break;

                case 192:
                    AudioEngine.Sound("Animations/Billy/Happy", "Billy", ".wav").Play(false);
                    break;

                case 10:
                    AudioEngine.Sound("Animations/Billy/NoNo", "Billy", ".aif").Play(false);
                    break;
            }

        }
    }
}
