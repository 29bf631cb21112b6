/*
 * Maps frames 13, 202 and 556 to Lisa's Happy, NoNo and Snow sounds from the Characters folder,
 * each with an empty extension; other frames are ignored.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class LisaSounds : MonoBehaviour {

        void updateToFrameAnimator(int frame) {
            switch (frame) {
                case 13:
                    AudioEngine.Sound("Characters/Lisa/Happy", "Lisa", string.Empty).Play(false);
                    break;

                case 556:
                    AudioEngine.Sound("Characters/Lisa/Snow", "Lisa", string.Empty).Play(false);
                    break;

                case 202:
                    AudioEngine.Sound("Characters/Lisa/NoNo", "Lisa", string.Empty).Play(false);
                    break;
            }

        }
    }
}
