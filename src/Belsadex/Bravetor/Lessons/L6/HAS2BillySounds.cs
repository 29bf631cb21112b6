/*
 * Plays Billy's sounds at frames reported by an animation: Fly at 2, NoNo at 10, Happy at 192 and
 * Cactus at 372, with the wav or aif format set per clip; other frames play nothing.
 */
using UnityEngine;

using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class HAS2BillySounds : MonoBehaviour
    {
        void updateToFrameAnimator(int frame)
        {
            switch (frame)
            {
                case 372:
                    AudioEngine.Sound("Animations/Billy/Cactus", "Billy").SetFormat(AudioFormat.wav).Play();
                    break;

                case 2:
                    AudioEngine.Sound("Animations/Billy/Fly", "Billy").SetFormat(AudioFormat.aif).Play();
                    break;

                case 192:
                    AudioEngine.Sound("Animations/Billy/Happy", "Billy").SetFormat(AudioFormat.wav).Play();
                    break;

                case 10:
                    AudioEngine.Sound("Animations/Billy/NoNo", "Billy").SetFormat(AudioFormat.aif).Play();
                    break;
            }
        }
    }
}
