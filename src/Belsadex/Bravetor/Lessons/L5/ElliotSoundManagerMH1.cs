/*
 * Plays one Elliot sound effect for each of a fixed set of animation frame numbers. Frame numbers
 * without a case play nothing, and three frames share the Step1 clip.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
	public class ElliotSoundManagerMH1 : MonoBehaviour {

		
		private void updateToFrameAnimator(int numberOfFrame)
		{
			// Every call passes the sound ID "Elliot", the .wav extension and 1f as its last
			// argument; only the clip path changes.
			switch(numberOfFrame)
			{
				case 2307: UtilSound.PlaySoundID("Animations/Elliot/ShowUp","Elliot", ".wav", 1f); break;
				case 1148: UtilSound.PlaySoundID("Animations/Elliot/Burp","Elliot", ".wav", 1f); break;
				case 1401: UtilSound.PlaySoundID("Animations/Elliot/Happy","Elliot", ".wav", 1f); break;
				case 1733: UtilSound.PlaySoundID("Animations/Elliot/No","Elliot", ".wav", 1f); break;
				case 1015: UtilSound.PlaySoundID("Animations/Elliot/Eat","Elliot", ".wav", 1f); break;
				case 1249: UtilSound.PlaySoundID("Animations/Elliot/Disgusting","Elliot", ".wav", 1f); break;
				case 2130: UtilSound.PlaySoundID("Animations/Elliot/Hello","Elliot", ".wav", 1f); break;
				case 339:  UtilSound.PlaySoundID("Animations/Elliot/RoarBelly","Elliot", ".wav", 1f); break; 
				case 963:  UtilSound.PlaySoundID("Animations/Elliot/OpenMouth","Elliot", ".wav", 1f); break; 

				case 1822:
				case 1868:
				case 1916: UtilSound.PlaySoundID("Animations/Elliot/Step1","Elliot", ".wav", 1f); break; 
			}
		}
	}

}
