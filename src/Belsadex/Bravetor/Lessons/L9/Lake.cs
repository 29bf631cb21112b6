/*
 * On click, asks HAS2Voices to play secondary voice "94" as mp3.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class Lake : MonoBehaviour {
		#region Temporíja
		public void click() {
			HAS2Voices.instance.playSecondaryVoice("94", ".mp3", true);
		}
		#endregion
	}
}
