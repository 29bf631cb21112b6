/*
 * On click, asks HAS2Voices to play secondary voice "89" as mp3.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class Cabin : MonoBehaviour {
		#region Temporíja
		public void click(){
			HAS2Voices.instance.playSecondaryVoice("89", ".mp3", true);
		}
		#endregion
	}
}
