/*
 * Maps three reported animation frames of Lisa to WAV clips under "Lisa": 473 plays Happy, 616
 * NoNo and 753 Snow. Any other frame plays nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class HAS2SnowLisaSounds : MonoBehaviour
	{
	    #region Animator funcs

	    void updateToFrameAnimator(int frame)
	    {
			switch (frame) {
			case 473 :
				AudioEngine.Sound("Animations/Lisa/Happy", "Lisa")
					.SetFormat(AudioFormat.wav)
					.Play(true);
				break;
			case 753 : 
				AudioEngine.Sound("Animations/Lisa/Snow", "Lisa")
					.SetFormat(AudioFormat.wav)
					.Play(true);
				break;
			case 616 :
				AudioEngine.Sound("Animations/Lisa/NoNo", "Lisa")
					.SetFormat(AudioFormat.wav)
					.Play(true);
				break;
			}
	    }

	    #endregion
	}
}
