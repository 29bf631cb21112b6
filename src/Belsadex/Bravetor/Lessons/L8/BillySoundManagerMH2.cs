/*
 * Plays Billy's sound for an animation frame number; unlisted frames play nothing. Sounds run
 * under the Billy ID, except the dance, which uses the All ID that the radio stops when switched
 * off.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	public class BillySoundManagerMH2 : MonoBehaviour
	{
		private void updateToFrameAnimator(int numberOfFrame)
		{
			switch (numberOfFrame)
			{
			case 174:
				UtilSound.PlaySoundID("Animations/Billy/Whistle", "Billy", ".aif", 1f);
				return;
			case 324:
				UtilSound.PlaySoundID("Animations/Billy/OpenMouth", "Billy", ".aif", 1f);
				return;
			case 478:
				UtilSound.PlaySoundID("Animations/Billy/No", "Billy", ".aif", 1f);
				return;
			case 675:
				UtilSound.PlaySoundID("Animations/Shared/Eat", "Billy", ".aif", 1f);
				return;
			case 830:
				UtilSound.PlaySoundID("Animations/Billy/Happy", "Billy", ".wav", 1f);
				return;
			case 1453:
				// The sleeping sound loops until stopped by its ID.
				UtilSound.PlaySoundIDLoop("Animations/Billy/Sleeping", "Billy", ".wav", 1f);
				return;
			case 1487:
				UtilSound.PlaySoundID("Animations/Billy/Dance", "All", ".aif", 1f);
				return;
			default:
				return;
			}
		}
	}
}
