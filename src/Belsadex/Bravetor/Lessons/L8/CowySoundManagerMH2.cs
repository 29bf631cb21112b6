/*
 * Plays Cowy's sound for an animation frame number; unlisted frames play nothing. Most sounds use
 * the Cowy ID and the sleeping sound loops. The dance uses the All ID, which the radio stops when
 * switched off.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	public class CowySoundManagerMH2 : MonoBehaviour
	{
		private void updateToFrameAnimator(int numberOfFrame)
		{
			switch (numberOfFrame)
			{
			case 300:
				UtilSound.PlaySoundID("Animations/Cowy/Yawn", "Cowy", ".wav", 1f);
				return;
			case 384:
				UtilSound.PlaySoundID("Animations/Cowy/GettingSleep", "Cowy", ".wav", 1f);
				return;
			case 516:
				UtilSound.PlaySoundIDLoop("Animations/Cowy/Sleeping", "Cowy", ".wav", 1f);
				return;
			case 818:
				UtilSound.PlaySoundID("Animations/Cowy/OpenMouth", "Cowy", ".aif", 1f);
				return;
			case 851:
				UtilSound.PlaySoundID("Animations/Cowy/Surprise", "Cowy", ".aif", 1f);
				return;
			case 1041:
				UtilSound.PlaySoundID("Animations/Cowy/Hello", "Cowy", ".aif", 1f);
				return;
			case 1200:
				UtilSound.PlaySoundID("Animations/Cowy/Shake", "Cowy", ".aif", 1f);
				return;
			case 1432:
				UtilSound.PlaySoundID("Animations/Cowy/No", "Cowy", ".aif", 1f);
				return;
			case 1525:
				// Happy and clap are played without an ID, unlike the rest.
				UtilSound.PlaySound("Animations/Cowy/Happy", ".aif", 1f);
				return;
			case 1570:
				UtilSound.PlaySound("Animations/Cowy/Clap", ".aif", 1f);
				return;
			case 1639:
				UtilSound.PlaySoundID("Animations/Cowy/Dance", "All", ".aif", 1f);
				return;
			default:
				return;
			}
		}
	}
}
