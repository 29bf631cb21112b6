/*
 * Plays a character voice or sound effect when the animator reports certain frame numbers, using a
 * switch from frame number to clip. Most clips play once. Three are looped: the two "Happy" cases
 * and the "Shower" case. The shower and second "Happy" cases pass "showerSound" rather than "Lisa"
 * as the second argument and call Play(true) instead of Play(false).
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L12
{
    public class LisaSoundManagerMH4 : MonoBehaviour
    {
        private void updateToFrameAnimator(int numberOfFrame)
        {
            // Only the exact frame numbers listed match. Any other frame, including one skipped
            // between calls, plays nothing.
            switch (numberOfFrame)
            {
                case 89:
                    AudioEngine.Sound("Animations/Lisa/Shows", "Lisa", ".wav").Play(false);
                    break;
                case 648:
                    AudioEngine.Sound("Animations/Lisa/Happy", "Lisa", ".wav").Loop(true).Play(false);
                    break;
                case 789:
                    AudioEngine.Sound("Animations/Lisa/No", "Lisa", ".wav").Play(false);
                    break;
                case 1647:
                    AudioEngine.Sound("Animations/Shared/Fluffy", "Lisa", ".wav").Play(false);
                    break;
                case 1180:
                    AudioEngine.Sound("Animations/Shared/Rinse", "Lisa", ".wav").Play(false);
                    break;
                case 1272:
                    AudioEngine.Sound("Animations/Shared/Spit", "Lisa", ".wav").Play(false);
                    break;
                case 384:
                    AudioEngine.Sound("Animations/Lisa/Whistle", "Lisa", ".wav").Play(false);
                    break;
                case 527:
                    AudioEngine.Sound("Animations/Lisa/Hello", "Lisa", ".wav").Play(false);
                    break;
                case 1420:
                    AudioEngine.Sound("Animations/Lisa/Shower", "showerSound", ".wav").Loop(true).Play(true);
                    break;
                case 1319:
                    AudioEngine.Sound("Animations/Lisa/Happy", "showerSound", ".wav").Loop(true).Play(true);
                    break;
            }
        }
    }
}
