/*
 * Maps animator frames to Cowy's sounds. Frames not listed play nothing, and several frames reuse
 * the same clip.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class HAS2CowySounds : MonoBehaviour {

        void updateToFrameAnimator(int frame) {
            switch (frame) {
                // Happy plays at frames 172, 840 and 841. Frames 172 and 841 pass the name "Cowy2"
                // while 840 passes "Cowy"; this is the same kind of name ToothbrushListener passes
                // to GetSound and StopSound.
                case 841:
                    AudioEngine.Sound("Animations/Cowy/Happy", "Cowy2", string.Empty).Play(false);
                    break;

                // Stacked cases share one body, so frames 91 and 626 both play NoNo, and frame
                // 1084 plays it as well.
                case 91:
                case 626:
                    AudioEngine.Sound("Animations/Cowy/NoNo", "Cowy", string.Empty).Play(false);
                    break;

                case 541:
                    AudioEngine.Sound("Animations/Cowy/OutWater1", "Cowy", string.Empty).Play(false);
                    break;

                // Only Surprise passes ".wav"; every other case here passes an empty extension.
                case 9:
                    AudioEngine.Sound("Animations/Cowy/Surprise", "Cowy", ".wav").Play(false);
                    break;

                case 840:
                    AudioEngine.Sound("Animations/Cowy/Happy", "Cowy", string.Empty).Play(false);
                    break;

                case 213:
                    AudioEngine.Sound("Animations/Cowy/Claps", "Cowy", string.Empty).Play(false);
                    break;

                case 172:
                    AudioEngine.Sound("Animations/Cowy/Happy", "Cowy2", string.Empty).Play(false);
                    break;

                case 1084:
                    AudioEngine.Sound("Animations/Cowy/NoNo", "Cowy", string.Empty).Play(false);
                    break;
            }            
        }
    }
}
