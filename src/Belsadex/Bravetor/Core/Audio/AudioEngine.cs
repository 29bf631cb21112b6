/*
 * A single persistent MonoBehaviour that tracks every playing voice and sound and every running
 * voice sequence, and gives static calls to create setups and sequences and to find, pause, resume
 * or stop audio by id. currentPriority is the shared state: setup and sequence Play raise it or
 * stop voices of equal priority, and Audio.Destroy or a finished sequence drop it back to 0. Each
 * frame Update starts delayed clips, ducks or restores volumes against currentPriority, and
 * destroys clips whose time is up, in that order. Any static call goes through instance, which
 * builds the engine on first use.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Belsadex.Bravetor.Core.Audio
{
	/** AudioEngine Manager Class */
	public class AudioEngine : MonoBehaviour {
		public const int MIN_PRIORITY = 0; 
		/// <summary>
		/// Equals the priority AudioSetup gives every new voice.
		/// </summary>
		public const int MAX_PRIORITY = int.MaxValue; 
		/** Singleton stuff */
		private static AudioEngine _instance;
		/// <summary>
		/// AddComponent runs Awake at once, so a lazily built engine already has its parents and is
		/// kept across scene loads.
		/// </summary>
		public static AudioEngine instance {
			get {
				if (_instance == null) {
					GameObject audioEngine = new GameObject("AudioEngine");
					_instance = audioEngine.AddComponent<AudioEngine>();
					DontDestroyOnLoad(audioEngine);
				}
				
				return _instance;
			}
		}

		// Manager stuff
		[HideInInspector]
		public int currentPriority = 0;
		/// <summary>
		/// Each clip's GameObject from AudioSetup.SetupAudioSource is placed under one of these two
		/// parents.
		/// </summary>
		[HideInInspector]
		public GameObject voicesParent;
		[HideInInspector]
		public GameObject soundsParent;
		/// <summary>
		/// An AudioSetup copies the bundle when it is built, so assigning a bundle here affects
		/// only setups created afterwards.
		/// </summary>
		[HideInInspector]
		public AssetBundle bundleVoices;
		[HideInInspector]
		public AssetBundle bundleSounds;

		/// <summary>
		/// Volumes use a 0 to 100 scale and are divided by 100 for AudioSource.volume; the reduce
		/// default of 25 ducks to 0.25.
		/// </summary>
		public float defaultSoundVolume = 75;
		public float defaultVoiceVolume = 100;
		public float defaultReduceVolume = 25;
		public bool defaultFromBundle = true;

		// Refs to Manager managed stuff
		[HideInInspector]
		public List<Audio> voicesPlaying = new List<Audio>();
		[HideInInspector]
		public List<Audio> soundsPlaying = new List<Audio>();
		[HideInInspector]
		public List<AudioSequence> voiceSequences = new List<AudioSequence>();
		/// <summary>
		/// Put before the clip name and format when a setup uses a relative path; voice paths also
		/// get the language folder.
		/// </summary>
		[HideInInspector]
		public string bundlePathSounds = string.Empty;
		[HideInInspector]
		public string bundlePathVoices = string.Empty;


		protected void Awake() {
			this.SetupSingleton ();
			this.SetupAudioEngine ();
		}

		/** Manager Implementation */

		protected void SetupSingleton() {
			// The first engine to wake becomes the instance and is kept across scene loads; any
			// later copy destroys its own GameObject.
			if (_instance == null) {
				DontDestroyOnLoad(this.gameObject);
				_instance = this;
			}
			else if (_instance != this) {
				Destroy (this.gameObject);
			}
		}

		protected void SetupAudioEngine() {
			this.voicesParent = new GameObject ("Voices");
			this.voicesParent.transform.parent = this.transform;
			this.soundsParent = new GameObject ("Sounds");
			this.soundsParent.transform.parent = this.transform;

			this.currentPriority = 0;
		}

		/** AudioEngine API */

		public static AudioSetup Voice(string voiceName, string id = "", string format = "") {
			// Voices start at the highest priority in wav format at the default voice volume; an
			// empty id falls back to the clip name.
			AudioSetup voice = new AudioSetup (voiceName, id, format, AudioCategory.voice);
			return voice;
		}

		public static AudioSetup Sound(string soundName, string id = "", string format = "") {
			AudioSetup sound = new AudioSetup (soundName, id, format, AudioCategory.sound);
			return sound;
		}

		public static AudioSequence VoiceSequence(string id) {
			AudioSequence sequence = new AudioSequence (id, AudioCategory.voice);
			return sequence;
		}

		public static AudioSequence SoundSequence(string id) {
			AudioSequence sequence = new AudioSequence (id, AudioCategory.sound);
			return sequence;
		}

		public static Audio GetVoice(string id) {
			// Returns the first match or null, so the wrappers below do nothing for an id that is
			// not playing.
			return instance.voicesPlaying.Find (item => item.settings.id == id);
		}

		public static Audio GetSound(string id) {
			return instance.soundsPlaying.Find (item => item.settings.id == id);
		}

		public static void ResumeSound(string id) {
			var sound = GetSound (id);
			if (sound != null) {
				sound.Resume ();
			}
		}

		public static void PauseSound(string id) {
			var sound = GetSound (id);
			if (sound != null) {
				sound.Pause ();
			}
		}

		public static void StopSound(string id) {
			var sound = GetSound (id);
			if (sound != null) {
				sound.Stop ();
			}
		}

		public static void ResumeVoice(string id) {
			var voice = GetVoice (id);
			if (voice != null) {
				voice.Resume ();
			}
		}

		public static void PauseVoice(string id) {
			var voice = GetVoice (id);
			if (voice != null) {
				voice.Pause ();
			}
		}

		public static void StopVoice(string id) {
			var voice = GetVoice (id);
			if (voice != null) {
				voice.Stop ();
			}
		}

		/// <summary>
		/// Loops backwards because each Stop removes its sequence from the list.
		/// </summary>
		public static void StopSequence() {
			for (int i = instance.voiceSequences.Count-1; i >= 0; i--) {
				instance.voiceSequences [i].Stop ();
			}
		}

		public static void ResumeAllSounds(bool _override = false) {
			// A forward loop is fine here since pausing and resuming never change the list.
			for (int i = 0; i < instance.soundsPlaying.Count; i++) {
				instance.soundsPlaying [i].Resume (_override);
			}
		}

		public static void PauseAllSounds(bool _override = false) {
			for (int i = 0; i < instance.soundsPlaying.Count; i++) {
				instance.soundsPlaying [i].Pause (_override);
			}
		}

		public static void StopAllSounds() {
			for (int i = instance.soundsPlaying.Count-1; i >= 0 ; i--) {
				instance.soundsPlaying [i].Stop ();
			}
		}

		public static void ResumeAllVoices(bool _override = false) {
			for (int i = 0; i < instance.voicesPlaying.Count; i++) {
				instance.voicesPlaying [i].Resume (_override);
			}
		}

		public static void PauseAllVoices(bool _override = false) {
			for (int i = 0; i < instance.voicesPlaying.Count; i++) {
				instance.voicesPlaying [i].Pause (_override);
			}
		}

		/// <summary>
		/// Priority 0 stops every voice and sequence; any other value stops only exact matches, so
		/// StopAllVoices(5) leaves priorities 3 and 7 playing.
		/// </summary>
		public static void StopAllVoices(int priority = 0) {
			for (int i = instance.voicesPlaying.Count-1; i >= 0 ; i--) {
				if (priority == 0) {
					instance.voicesPlaying [i].Stop ();
				}
				else if (instance.voicesPlaying [i].settings.priority == priority) {
					instance.voicesPlaying [i].Stop ();
				}
			}

			// Sequences carry their own priority and are matched the same way, so ones not tied to
			// a stopped voice are ended too.
			for (int i = instance.voiceSequences.Count-1; i >= 0; i--) {
				if (priority == 0) {
					instance.voiceSequences [i].Stop ();
				}
				else if (instance.voiceSequences [i].priority == priority) {
					instance.voiceSequences [i].Stop ();
				}
			}
		}

		public static void StopAll() {
			AudioEngine.StopAllSounds ();
			AudioEngine.StopAllVoices ();
		}

		public static void PauseAll(bool _override = false) {
			AudioEngine.PauseAllSounds (_override);
			AudioEngine.PauseAllVoices (_override);
		}

		public static void ResumeAll(bool _override = false) {
			AudioEngine.ResumeAllSounds (_override);
			AudioEngine.ResumeAllVoices (_override);
		}

		protected void Update() {
			// With timeScale at 0 nothing below runs, so delays, ducking and auto-destroy timers
			// all freeze.
			if (Time.timeScale > 0) {
				this.DoDelays ();
				this.DoSoundReduction ();
				this.DoAutoDestroy();
			}
		}

		/** Update related methods */
		protected void DoDelays() {
			Audio audio = null;

			for (var i=0; i < soundsPlaying.Count; i++) {
				audio = soundsPlaying[i];
				// Keeping the old value makes Play fire only on the crossing frame: with a 1 s
				// delay and 0.4 s frames it starts at 1.2, and later frames never restart the
				// finished clip.
				float delayBefore = audio.delayPassed;
				if (!audio.settings.paused) {
					audio.delayPassed += Time.deltaTime;
				}
				// Clips with a delay are not started by PlayDirect. They start here once
				// delayPassed reaches the delay, which does not run while the clip is paused.
				if (audio.settings.delay > 0 && audio.settings.source.isPlaying == false && delayBefore < audio.settings.delay && audio.delayPassed >= audio.settings.delay) {
					audio.settings.source.Play();
				} 
			}

			// Same delay handling for voices.
			for (var i=0; i < voicesPlaying.Count; i++) {
				audio = voicesPlaying[i];
				float delayBefore = audio.delayPassed;
				if (!audio.settings.paused) {
					audio.delayPassed += Time.deltaTime;
				}
				if (audio.settings.delay > 0 && audio.settings.source.isPlaying == false && delayBefore < audio.settings.delay && audio.delayPassed >= audio.settings.delay) {
					audio.settings.source.Play();
				} 
			}
		}

		/// <summary>
		/// While currentPriority is above 0 every sound fades toward its reduced level; at 0 sounds
		/// fade back to their own volume.
		/// </summary>
		protected void DoSoundReduction() {
			for (int i = 0; i<soundsPlaying.Count; i++) {
				if (currentPriority == 0) {
					soundsPlaying[i].RestoreVolume();
				}
				else {
					soundsPlaying[i].ReduceVolume();	
				}
			}

			for (int i = 0;i<voicesPlaying.Count; i++) {
				// With currentPriority 5, a priority 7 voice fades up to full while a priority 3
				// voice ducks.
				if (currentPriority == 0 ||  voicesPlaying[i].settings.priority >= currentPriority) {
					currentPriority = Mathf.Min(currentPriority, voicesPlaying[i].settings.priority);
					voicesPlaying[i].RestoreVolume();
				}
				else {
					voicesPlaying[i].ReduceVolume();
				}
			}
		}


		protected void DoAutoDestroy() {
			Audio audio;
			// Loops backwards because Destroy removes the entry. An audio ends at clip length plus
			// delay: a 2 s clip with a 1 s delay is destroyed after 3 s. Time paused on its own does
			// not count. Looping audio is never auto-destroyed here.
			for (int i = voicesPlaying.Count-1; i >= 0; i--) {
				audio = voicesPlaying[i];
				if (!audio.settings.paused) {
					audio.timePassed = audio.timePassed + Time.deltaTime;
				}
				// An entry without a clip is destroyed at once instead of waiting.
				if (audio.settings.clip == null) {
					audio.Destroy ();
				}
				else if (audio.timePassed >= audio.settings.clip.length + audio.settings.delay && audio.settings.source.loop == false) {
					audio.Destroy ();
				}
			}

			// Sounds get the same timing as voices, after them.
			for (int i = soundsPlaying.Count-1; i >= 0; i--) {
				audio = soundsPlaying[i];
				if (!audio.settings.paused) {
					audio.timePassed = audio.timePassed + Time.deltaTime;
				}
				if (audio.settings.clip == null) {
					audio.Destroy ();
				}
				else if (audio.timePassed >= audio.settings.clip.length + audio.settings.delay && audio.settings.source.loop == false) {
					audio.Destroy ();
				}
			}
		}
	}
}
