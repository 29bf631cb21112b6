/*
 * Plays a Billy sound effect for four specific frame numbers and ignores every other value.
 */
using UnityEngine;
using Belsadex.Bravetor.Lessons;

namespace Belsadex.Bravetor.Lessons.L10
{
	public class BillySoundManagerMH3 : MonoBehaviour {

        private void updateToFrameAnimator(int numberOfFrame)
        {
            switch (numberOfFrame)
            {
                case 18://EVEnt_Fly
                    UtilSound.PlaySoundID("Animations/Billy/Fly", "Billy", ".aif", 1);
                    break;
                case 352://EVEnt_Whistle
                      UtilSound.PlaySoundID("Animations/Billy/Whistle", "Billy", ".aif", 1);
                    break;
                case 658://EVEnt_No
                       UtilSound.PlaySoundID("Animations/Billy/No", "Billy", ".aif", 1);
                    break;
                case 998://EVEnt_Happy_NoVoice
                      // The happy clip is loaded as .wav, unlike the three .aif clips above.
                      UtilSound.PlaySoundID("Animations/Billy/Happy", "Billy", ".wav", 1);
                    break;
            }

        }
    }
}
