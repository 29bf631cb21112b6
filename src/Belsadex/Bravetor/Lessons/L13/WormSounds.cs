/*
 * Plays worm sound effects keyed to reported animation frames. Below frame 141, it repeats a
 * climbing sound whenever the accumulated timer reaches 0.5 s. At fixed later frames, it plays
 * one-shot cocoon and butterfly sounds.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{ 
	public class WormSounds :MonoBehaviour
	{
        float timer;

	    void updateToFrameAnimator(int frame){
			// timer grows by the frame time on each report, so the climb sound depends on how
			// often frames are reported.
			timer += Time.deltaTime;
			if (frame <141 && timer >= 0.5f ){
				UtilSound.PlaySoundID ("Game/Worm/Climb", "worm", ".aif", 0.1f);
				timer = 0;
			}
	        switch (frame){
	            case 176:
						AudioEngine.Sound("Game/Worm/KnitCocoon" , "" , ".aiff").Play();
						break;
					// Frames 244 and 257 both play the cocoon beat.
					case 244:
					case 257:
						AudioEngine.Sound("Game/Worm/CocoonBeat").Play();
						break;
					case 277:
						AudioEngine.Sound("Game/Worm/OpenCocoon").Play();
						break;
					case 287:
						AudioEngine.Sound("Game/Worm/Butterfly").Play();
	            	break;
	       }
		}
	}
}
