/*
 * Plays an AIFF sound clip from the given path, with this GameObject's name as its owner.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

public class AudioAnimation : MonoBehaviour {
	private void Play (string audioPath) {
		AudioEngine.Sound (audioPath, gameObject.name)
				.SetFormat (AudioFormat.aif)
				.Play ();
	}

	private void OnDisable () {
	}
}
