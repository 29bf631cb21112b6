/*
 * Maps five animator frames to Elliot's sounds: 18 Happy, 356 NoNo, 470 Cactus, and 750 and 894
 * the two OutWater clips. Other frames play nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class HAS2ElliotSounds : MonoBehaviour {

        void updateToFrameAnimator(int frame) {
            // Every case passes the name "Elliot" and the ".wav" extension.
            switch (frame) {
                case 470:
                    AudioEngine.Sound("Animations/Elliot/Cactus", "Elliot", ".wav").Play(false);
                    break;

                case 18:
                    AudioEngine.Sound("Animations/Elliot/Happy", "Elliot", ".wav").Play(false);
                    break;

                case 356:
                    AudioEngine.Sound("Animations/Elliot/NoNo", "Elliot", ".wav").Play(false);
                    break;

                case 750:
                    AudioEngine.Sound("Animations/Elliot/OutWater1", "Elliot", ".wav").Play(false);
                    break;

                case 894:
                    AudioEngine.Sound("Animations/Elliot/OutWater2", "Elliot", ".wav").Play(false);
                    break;
            }
        

        }
    }
}
