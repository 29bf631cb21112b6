/*
 * Plays Cowy's animation sounds on given frame numbers. updateToFrameAnimator maps each listed
 * frame to one clip; Clap and Happy go through PlaySound without the "Cowy" ID, the rest use
 * PlaySoundID with it. OpenMouth is played at two frames, 380 and 892, and unlisted frames play
 * nothing.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5 {
	public class CowySoundManagerMH1: MonoBehaviour {

		void updateToFrameAnimator(int numberOfFrame){

			switch (numberOfFrame)
			{
			// The cases are not in frame order; each frame number matches at most one clip.
			case 2:
                    UtilSound.PlaySoundID("Animations/Cowy/Shows", "Cowy");
				break;
			case 613:
                    UtilSound.PlaySoundID("Animations/Cowy/Hello", "Cowy");
				break;
			case 760:
                    UtilSound.PlaySoundID("Animations/Cowy/Shake", "Cowy");
				break;
			case 892:
                    UtilSound.PlaySoundID("Animations/Cowy/OpenMouth", "Cowy");
				break;
			case 1130:
                    UtilSound.PlaySound("Animations/Cowy/Clap");
				break;
			case 1093:
                    UtilSound.PlaySound("Animations/Cowy/Happy");
				break;
			case 1012:
                    UtilSound.PlaySoundID("Animations/Cowy/No", "Cowy");
				break;
			case 139:
                    UtilSound.PlaySoundID("Animations/Cowy/Disgusting", "Cowy", ".wav");
				break;
			case 380:
                    UtilSound.PlaySoundID("Animations/Cowy/OpenMouth", "Cowy");
				break;
			case 407:
                    UtilSound.PlaySoundID("Animations/Shared/Eat", "Cowy");
				break;
			case 504:
                    UtilSound.PlaySoundID("Animations/Shared/Burp", "Cowy");
				break;
			}
		}
	}
}
