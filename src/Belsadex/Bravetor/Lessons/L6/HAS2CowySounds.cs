/*
 * Plays Cowy's sounds at frames reported by an animation; only the Surprise clip sets a format,
 * and the other calls set none.
 */
using UnityEngine;

using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L6
{
	public class HAS2CowySounds : MonoBehaviour
	{
		void updateToFrameAnimator (int frame)
		{
			switch (frame)
			{
				// Happy plays with "Cowy2" as the second argument at frames 172, 626 and 841, but
				// with "Cowy" at frame 840.
				case 841:
				case 626:
					AudioEngine.Sound ("Animations/Cowy/Happy", "Cowy2").Play ();
					break;

				case 91:
					AudioEngine.Sound ("Animations/Cowy/NoNo", "Cowy").Play ();
					break;
					
				case 541:
					AudioEngine.Sound ("Animations/Cowy/OutWater1", "Cowy").Play ();
					break;
				
				case 9:
					AudioEngine.Sound ("Animations/Cowy/Surprise", "Cowy").SetFormat (AudioFormat.wav).Play ();
					break;

				case 840:
					AudioEngine.Sound ("Animations/Cowy/Happy", "Cowy").Play ();
					break;
					
				case 213:
					AudioEngine.Sound ("Animations/Cowy/Claps", "Cowy").Play ();
					break;
					
				case 172:
					AudioEngine.Sound ("Animations/Cowy/Happy", "Cowy2").Play ();
					break;
					
				case 1084:
					AudioEngine.Sound ("Animations/Cowy/NoNo", "Cowy").Play ();
					break;
			}
		}
	}
}
