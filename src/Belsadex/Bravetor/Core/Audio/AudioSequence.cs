/*
 * Plays an ordered list of setups one after another under one shared priority. Play starts the
 * first entry; when that clip's Audio is destroyed, it calls Next to start the following one, and
 * after the last entry the sequence releases the engine's priority and stops. A voice sequence
 * registers with the engine and only one per id runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belsadex.Bravetor.Core.Audio
{
	public class AudioSequence {
		public AudioCategory type;
		public int priority;
		public string id;
		public List<AudioSetup> sequence;
		/// <summary>
		/// Index of the entry now playing; Play resets it to 0.
		/// </summary>
		public int currentAudio;
		/// <summary>
		/// Set by Stop and read by Audio.Destroy, which advances only while this is false.
		/// </summary>
		public bool stopped;
		
		public AudioSequence(string id, AudioCategory type) {
			this.id = id;
			this.type = type;
			this.sequence = new List<AudioSetup> ();
		}

		public AudioSequence Add(AudioSetup audio, float delay = 0) {
			// The first setup added sets the priority, and later ones are overwritten with it.
			if (this.sequence.Count == 0) {
				this.priority = audio.settings.priority;
			}
			audio.settings.priority = this.priority;
			// Replaces any delay the setup had; 0 plays at once, other values wait for DoDelays.
			audio.settings.delay = delay;
			audio.settings.sequence = this;

			this.sequence.Add (audio);
			return this;
		}

		public void Next() {
			this.currentAudio++;
			// Past the last entry, a priority still held is released before stopping.
			if (this.currentAudio < this.sequence.Count) {
				this.sequence[this.currentAudio].PlayDirect ();
			}
			else {
				if (priority >= AudioEngine.instance.currentPriority) {
					AudioEngine.instance.currentPriority = 0;
				}
				this.Stop();
			}
		}

		public AudioSequence Play() {
			if (this.sequence.Count > 0) {
				if (this.type == AudioCategory.voice){
					// Only one sequence per id runs. A second Play call returns the one already
					// running, where it is.
					var sequence = AudioEngine.instance.voiceSequences.Find(item => item.id == this.id);
					if (sequence != null) {
						return sequence;
					}

					// Equal priority stops voices of that priority, higher takes over, and lower
					// plays without changing it.
					if (this.priority == AudioEngine.instance.currentPriority) {
						AudioEngine.StopAllVoices (this.priority);
					}
					else if (this.priority > AudioEngine.instance.currentPriority) {
						AudioEngine.instance.currentPriority = this.priority;
					}

					AudioEngine.instance.voiceSequences.Add(this);
				}

				// Sound sequences skip registration and priority handling and start straight away.
				currentAudio = 0;
				this.sequence[currentAudio].PlayDirect ();
			}
			return this;
		}

		public void Stop() {
			stopped = true;
			for (int i= 0; i<this.sequence.Count;i++) {
				// Entries that never played have no source yet and are skipped.
				if (this.sequence[i].settings.source != null) {
					this.sequence [i].settings.source.Stop ();
				}
			}
			AudioEngine.instance.voiceSequences.Remove(this);
		}

		/// <summary>
		/// Adds clip lengths only, with no delays, and an entry whose clip can't be found adds -1.
		/// </summary>
		public float GetLength() {
			var length = 0f;
			
			this.sequence.ForEach(item => {
				length += item.GetLength();
			});
			
			return length;
		}
	}
}
