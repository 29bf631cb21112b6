/*
 * Plays Lisa's sound for an animation frame number; unlisted frames play nothing. Sounds use the
 * Lisa ID except the dance, which uses ID 1 that the radio stops when switched off. The happy and
 * sleeping sounds loop.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	public class LisaSoundManagerMH2 : MonoBehaviour
	{
		private void updateToFrameAnimator(int numberOfFrame)
		{
			switch (numberOfFrame)
			{
			case 233:
				UtilSound.PlaySoundID("Animations/Lisa/Whistle", "Lisa", ".wav", 1f);
				return;
			case 378:
				// Reuses Cowy's hello clip, played under Lisa's ID.
				UtilSound.PlaySoundID("Animations/Cowy/Hello", "Lisa", ".wav", 1f);
				return;
			case 730:
				UtilSound.PlaySoundIDLoop("Animations/Lisa/Happy", "Lisa", ".wav", 1f);
				return;
			// The remaining frames are 874 for No and 1040 for Yawn, and the inner switch covers
			// 1154, 1376 and 1700.
			default:
				if (numberOfFrame != 874)
				{
					if (numberOfFrame != 1040)
					{
						switch (numberOfFrame)
						{
						case 1154:
							UtilSound.PlaySoundIDLoop("Animations/Lisa/Sleeping", "Lisa", ".wav", 1f);
							return;
						case 1376:
							UtilSound.PlaySoundID("Animations/Lisa/Dance", "1", ".wav", 1f);
							return;
						case 1700:
							UtilSound.PlaySoundID("Animations/Lisa/OpenMouth", "Lisa", ".aif", 1f);
							return;
						default:
							return;
						}
					}
					else
					{
						UtilSound.PlaySoundID("Animations/Lisa/Yawn", "Lisa", ".aif", 1f);
					}
				}
				else
				{
					UtilSound.PlaySoundID("Animations/Lisa/No", "Lisa", ".wav", 1f);
				}
				return;
			}
		}
	}
}
