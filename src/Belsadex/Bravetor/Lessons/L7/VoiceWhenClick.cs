/*
 * Plays the voice clip named clipName, as a .wav, when click runs.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L7 
{
public class VoiceWhenClick : MonoBehaviour {
	
	public string clipName;
	
	void click () {
		HAS2Voices.instance.playSecondaryVoice(clipName, ".wav");
	}
}
}
