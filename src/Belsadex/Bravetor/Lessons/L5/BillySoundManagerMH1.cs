/*
 * Plays Billy's animation sounds on given frame numbers. updateToFrameAnimator maps each listed
 * frame to one clip played with the "Billy" ID; Happy and Disgusting are loaded as .wav, and every
 * other frame number plays nothing.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5 {
	public class BillySoundManagerMH1: MonoBehaviour {

		void updateToFrameAnimator(int numberOfFrame){

			// The cases are not in frame order, and a frame number that never reaches this method
			// never plays its sound.
			switch (numberOfFrame)
			{
			case 18:
                    UtilSound.PlaySoundID("Animations/Billy/Fly", "Billy");
				break;
			case 352:
                    UtilSound.PlaySoundID("Animations/Billy/Whistle", "Billy");
				break;
			case 500:
                    UtilSound.PlaySoundID("Animations/Billy/OpenMouth", "Billy");
				break;
			case 658:
                    UtilSound.PlaySoundID("Animations/Billy/No", "Billy");
				break;
			case 998:
                    UtilSound.PlaySoundID("Animations/Billy/Happy", "Billy", ".wav");
				break;
			case 520:
                    UtilSound.PlaySoundID("Animations/Shared/Eat", "Billy");
				break;
			case 852:
                    UtilSound.PlaySoundID("Animations/Billy/Disgusting", "Billy", ".wav");
				break;
			case 624:
                    UtilSound.PlaySoundID("Animations/Shared/Burp", "Billy");
				break;
			case 582:
                    UtilSound.PlaySoundID("Animations/Shared/Hmm", "Billy");
				break;
			}
		}
	}
}
