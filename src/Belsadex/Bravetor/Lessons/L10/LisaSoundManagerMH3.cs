/*
 * Plays one of Lisa's clips on the "Lisa" sound ID when updateToFrameAnimator receives certain
 * frame numbers; frame 880 starts a looping clip, and any other frame number does nothing.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L10
{
    public class LisaSoundManagerMH3 : MonoBehaviour
    {
        void updateToFrameAnimator(int numberOfFrame)
        {
            switch (numberOfFrame)
            {
                case 89:
                    UtilSound.PlaySoundID("Animations/Lisa/Shows", "Lisa", ".wav");
                    break;
                case 110:
                // Frames 110 and 532 both play the same greeting clip.
                case 532:
                    UtilSound.PlaySoundID("Animations/Lisa/Hello", "Lisa", ".wav");
                    break;
                case 880:
                    UtilSound.PlaySoundIDLoop("Animations/Lisa/Happy", "Lisa", ".wav");
                    break;
                case 382:
                    UtilSound.PlaySoundID("Animations/Lisa/Whistle", "Lisa", ".wav");
                    break;
                case 1074:
                    UtilSound.PlaySoundID("Animations/Lisa/No", "Lisa", ".wav");
                    break;
            }
        }
    }
}
