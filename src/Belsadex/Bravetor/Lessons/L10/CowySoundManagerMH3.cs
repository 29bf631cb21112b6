/*
 * Plays Cowy's sound effects in step with an animation: updateToFrameAnimator gets the current
 * frame number and starts a clip only on a few exact frames, ignoring all others.
 */
using UnityEngine;
using DG.Tweening;
using Belsadex.Bravetor.Lessons;

namespace Belsadex.Bravetor.Lessons.L10
{
	public class CowySoundManagerMH3 : MonoBehaviour {

		void updateToFrameAnimator(int numberOfFrame)
		{
			switch(numberOfFrame)
			{
			case 2:
				UtilSound.PlaySoundID ("Animations/Cowy/Shows","Cowy",".aif");
				break;
			case 612:
				// El hola de Cowy
				UtilSound.PlaySoundID ("Animations/Cowy/Hello","Cowy",".aif");
				break;
			case 763:
				UtilSound.PlaySoundID ("Animations/Cowy/Shake","Cowy",".aif");
				break;
			case 1130:
				// Aplaudiendo
				UtilSound.PlaySound ("Animations/Cowy/Clap",".aif");
				break;
			case 1096:
				UtilSound.PlaySound ("Animations/Cowy/Happy",".aif");
				break;
			case 1007:
				// Al hablar de la actividad dice no
				UtilSound.PlaySoundID ("Animations/Cowy/No","Cowy",".aif");
				break;
			}
		}
	}
}
