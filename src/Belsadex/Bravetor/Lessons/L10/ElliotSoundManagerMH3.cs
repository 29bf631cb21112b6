/*
 * Plays Elliot's sound effects in step with an animation: updateToFrameAnimator gets a frame
 * number and starts the clip mapped to it, while unlisted frames play nothing.
 */
using UnityEngine;
using DG.Tweening;
using Belsadex.Bravetor.Lessons;

namespace Belsadex.Bravetor.Lessons.L10
{
	public class ElliotSoundManagerMH3 : MonoBehaviour {

		void updateToFrameAnimator(int numberOfFrame)
		{
			switch(numberOfFrame)
			{
			case 1814:
				UtilSound.PlaySoundID ("Animations/Elliot/ShowUp","Elliot",".wav");
				break;
			case 1411:
				UtilSound.PlaySoundID ("Animations/Elliot/Happy","Elliot",".wav");
				break;
			case 1740:
				// Al hablar de la actividad dice no 
				UtilSound.PlaySoundID ("Animations/Elliot/No","Elliot",".wav");
				break;
			// Hello plays twice, at frames 847 and 2145.
			case 847:
			case 2145:
				UtilSound.PlaySoundID ("Animations/Elliot/Hello","Elliot",".wav");
				break;
			case 339:
				UtilSound.PlaySoundID ("Animations/Elliot/RoarBelly","Elliot",".wav");
				break;			
			// The same Step1 clip fires on three nearby frames, 46 and 48 frames apart.
			case 1825:
			case 1871:
			case 1919:
				UtilSound.PlaySoundID ("Animations/Elliot/Step1","Elliot",".wav");
				break;
			}
		}
	}
}
