/*
 * Maps three reported animation frames of Billy to clips under the owner "Billy": 197 plays Fly,
 * 273 NoNo and 446 Happy, each in its own format. Every other frame plays nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class HAS2SnowBillySounds : MonoBehaviour
	{
	    #region Animator funcs

	    void updateToFrameAnimator(int frame)
	    {
			switch (frame) {
			case 197 :
				AudioEngine.Sound("Animations/Billy/Fly", "Billy")
				    .SetFormat(AudioFormat.aif)
					.Play(true);
				break;
			case 446 : 
				AudioEngine.Sound("Animations/Billy/Happy", "Billy")
				    .SetFormat(AudioFormat.wav)
					.Play(true);
				break;
			case 273 : 
				AudioEngine.Sound("Animations/Billy/NoNo", "Billy")
				    .SetFormat(AudioFormat.aif)
					.Play(true);
				break;
			}
	    }

	    #endregion

	}
}
