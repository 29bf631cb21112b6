/*
 * Plays a Lisa clip when updateToFrameAnimator receives certain frame numbers; any other frame
 * plays nothing.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L19
{
    public class LisaSoundManagerMF2 : MonoBehaviour
    {
        private void updateToFrameAnimator(int numberOfFrame)
        {
            // All cases use sound ID "Lisa" at volume 0.8. Frame 1382 takes its clip from the
            // Animations/Cowy folder with an .aif extension, while the other cases use .wav.
            switch (numberOfFrame)
            {
                case 1382:
                    UtilSound.PlaySoundID("Animations/Cowy/Hello", "Lisa", ".aif", 0.8f);
                    break;
                case 880:
                case 1477:
                    UtilSound.PlaySoundID("Animations/Lisa/Happy", "Lisa", ".wav", 0.8f);
                    break;
                case 680:
                case 1236:
                    UtilSound.PlaySoundID("Animations/Lisa/Whistle", "Lisa", ".wav", 0.8f);
                    break;
                case 259:
                    UtilSound.PlaySoundID("Animations/Lisa/Surprise", "Lisa", ".wav", 0.8f);
                    break;
            }
        }
    }
}
