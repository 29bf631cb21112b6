/*
 * Maps frame 55 to Bobby's NoNo sound and frame 173 to Happy, both with an empty extension; other
 * frames play nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class HAS2ForestBobbySounds : MonoBehaviour {

        void updateToFrameAnimator(int frame) {
            switch (frame) {
                case 173:
                    AudioEngine.Sound("Animations/Bobby/Happy", "Bobby", string.Empty).Play(false);
                    break;

                case 55:
                    AudioEngine.Sound("Animations/Bobby/NoNo", "Bobby", string.Empty).Play(false);
                    break;
            }

        }
    }
}
