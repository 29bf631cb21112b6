/*
 * Maps two reported animation frames of Elliot to WAV clips under "Elliot": 962 plays Happy and
 * 1288 NoNo. Other frames play nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class HAS2SnowElliotSounds : MonoBehaviour
	{
	    #region Animator funcs

	    void updateToFrameAnimator(int frame)
	    {
			switch (frame) {
			case 962 :
				AudioEngine.Sound("Animations/Elliot/Happy", "Elliot")
					.SetFormat(AudioFormat.wav)
					.Play(true);
				break;
			case 1288 :
				AudioEngine.Sound("Animations/Elliot/NoNo", "Elliot")
					.SetFormat(AudioFormat.wav)
					.Play(true);
				break;
			}
	    }

	    #endregion

	}
}
