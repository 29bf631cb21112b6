/*
 * Plays secondary voice clip "70" (.mp3) when click runs.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class ReedLake : MonoBehaviour
    {
        void click () {
			HAS2Voices.instance.playSecondaryVoice("70" , ".mp3");
		}
    }
}
