using UnityEngine;

namespace Belsadex.Bravetor.Core.Audio
{
	/** AudioSetup Class */
	[System.Serializable]
	public class AudioSetup {
		public AudioSetup.Settings settings;

		public AudioSetup(string clipName, string id, string format, AudioCategory type) {
			// Settings is a struct field, so its members can be assigned without allocating it
			// first.
			this.settings.type = type;
			this.settings.clipName = clipName;
			this.settings.id = id;
			this.settings.clipVolume = 100;
			// The reduce level is set before SetVolume, so SetVolume can lower it to the clip
			// volume if that is smaller.
			this.settings.reduceVolume = AudioEngine.instance.defaultReduceVolume;
			this.settings.loop = false;
			this.settings.fromBundle = AudioEngine.instance.defaultFromBundle;
			this.settings.relativePath = true;
			this.settings.delay = 0;
			this.settings.paused = false;

			if (this.settings.type == AudioCategory.voice) {
				// A voice defaults to the highest priority, so it ducks every other voice until it
				// ends or a lower priority takes over.
				this.SetPriority (2147483647);
				this.SetVolume (AudioEngine.instance.defaultVoiceVolume); 
				this.SetFormat (AudioFormat.wav);
				this.settings.bundle = AudioEngine.instance.bundleVoices;
			}
			else if (this.settings.type == AudioCategory.sound) {
				this.SetPriority (0);
				this.SetVolume (AudioEngine.instance.defaultSoundVolume);
				this.SetFormat (AudioFormat.aif);
				this.settings.bundle = AudioEngine.instance.bundleSounds;
			}

			// Without an explicit id, the clip name becomes the id. That id is what the
			// single-instance checks and Get/Stop lookups match on.
			if (this.settings.id == string.Empty) {
				this.settings.id = this.settings.clipName;
			}

			// An explicit format overrides the category default of wav for voices and aif for
			// sounds.
			if (format != string.Empty) {
				this.SetFormat (format);
			}
		}

		public AudioSetup SetVolume(float volume) {
			this.settings.clipVolume = volume;

			if (this.settings.source != null) {
				this.settings.source.volume = this.settings.clipVolume / 100;
			}	

			// Keeps reduceVolume at or below clipVolume. Otherwise "reducing" would raise the
			// volume. For example, clipVolume 20 with reduceVolume 25 becomes 20.
			if (this.settings.clipVolume < this.settings.reduceVolume) {
				this.settings.reduceVolume = this.settings.clipVolume;
			}
			return this;
		}

		public AudioSetup SetFromBundle(bool fromBundle = true) {
			this.settings.fromBundle = fromBundle;
			return this;
		}

		public AudioSetup SetRelativePath(bool relativePath = true) {
			this.settings.relativePath = relativePath;
			return this;
		}

		public AudioSetup SetID(string id) {
			this.settings.id = id;
			return this;
		}

		public AudioSetup SetBundle(AssetBundle bundle) {
			this.settings.bundle = bundle;
			return this;
		}

		public AudioSetup SetPriority(int priority) {
			this.settings.priority = priority;
			return this;
		}

		public AudioSetup SetFormat(string format) {
			// Accepts "wav" or ".wav" and stores it with a single leading dot.
			if (format.StartsWith(".")) {
				this.settings.format = format;
			}
			else {
				this.settings.format = "."+format;
			}
			
			return this;
		}

		public AudioSetup SetFormat(AudioFormat format) {
			this.settings.format = "."+format.ToString();
			return this;
		}

		public AudioSetup ReduceVolume(float reduceVolume) {
			this.settings.reduceVolume = reduceVolume;
			if (this.settings.clipVolume < this.settings.reduceVolume) {
				this.settings.reduceVolume = this.settings.clipVolume;
			}

			return this;
		}

		public AudioSetup Loop(bool loop) {
			this.settings.loop = loop;
			if (this.settings.source != null) {
				this.settings.source.loop = this.settings.loop;
			}
			return this;
		}

		public AudioSetup SetClip(AudioClip clip) {
			this.settings.clip = clip;
			return this;
		}

		public bool IsValid() {
			if (this.settings.clip == null) {
				this.SetupAudioClip ();
			}
			// Do the audioClip exist?
			if (this.settings.clip != null) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies the single-instance and priority rules, then plays. If an audio with the same id
		/// is already running, that existing audio is returned instead of a new one.
		/// </summary>
		public Audio Play(bool stopSameId = false) {
			if (this.settings.clip == null) {
				this.SetupAudioClip ();
			}

			// Do the audioClip exist?
			if (this.settings.clip == null) {
				Debug.LogError ("[Audio Engine] - Can't find " + this.settings.clipName + this.settings.format + " in resources folder, be sure to check if the file exists");
			}

			if (this.settings.type == AudioCategory.voice){
				// only 1 instance of same voice can play at same time
				Audio voicePlaying = AudioEngine.instance.voicesPlaying.Find(item => item.settings.id == this.settings.id);
				
				if (voicePlaying != null) {
					return voicePlaying;
				}
				else if (this.settings.priority == AudioEngine.instance.currentPriority) {
					AudioEngine.StopAllVoices (this.settings.priority);
				}
				else if (this.settings.priority > AudioEngine.instance.currentPriority) {
					AudioEngine.instance.currentPriority = this.settings.priority;
				}
				else {
					SetVolume(this.settings.reduceVolume);
				}
			}
			else if (this.settings.type == AudioCategory.sound) {
				// music or loop is only one at time
				if (this.settings.loop == true) {
					Audio soundPlaying = AudioEngine.instance.soundsPlaying.Find(item => item.settings.id == this.settings.id);
					
					if (soundPlaying != null) {
						return soundPlaying;
					}
				}

				if (stopSameId) {
					var soundToStop = AudioEngine.GetSound (this.settings.id);
					if (soundToStop != null) {
						soundToStop.Stop ();
					}
				}


				// Sounds started while a voice holds priority begin already ducked.
				if (AudioEngine.instance.currentPriority > 0) {
					SetVolume(this.settings.reduceVolume);
				}
			}

			return this.PlayDirect ();
		}

		/// <summary>
		/// Plays without the priority or duplicate rules. Returns null when no clip can be loaded.
		/// </summary>
		public Audio PlayDirect() {
			if (this.settings.clip == null) {
				this.SetupAudioClip ();
			}

			// Do the audioClip exist?
			if (this.settings.clip == null) {
				Debug.LogError ("[Audio Engine] - Can't find " + this.settings.clipName + this.settings.format + " in resources folder, be sure to check if the file exists");
			}

			Audio audio = null;


			// Is it valid to play?
			if (this.settings.clip != null) {
				this.SetupAudioSource(); // Create the gameObject and set his source

 				this.settings.source.clip = this.settings.clip; // Set audioClip for source

				// A delayed clip is started later by AudioEngine.DoDelays.
				if (this.settings.delay == 0) {
					this.settings.source.Play();
				}

				// Create the actual Audio class holding every variable, ref to next variables for EVERY method call
				// to audio
				audio = new Audio(this);

				if (this.settings.type == AudioCategory.voice) {
					AudioEngine.instance.voicesPlaying.Add(audio);
				}
				else if (this.settings.type == AudioCategory.sound) {
					AudioEngine.instance.soundsPlaying.Add(audio);
				}
			}

			return audio;
		}

		public float GetLength() {
			var length = -1f;
			if (this.settings.clip == null) {
				this.SetupAudioClip ();
			}

			// Do the audioClip exist?
			if (this.settings.clip == null) {
				Debug.LogError ("[Audio Engine] - Can't find " + this.settings.clipName + this.settings.format + " in resources folder, be sure to check if the file exists");
			}
			if (this.settings.clip != null) {
				length = this.settings.clip.length;
			}
			return length;
		}

		/** Audio Construction methods */

		protected void SetupAudioClip() {
			// Voice paths are prefixed with the current language folder. Sound paths are not.
			string lang = Voices.lang + "/";

			// Loading from bundle has priority over loading from resources
			if (this.settings.fromBundle) {
				string path = string.Empty;
				if (this.settings.relativePath) {
					if (this.settings.type == AudioCategory.voice) {
						path = AudioEngine.instance.bundlePathVoices + lang + this.settings.clipName + this.settings.format;
					} 
					else if (this.settings.type == AudioCategory.sound) {
						path = AudioEngine.instance.bundlePathSounds + this.settings.clipName + this.settings.format;
					}
				}
				else {
					// With relativePath off, clipName is used as the full bundle path plus the
					// format.
					path = this.settings.clipName +  this.settings.format;
				}

				this.settings.clip = this.settings.bundle.LoadAsset<AudioClip>(path);
			}
			else {
				// Check if the audio is voice or sound, and load it from the corresponding path in resources
				if (this.settings.type == AudioCategory.voice) {
					// Resources.Load takes no extension, so format is not used on this path.
					this.settings.clip = Resources.Load (lang+this.settings.clipName) as AudioClip;
				}
				else if (this.settings.type == AudioCategory.sound) {
					this.settings.clip = Resources.Load (this.settings.clipName) as AudioClip;
				}
			}
		}

		protected void SetupAudioSource() {
			// We will create a new Empty GameObject and add an AudioSource to this object  for each Sound or Voice to play.
			// It's an overkill but to get more control over the sounds we will need it, also will help for the Accessibility bits
			// Also we want our Object structure to be organized. We will place the AudioSource for EACH sound or voice to
			// the corresponding parent object, so everything remain TIDY
			var gameObject = new GameObject (this.settings.id);

			if (this.settings.type == AudioCategory.voice) {
				gameObject.transform.parent = AudioEngine.instance.voicesParent.transform;
			}
			else if (this.settings.type == AudioCategory.sound) {
				gameObject.transform.parent = AudioEngine.instance.soundsParent.transform;
			}

			var source = gameObject.AddComponent<AudioSource> ();
			source.loop = this.settings.loop;
			source.volume = this.settings.clipVolume / 100;

			this.settings.gameObject = gameObject;
			this.settings.source = source;
		}


		[System.Serializable]
		public struct Settings {
			public GameObject gameObject;
			public AudioSource source;
			public AudioClip clip;
			public AudioCategory type;
			public AssetBundle bundle;
			public string clipName; // Voice Name (on resources folder)
			public string id;  // Voice Id - Name id for sound blocking (play only 1 instance of same sound at time)
			public string format;
			public bool fromBundle;
			public bool relativePath;
			public float clipVolume;
			public bool loop;
			public float reduceVolume; // volume to reduce when another sound with more priority is called
			public bool fading;
			/// <summary>
			/// Higher values take precedence. 0 means the audio is not competing.
			/// </summary>
			public int priority; // Priority, higher values take precedence

			public float delay; // Delay the play of this audio, can be used to time things without sound

			public AudioSequence sequence;

			public bool paused;
		}
	}
}
