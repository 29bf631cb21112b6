/*
 * Plays Bobby's sounds at frames reported by an animation: NoNo at 55, Happy at 173 and Snow at
 * 582; other frames play nothing.
 */
using UnityEngine;

using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class HAS2BobbySounds : MonoBehaviour
    {
        void updateToFrameAnimator(int frame)
        {
            switch (frame)
            {
                case 173:
                    AudioEngine.Sound("Animations/Bobby/Happy", "Bobby").SetFormat(AudioFormat.aif).Play();
                    break;

                case 55:
                    AudioEngine.Sound("Animations/Bobby/NoNo", "Bobby").SetFormat(AudioFormat.aif).Play();
                    break;

                case 582:
                    AudioEngine.Sound("Animations/Bobby/Snow", "Bobby").SetFormat(AudioFormat.wav).Play();
                    break;
            }
        }
    }
}
