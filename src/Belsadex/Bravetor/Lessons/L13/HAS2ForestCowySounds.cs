/*
 * Maps frames 534, 627, 660 and 802 to Cowy's NoNo, Happy, Claps and OutWater1 sounds for the
 * forest scene; other frames are ignored.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class HAS2ForestCowySounds : MonoBehaviour {

        void updateToFrameAnimator(int frame) {
            switch (frame) {
                case 627:
                    // Happy passes the name "Cowy2" and the rest pass "Cowy"; only OutWater1
                    // passes ".wav".
                    AudioEngine.Sound("Animations/Cowy/Happy", "Cowy2", string.Empty).Play(false);
                    break;
                case 802:
                    AudioEngine.Sound("Animations/Cowy/OutWater1", "Cowy", ".wav").Play(false);
                    break;

                case 660:
                    AudioEngine.Sound("Animations/Cowy/Claps", "Cowy", string.Empty).Play(false);
                    break;

                case 534:
                    AudioEngine.Sound("Animations/Cowy/NoNo", "Cowy", string.Empty).Play(false);
                    break;
            }
        }
    }
}
