/*
 * Maps animation frame numbers to sound clips, all played under the sound ID "Lisa", some once and
 * some as loops; frame numbers not listed play nothing.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
    public class LisaSoundManagerMH1 : MonoBehaviour
    {
        /// <summary>
        /// Each case is an exact match on the frame number, so a clip plays only when the method
        /// gets precisely that value; the cases are not in numeric order.
        /// </summary>
        private void updateToFrameAnimator(int numberOfFrame)
        {
            switch (numberOfFrame)
            {
                case 89:
                    UtilSound.PlaySoundID("Animations/Lisa/Shows", "Lisa", ".wav", 1f);
                    break;
                case 110:
                    // This frame takes its clip from the Cowy folder and not from the Lisa folder.
                    UtilSound.PlaySoundID("Animations/Cowy/Hello", "Lisa", ".aif", 1f);
                    break;
                case 880:
                    // Frames 880 and 2504 both loop the Happy clip, with the .wav and the .aif
                    // extension respectively.
                    UtilSound.PlaySoundIDLoop("Animations/Lisa/Happy", "Lisa", ".wav", 1f);
                    break;
                case 1031:
                    UtilSound.PlaySoundID("Animations/Lisa/No", "Lisa", ".wav", 1f);
                    break;
                case 1220:
                    UtilSound.PlaySoundID("Animations/Lisa/OpenMouth", "Lisa", ".aif", 1f);
                    break;
                case 1232:
                    UtilSound.PlaySoundID("Animations/Lisa/Eat", "Lisa", ".wav", 1f);
                    break;
                case 1397:
                    // The burp clip comes from the Shared folder.
                    UtilSound.PlaySoundID("Animations/Shared/Burp", "Lisa", ".aif", 1f);
                    break;
                case 384:
                    UtilSound.PlaySoundID("Animations/Lisa/Whistle", "Lisa", ".wav", 1f);
                    break;
                case 527:
                    UtilSound.PlaySoundID("Animations/Lisa/Hello", "Lisa", ".wav", 1f);
                    break;
                case 684:
                    UtilSound.PlaySoundID("Animations/Lisa/Disgusting", "Lisa", ".wav", 1f);
                    break;
                case 2504:
                    UtilSound.PlaySoundIDLoop("Animations/Lisa/Happy", "Lisa", ".aif", 1f);
                    break;
                case 829:
                    UtilSound.PlaySoundID("Animations/Lisa/Disgusting2", "Lisa", ".wav", 1f);
                    break;   
            }
        }
    }
}
