/*
 * Plays Elliot's sound for an animation frame number; unlisted frames play nothing. Most sounds
 * use the Elliot ID, and the sleeping sound loops.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	public class ElliotSoundManagerMH2 : MonoBehaviour
	{
		private void updateToFrameAnimator(int numberOfFrame)
		{
			switch (numberOfFrame)
			{
			case 339:
				UtilSound.PlaySoundID("Animations/Elliot/RoarBelly", "Elliot", ".wav", 1f);
				return;
			case 842:
				UtilSound.PlaySoundID("Animations/Elliot/Hello", "Elliot", ".wav", 1f);
				return;
			case 963:
				UtilSound.PlaySoundID("Animations/Elliot/OpenMouth", "Elliot", ".wav", 1f);
				return;
			case 1393:
				UtilSound.PlaySoundID("Animations/Elliot/GettingSleep", "Elliot", ".wav", 1f);
				return;
			case 1479:
				UtilSound.PlaySoundIDLoop("Animations/Elliot/Sleeping", "Elliot", ".wav", 1f);
				return;
			case 1696:
				UtilSound.PlaySoundID("Animations/Elliot/WakingUp", "Elliot", ".wav", 1f);
				return;
			case 1755:
				UtilSound.PlaySoundID("Animations/Elliot/Happy", "Elliot", ".wav", 1f);
				return;
			case 2065:
				UtilSound.PlaySoundID("Animations/Elliot/No", "Elliot", ".wav", 1f);
				return;
			case 2170:
				// Dance music and dance go under IDs 2 and 1, which the radio stops when switched
				// off.
				UtilSound.PlaySoundID("Animations/Elliot/DanceMusic", "2", ".wav", 1f);
				return;
			case 2296:
				UtilSound.PlaySoundID("Animations/Elliot/Dance", "1", ".wav", 1f);
				return;
			default:
				return;
			}
		}
	}
}
