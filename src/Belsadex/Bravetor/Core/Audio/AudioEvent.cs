namespace Belsadex.Bravetor.Core.Audio
{
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections.Generic;


	/** Placed on GameObject level, component for button - to handle GUI and Touch Input */
	public class AudioEvent : MonoBehaviour {
		/// <summary>
		/// Inspector data for one clip. The format defaults to aif.
		/// </summary>
		[System.Serializable]
		public class AudioEventData {
			public UnityEngine.AudioType type;
			public string path;
			public int priority;
			public int reduceVolume;
			public bool loop;
			public AudioFormat format = AudioFormat.aif;
		}
		
		public List<AudioEventData> audioData = new List<AudioEventData>();
		
		
		/** Function used for onClick in Unity inspector */
		public void OnClick() {
			// The loop body is empty, so a click currently plays nothing.
			for (int i=0;i<this.audioData.Count;i++) {
			}
		}
	}
}
