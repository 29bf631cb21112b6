/*
 * Plays secondary voice clip "70" (.mp3) when click runs, and exposes a ScrollCamera field.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class Reeds : MonoBehaviour
    {
        public ScrollCamera scrollCamera;

        void click () {
			HAS2Voices.instance.playSecondaryVoice("70" , ".mp3");
		}
    }
}
