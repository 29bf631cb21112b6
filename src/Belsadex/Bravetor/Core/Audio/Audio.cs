/*
 * Wraps one playing clip, holding a copy of its setup's settings, and gives chainable volume calls
 * plus pause, resume, stop and teardown. AudioEngine drives it each frame through the volume calls
 * and its two timers, and Destroy unregisters it and hands control to its sequence or releases the
 * engine's priority.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Core.Audio
{
	/** Main Audio Class. It will have a reference to AudioObject and wraps all set/get methods */
	[System.Serializable]
	public class Audio {
		public AudioSetup.Settings settings;
		/// <summary>
		/// Advanced by AudioEngine.DoAutoDestroy while not paused; the audio is destroyed once this
		/// reaches clip length plus delay.
		/// </summary>
		public float timePassed = 0f;
		/// <summary>
		/// Advanced by AudioEngine.DoDelays while not paused; a delayed clip starts on the frame
		/// this crosses the delay.
		/// </summary>
		public float delayPassed = 0f;

		public Audio (AudioSetup setup) {
			this.timePassed = 0;
			this.delayPassed = 0;
			// Settings is a struct, so this copies it: later paused or clipVolume changes stay
			// here, while source, gameObject and sequence still point at the same objects.
			this.settings = setup.settings;
		}

		public Audio SetVolume(float volume) {
			this.settings.clipVolume = volume;
			// clipVolume is on a 0 to 100 scale, so 75 gives a source volume of 0.75.
			this.settings.source.volume = this.settings.clipVolume / 100;
			return this;
		}

		public Audio RestoreVolume() {
			// Called every frame, this moves the volume up by one full unit per second of
			// deltaTime, clamped between reduceVolume/100 and clipVolume/100: from 0.25 to 0.75
			// takes half a second.
			this.settings.source.volume = Mathf.Clamp (this.settings.source.volume+Time.deltaTime, this.settings.reduceVolume / 100, this.settings.clipVolume / 100);
			return this;
		}

		public Audio ReduceVolume() {
			this.settings.source.volume = Mathf.Clamp (this.settings.source.volume-Time.deltaTime, this.settings.reduceVolume / 100, this.settings.clipVolume / 100);;
			return this;
		}

		/// <summary>
		/// With _override, only an audio whose own paused flag is false is unpaused, so one paused
		/// on its own stays paused.
		/// </summary>
		public void Resume(bool _override = false) {
			if (this.settings.source != null) {
				if (_override && this.settings.paused == false) {
					this.settings.source.UnPause();	
				}
				else if (!_override) {
					this.settings.source.UnPause();	
					this.settings.paused = false;
				}
			}	
		}

		/// <summary>
		/// With _override the flag stays false, so both timers keep running and an override resume
		/// will unpause it.
		/// </summary>
		public void Pause(bool _override = false) {
			if (this.settings.source != null) {
				this.settings.source.Pause();
				if (!_override) {
					this.settings.paused = true;
				}
			}	
		}

		public void Stop() {
			if (this.settings.sequence != null) {
				this.settings.sequence.Stop ();
			}
			this.Destroy ();
		}

		public float GetLength() {
			var length = -1f;
			if (this.settings.clip != null) {
				length = this.settings.clip.length;
			}
			return length;
		}

		public void Destroy() {
			if (this.settings.source.isPlaying) {
				this.settings.source.Stop();
			}

			if (this.settings.type == AudioCategory.voice) {
				AudioEngine.instance.voicesPlaying.Remove(this);	
			}
			else if (this.settings.type == AudioCategory.sound) {
				AudioEngine.instance.soundsPlaying.Remove(this);	
			}

			// While its sequence runs, ending this clip starts the next one; otherwise a priority
			// at or above the engine's releases it to 0, restoring ducked audio.
			if (this.settings.sequence != null && !this.settings.sequence.stopped) {
				this.settings.sequence.Next();
			}
			else if (this.settings.priority >= AudioEngine.instance.currentPriority) {
				AudioEngine.instance.currentPriority = 0;
			}

			GameObject.Destroy(this.settings.gameObject);
		}
	}
}
