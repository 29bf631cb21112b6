/*
 * Plays Lisa's animation sounds by frame number: updateToFrameAnimator maps certain frame values
 * to clips, frames 110 and 532 share one, and any other frame plays nothing.
 */
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L22
{
	public class LisaSoundManagerMH3 : MonoBehaviour
	{
		void updateToFrameAnimator(int numberOfFrame){
			switch (numberOfFrame) {
			case 89:
				AudioEngine.Sound("Animations/Lisa/Shows", "Lisa", string.Empty).SetFormat(AudioFormat.wav).Play();
				break;
			case 110:
			case 532:
				AudioEngine.Sound("Animations/Lisa/Hello", "Lisa", string.Empty).SetFormat(AudioFormat.wav).Play();
				break;
			case 880:
				// Loop(true) keeps this clip repeating; nothing here stops it.
				AudioEngine.Sound("Animations/Lisa/Happy", "Lisa", string.Empty).SetFormat(AudioFormat.wav).Loop(true).Play();
				break;
			case 382:
				AudioEngine.Sound("Animations/Lisa/Whistle", "Lisa", string.Empty).SetFormat(AudioFormat.wav).Play();
				break;
			case 1074:
				AudioEngine.Sound("Animations/Lisa/No", "Lisa", string.Empty).SetFormat(AudioFormat.wav).Play();
				break;
			}

		}
	}
}
