/*
 * Maps frames 18, 356, 438 and 580 to Elliot's Happy, NoNo and two OutWater sounds, all ".wav";
 * other frames play nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class HAS2ForestElliotSounds : MonoBehaviour {

        void updateToFrameAnimator(int frame) {
            switch (frame) {

                case 18:
                    AudioEngine.Sound("Animations/Elliot/Happy", "Elliot", ".wav").Play(false);
                    break;

                case 356:
                    AudioEngine.Sound("Animations/Elliot/NoNo", "Elliot", ".wav").Play(false);
                    break;

                // Here OutWater1 and OutWater2 fire at frames 438 and 580, not at the 750 and 894
                // used by HAS2ElliotSounds.
                case 438:
                    AudioEngine.Sound("Animations/Elliot/OutWater1", "Elliot", ".wav").Play(false);
                    break;

                case 580:
                    AudioEngine.Sound("Animations/Elliot/OutWater2", "Elliot", ".wav").Play(false);
                    break;
            }


        }
    }
}
