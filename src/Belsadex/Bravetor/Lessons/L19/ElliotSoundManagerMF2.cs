/*
 * Plays an Elliot voice clip when updateToFrameAnimator receives certain frame numbers; all other
 * frames play nothing.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L19
{
    public class ElliotSoundManagerMF2 : MonoBehaviour
    {
        private void updateToFrameAnimator(int numberOfFrame)
        {
            // Some frames share a clip, e.g. 1145 and 2217 both play Happy. Every case uses sound
            // ID "Elliot" at volume 0.8.
            switch (numberOfFrame)
            {
                case 1145:
                case 2217:
                    UtilSound.PlaySoundID("Animations/Elliot/Happy", "Elliot", ".wav", 0.8f);
                    break;
                case 522:
                case 2090:
                    UtilSound.PlaySoundID("Animations/Elliot/Hello", "Elliot", ".wav", 0.8f);
                    break;
                case 1593:
                    UtilSound.PlaySoundID("Animations/Elliot/RoarBelly", "Elliot", ".wav", 0.8f);
                    break;
                case 195:
                    UtilSound.PlaySoundID("Animations/Elliot/Surprise", "Elliot", ".wav", 0.8f);
                    break;
            }
        }
    }
}
