/*
 * On click, asks HAS2Voices to play secondary voice "90" as mp3.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class Igloo : MonoBehaviour {
		#region Temporíja
		public void click(){
			HAS2Voices.instance.playSecondaryVoice("90", ".mp3", true);
		}
		#endregion
	}
}
