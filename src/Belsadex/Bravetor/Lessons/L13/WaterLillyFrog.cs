/*
 * Reveals the frog once: it stops the button animation, shows the frog and removes the collider so
 * later clicks miss, then plays sounds.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
	public class WaterLillyFrog : MonoBehaviour
	{
		public GameObject frog;

		void activateGameObject ()
		{
			GetComponent<AnimatedButton>().animationON = false;
			frog.SetActive(true);
			Destroy(GetComponent<Collider2D>());
			AudioEngine.Sound("Game/frog1" , "frog1" ,  ".wav" );
			HAS2Voices.instance.playSecondaryVoice("62" , ".mp3");
		}
	}
}
