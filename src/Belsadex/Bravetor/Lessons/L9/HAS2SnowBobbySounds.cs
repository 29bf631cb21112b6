/*
 * Maps three reported animation frames of Bobby to clips owned by "Bobby": 55 plays NoNo, 173
 * Happy and 235 Snow. The last is WAV and the others AIFF, and any other frame plays nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class HAS2SnowBobbySounds : MonoBehaviour
	{
	    #region Animator funcs

	    void updateToFrameAnimator(int frame)
	    {
			switch (frame) {
			case 173: 
				AudioEngine.Sound("Animations/Bobby/Happy", "Bobby")
		            .SetFormat(AudioFormat.aif)
					.Play(true);
				break;
			case 55 :
				AudioEngine.Sound("Animations/Bobby/NoNo", "Bobby")
		            .SetFormat(AudioFormat.aif)
					.Play(true);
				break;
			case 235 :
				AudioEngine.Sound("Animations/Bobby/Snow", "Bobby")
			    .SetFormat(AudioFormat.wav)
				.Play(true);	
				break;
			}
	    }
	    #endregion

	}
}
