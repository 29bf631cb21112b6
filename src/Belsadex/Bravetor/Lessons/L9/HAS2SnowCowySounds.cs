/*
 * Maps four reported animation frames of Cowy to clips: 99 Surprise, 537 NoNo, 623 Happy and 660
 * Claps. Surprise is WAV and the rest AIFF. Claps plays under the owner name "Cowy2" rather than
 * "Cowy", and other frames play nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class HAS2SnowCowySounds : MonoBehaviour
	{
	    #region Animator funcs

	    void updateToFrameAnimator(int frame)
	    {
			switch (frame) {
			case 99 : 
				AudioEngine.Sound("Animations/Cowy/Surprise", "Cowy")
					.SetFormat(AudioFormat.wav)
					.Play(true);
				break;
			case 623 :
				AudioEngine.Sound("Animations/Cowy/Happy", "Cowy")
					.SetFormat(AudioFormat.aif)
					.Play(true);
				break;
			case 660 : 
				AudioEngine.Sound("Animations/Cowy/Claps", "Cowy2")
					.SetFormat(AudioFormat.aif)
					.Play(true);
				break;
			case 537 :
				AudioEngine.Sound("Animations/Cowy/NoNo", "Cowy")
					.SetFormat(AudioFormat.aif)
					.Play(true);
				break;
			}
	    }

	    #endregion

	}
}
