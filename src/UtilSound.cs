/*
 * Plays game sounds through one persistent singleton. Most calls create a child object with its
 * own AudioSource, kept in two parallel lists (objects and their starting volumes) and destroyed
 * after the sound's length unless it loops; a new sound with the same id replaces older ones. A
 * separate prioritized track plays a GameSound's clips one after another, alternating between two
 * AudioSources, driven by Update. While that track holds a sound, new child sounds start at 40%
 * volume and are restored once the track's current source goes quiet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (AudioSource))]
public class UtilSound : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; later copies destroy their own object, so the static
	/// helpers all go through this one.
	/// </summary>
	public static UtilSound instance { get; set; }
    /// <summary>
    /// Seconds left before Update advances to the next clip of _soundPlaying; it includes the
    /// offset after each clip except the last.
    /// </summary>
    private float _timeNextSound;
	/// <summary>
	/// Index into _soundPlaying.clips; its parity picks the AudioSource through currentAudio, so
	/// consecutive clips alternate between the two sources.
	/// </summary>
	private int _numCurrentClip;
    /// <summary>
    /// The track's current sound, or null when idle; Update does nothing while it is null.
    /// </summary>
    public GameSound _soundPlaying;
    private AudioSource currentAudio { get { return _numCurrentClip %2 == 0 ? audioSource : audioSource2; } }

	void Awake()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (instance.gameObject);
			_soundPlaying = null;
			audioSource = GetComponent<AudioSource> ();
			audioSource2 = GetComponentInChildren<AudioSource> ();
			audioSource.spatialBlend = 0f;
			audioSource2.spatialBlend = 0f;
            // The lists are created only here, so every method that uses them relies on Awake
            // having run on the singleton.
            reduceVolumeSounds = new List<GameObject>();
            originalSoundsVolume = new List<float>();
        } else {
			Destroy (this.gameObject);
		}
	}

    [Header("Parameters")]
    public bool normalizeSounds = true;

    private AudioSource aSource;
    /// <summary>
    /// Child sound objects and, at the same index, the volume each was started with; every removal
    /// deletes from both lists so the indices stay aligned.
    /// </summary>
    List<GameObject> reduceVolumeSounds;
    List<float> originalSoundsVolume;
    private AudioSource audioSource;

    private AudioSource audioSource2;

    /// <summary>
    /// Clips play in order, with soundOffset[i] seconds of extra wait after clip i before clip i+1.
    /// </summary>
    public class GameSound
    {
        public SoundPriority prioridad;
        public AudioClip[] clips;
        public float[] soundOffset;
        public float volume;
        public string id;
        public bool loop;

        /// <summary>
        /// The single-clip form gets an empty offset array; clips must be non-empty, since an array
        /// length of -1 throws.
        /// </summary>
        public GameSound (AudioClip clip, SoundPriority prioridad, float volume = 1f, string id = "", bool loop = false)
        {
            this.clips = new AudioClip[] { clip };
            this.prioridad = prioridad;
            this.soundOffset = new float[clips.Length - 1];
            this.volume = volume;
            this.id = id;
            this.loop = loop;
        }

        public GameSound (AudioClip[] clips, SoundPriority prioridad, float volume = 1f)
        {
            this.clips = clips;
            this.prioridad = prioridad;
            this.soundOffset = new float[clips.Length - 1];
            this.volume = volume;
        }

        /// <summary>
        /// The offsets are stored as given; Update reads soundOffset[i] for every clip but the
        /// last, so it needs at least clips.Length - 1 entries.
        /// </summary>
        public GameSound (AudioClip[] clips, SoundPriority prioridad, float[] soundOffset, float volume = 1f)
        {
            this.clips = clips;
            this.prioridad = prioridad;
            this.soundOffset = soundOffset;
            this.volume = volume;
        }

        /// <summary>
        /// Total seconds: the lengths of non-null clips plus every offset. Example: clips of 2 s
        /// and 3 s with offset 0.5 give 5.5. Child sounds use this value as their destroy delay.
        /// </summary>
        public float length
        {
            get
            {
                float realLength = 0;
                for (int i = 0; i < clips.Length; i++)
                    realLength += clips[i] == null ? 0 : clips[i].length;
                for (int i = 0; i < soundOffset.Length; i++)
                    realLength += soundOffset[i];
                return realLength;
            }
        }
    }

    void Update()
    {
        if (_soundPlaying == null)
        {
            return;
        }
        else
        {
            // Restores ducked child volumes once the current track source has gone quiet.
            normalizeSoundsVolume();
        }  

        // Counts down in frame time; the next clip starts on the first frame the timer is zero or
        // below.
        if (_timeNextSound > 0)
        {
            _timeNextSound -= Time.deltaTime;
        }
        else
        {
            // Advancing flips the parity, so the next clip goes to the other source. Example: a (2
            // s) and b (3 s) with offset 0.5: a plays on audioSource with timer 2.5, then b plays
            // on audioSource2 with timer 3 and no offset as the last clip, then the index passes
            // the end and the track stops.
            _numCurrentClip++;
            // A null clip at the next index ends the track early, the same as running past the
            // end.
            if (_soundPlaying.clips.Length > _numCurrentClip && _soundPlaying.clips[_numCurrentClip] )
            {
                currentAudio.clip = _soundPlaying.clips[_numCurrentClip];
                _timeNextSound = currentAudio.clip.length
                    + (_soundPlaying.clips.Length == _numCurrentClip + 1 ? 0 : _soundPlaying.soundOffset[_numCurrentClip]);
                currentAudio.Play();
            }
            else
            {
                // Clearing the track means the next playSound that reaches the track skips the
                // priority check.
                GetComponent<AudioSource>().Stop();
                audioSource2.Stop();
                _soundPlaying = null;
            }
        }
    }

    /// <summary>
    /// Acts only while the current track source is not playing, for example during an offset gap.
    /// It resets each listed child to its recorded volume, undoing the 0.4 factor from playSound.
    /// </summary>
    void normalizeSoundsVolume()
    {
        if (!currentAudio.isPlaying && normalizeSounds)
        {
            for (int i = 0; i < reduceVolumeSounds.Count; i++)
            {
                if (reduceVolumeSounds[i] != null)
                {
                    reduceVolumeSounds [i].GetComponent<AudioSource> ().volume = originalSoundsVolume [i];
                }
            }
        }
    }

    /// <summary>
    /// Waits the sound's length, then destroys the object and removes its entries from both lists;
    /// if StopSoundID or StopAll already removed it, nothing matches.
    /// </summary>
    IEnumerator AutoDestroySound( GameObject go, float time )
    {
        yield return new WaitForSeconds(time);

        for ( int i = 0; i < reduceVolumeSounds.Count; i++ )
        {
            if( reduceVolumeSounds[i] != null && reduceVolumeSounds[i] == go )
            {
                Destroy( reduceVolumeSounds[i]);
                reduceVolumeSounds.RemoveAt(i);
                originalSoundsVolume.RemoveAt(i);
                // Stopping after the first match avoids walking indices that RemoveAt has just
                // shifted.
                break;
            }
        }
    }

	/// <summary>
	/// While the object is inactive, playSound skips child sources and goes to the track.
	/// </summary>
	public void Disable()
	{
		StopAll ();
		audioSource.clip = null;
		gameObject.SetActive (false);
	}

	public void Enable()
	{
		StopAll ();
		audioSource.clip = null;
		gameObject.SetActive (true);
	}

    public void StopSound()
    {
		if (audioSource2 == null) {
			return;
		}
        audioSource2.Stop();
    }

    /// <summary>
    /// Does nothing outside play mode or without a singleton. Listed objects are destroyed
    /// backwards so RemoveAt keeps the remaining indices valid.
    /// </summary>
    public void StopAll()
    {
		if (!Application.isPlaying || instance == null) {
			return;
		}
        for (int i = reduceVolumeSounds.Count - 1; i >= 0; i--)
        {
            Destroy(reduceVolumeSounds[i]);
            reduceVolumeSounds.RemoveAt(i);
            originalSoundsVolume.RemoveAt(i);
        }
        // Unity defers Destroy to the end of the frame, so childCount stays constant during this
        // loop and every child, listed or not, is reached.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        audioSource.Stop();
        audioSource2.Stop();
    }

	/// <summary>
	/// Sets mute on each existing child's AudioSource and on both track sources; sounds started
	/// later are not muted.
	/// </summary>
	public void muteAll( bool mute )
	{
		for ( int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.GetComponent<AudioSource>().mute = mute;
		}
		audioSource.mute = mute;
		audioSource2.mute = mute;
	}

	/// <summary>
	/// Plays through Unity's temporary one-shot object at the origin, outside the lists, priorities
	/// and ducking.
	/// </summary>
	public void playInmediateSound(AudioClip clip) {
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	/// <summary>
	/// The int overloads cast the number to SoundPriority; this one and the int id variant return
	/// false for a null clip before building a GameSound.
	/// </summary>
	public bool playSound(AudioClip clip, int prioridad, float volume = 1f)
	{
        if (clip == null)
            return false;
		return playSound (new GameSound (clip, (SoundPriority) prioridad, volume));
	}

    public bool playSound (AudioClip clip, SoundPriority prioridad, float volume = 1f)
	{
		return playSound (new GameSound (clip, prioridad, volume));
	}

    public bool playSound(AudioClip clip, int prioridad, string id, float volume = 1f)
    {
        if (clip == null)
            return false;
        return playSound(new GameSound(clip, (SoundPriority)prioridad, volume, id));
    }

    public bool playSound(AudioClip clip, SoundPriority prioridad, string id, float volume = 1f)
    {
        return playSound(new GameSound(clip, prioridad, volume, id));
    }

    public bool playSound(AudioClip clip, int prioridad, string id, bool loop, float volume = 1f)
    {
        return playSound(new GameSound(clip, (SoundPriority)prioridad, volume, id, loop));
    }

    public bool playSound(AudioClip clip, SoundPriority prioridad, string id, bool loop, float volume = 1f)
    {
        return playSound(new GameSound(clip, prioridad, volume, id, loop));
    }

    /// <summary>
    /// Returns true when a sound starts; false when the track rejects it, its first clip is null,
    /// or the component is not active and enabled.
    /// </summary>
    public bool playSound ( GameSound gameSound )
	{
        // Reduce-volume sounds first destroy any listed child whose name equals the new id, so
        // only one sound per id stays.
        if(gameSound.prioridad == SoundPriority.eReduceVolume)
        {
            for (int i = reduceVolumeSounds.Count - 1; i >= 0; i--)
            {
                if (reduceVolumeSounds[i] != null && gameSound.id == reduceVolumeSounds[i].name)
                {
                    Destroy(reduceVolumeSounds[i].gameObject);
                    originalSoundsVolume.RemoveAt(i);
                    reduceVolumeSounds.RemoveAt(i);
                }
            }
        }
        // While the singleton object is active, every sound, whatever its priority, plays as a
        // child source and true is returned; the track code below runs only when the object is not
        // active.
        if ( instance.gameObject.activeInHierarchy ) {
			var _backgroundSounds = new GameObject();
			DontDestroyOnLoad (_backgroundSounds);
            // The object name is the lookup key for StopSoundID and IsSoundIDPlaying: the id if
            // one is given, otherwise the first clip's name.
            if (!string.IsNullOrEmpty(gameSound.id))
                _backgroundSounds.name = gameSound.id;
            else
            {
                if (gameSound.clips[0] != null)
                    _backgroundSounds.name = gameSound.clips[0].name;
            }
            _backgroundSounds.transform.parent = transform;
			aSource = _backgroundSounds.AddComponent<AudioSource>();
            // Looping children get no destroy timer; they stay until StopSoundID, StopAll or a
            // same-id replacement removes them.
            if( gameSound.loop)
            {
                aSource.loop = true;
            }
            else if (instance.gameObject.activeInHierarchy)
            {
                StartCoroutine(AutoDestroySound(_backgroundSounds, gameSound.length));
            }
            	
			// Only clips[0] plays here; the later clips and offsets still add to the destroy delay
			// through length.
			aSource.clip = gameSound.clips[0];
			aSource.volume = gameSound.volume;
			aSource.Play ();
			reduceVolumeSounds.Add (_backgroundSounds);
			originalSoundsVolume.Add (gameSound.volume);

			// With a track sound set, the child starts at 40% of its volume (1.0 becomes 0.4); the
			// list keeps the full value for normalizeSoundsVolume to restore.
			if(_soundPlaying != null)
			{
				aSource.volume = gameSound.volume * 0.4f;
			}
			return true;
		}


		// A new sound takes the track only if its priority is equal to or higher than the current
		// one's; an empty track accepts any sound.
		if(_soundPlaying != null)
		{
			if(_soundPlaying.prioridad > gameSound.prioridad)
				return false;
		}

		_soundPlaying = gameSound;
			_numCurrentClip = 0;
        currentAudio.clip = gameSound.clips[_numCurrentClip];
        if (!currentAudio.clip)
            return false;
        // Index 0 is even, so the first clip uses audioSource; its timer includes soundOffset[0]
        // only when a next clip exists.
        _timeNextSound = currentAudio.clip.length;
        if (gameSound.clips.Length > 1)
            _timeNextSound += gameSound.soundOffset[0];
		currentAudio.volume = _soundPlaying.volume;
        if (!isActiveAndEnabled)
            return false;
        currentAudio.Play();

        return true;
    }
	/// <summary>
	/// Loads the voice in the current Voices.lang and returns its length without playing it; a null
	/// code returns 0.
	/// </summary>
	public static float getAudioLength(string voiceCode, string format = ".wav")
	{
		if (voiceCode == null) {
			DebugSystem.LogWarning ("Voice code is null");
			return 0;
		}
		AudioClip clip = Voices.loadVoice (voiceCode, format);
		return clip.length; 
	}

	public static float getSoundLength(string soundCode)
	{
		if (soundCode == null) {
			DebugSystem.LogWarning ("Voice code is null");
			return 0;
		}
		AudioClip clip = Resources.Load <AudioClip>(soundCode); 
		return clip.length; 
	}

    /// <summary>
    /// Plays the voice at the given priority and returns the clip whether or not playSound accepted
    /// it.
    /// </summary>
    public static AudioClip PlayVoice(string voiceCode, int priority, string format = ".wav")
	{
		if (voiceCode == null) {
			DebugSystem.LogWarning ("Voice code is null");
            return null;
		}
		AudioClip clip = Voices.loadVoice (voiceCode, format);
        instance.playSound(clip, priority, 1f);
        return clip;
    }

    public static AudioClip PlayVoiceID(string voiceCode, int priority, string id, string format = ".wav")
    {
        if (voiceCode == null)
        {
            DebugSystem.LogWarning("Voice code is null");
            return null;
        }
        AudioClip clip = Voices.loadVoice(voiceCode, format);
        instance.playSound(clip, priority, id, 1f);
        return clip;
    }

    /// <summary>
    /// Changes only the sound now on the track, so later priority checks in playSound compare
    /// against the new value.
    /// </summary>
    public static void ChangeVoicePriority( int priority)
    {
        if (instance._soundPlaying == null)
            return;

        instance._soundPlaying.prioridad = (SoundPriority)priority;
    }

    /// <summary>
    /// Loads from the sound bundle by full asset path, for example "click" with ".aif" becomes
    /// Assets/Audio/Sounds/Resources/click.aif, and plays it as a reduce-volume child.
    /// </summary>
    public static AudioClip PlaySound (string soundCode, string format = ".aif", float volume = 1f) 
	{
		if (soundCode == null) {
			DebugSystem.LogWarning ("Sound Code is null");
            return null;
		}
		var path = "Assets/Audio/Sounds/Resources/" + soundCode + format;

		AudioClip clip = ResourcesMgr.instance.LoadFromBundle<AudioClip>(path, Belsadex.Bravetor.Model.Bundle.Type.sounds);

		instance.playSound(clip, SoundPriority.eReduceVolume, volume);
        return clip;
    }
    public static AudioClip PlayGlobalSound (string soundCode, int priority, float volume = 1f) 
	{
		if (soundCode == null) {
			DebugSystem.LogWarning ("Sound Code is null");
            return null;
		}

        // Global sounds load by a Resources path without an extension, unlike the bundle path used
        // by PlaySound.
        AudioClip clip = Resources.Load<AudioClip>(soundCode);
        instance.playSound( clip, (SoundPriority)priority, volume);
        return clip;
    }

    public static AudioClip PlayGlobalSound(string soundCode, SoundPriority priority, float volume = 1f)
    {
        if (soundCode == null || instance == null)
        {
            DebugSystem.LogWarning("Sound Code is null");
            return null;
        }

        AudioClip clip = Resources.Load<AudioClip>(soundCode);
        instance.playSound(clip, priority, volume);
        return clip;
    }

    public static AudioClip PlayGlobalSound(string soundCode, SoundPriority priority, string id, float volume = 1f)
    {
        if (soundCode == null)
        {
            DebugSystem.LogWarning("Sound Code is null");
            return null;
        }

        AudioClip clip = Resources.Load<AudioClip>(soundCode);
        instance.playSound(clip, priority, id, volume);
        return clip;
    }

    /// <summary>
    /// The looping variants pass loop true, so the child has no destroy timer and has to be stopped
    /// by id.
    /// </summary>
    public static AudioClip PlayGlobalSoundLoop (string soundCode, int priority, string id, float volume = 1f) 
	{
		if (soundCode == null) {
			DebugSystem.LogWarning ("Sound Code is null");
            return null;
		}

        AudioClip clip = Resources.Load<AudioClip>(soundCode);
        instance.playSound( clip, (SoundPriority)priority, id, true, volume);
        return clip;
    }
    public static AudioClip PlayGlobalSoundLoop (string soundCode, SoundPriority priority, string id, float volume = 1f) 
	{
		if (soundCode == null || instance == null) {
			DebugSystem.LogWarning ("Sound Code is null");
            return null;
		}

        AudioClip clip = Resources.Load<AudioClip>(soundCode);
        instance.playSound( clip, priority, id, true, volume);
        return clip;
    }
    public static AudioClip PlayGlobalSoundLoop(AudioClip clip, SoundPriority priority, string id, float volume = 1f) 
	{
		if (clip == null || instance == null) {
			DebugSystem.LogWarning ("Sound Code is null");
			return null;
		}

		instance.playSound(clip, priority, id, true, volume);
		return clip;
	}

   
    /// <summary>
    /// Any sound already using this id is stopped first, so the new child is the only listed object
    /// with that name.
    /// </summary>
    public static AudioClip PlaySoundID(string soundCode, string id, string format = ".aif", float volume = 1f)
    {
        if (soundCode == null)
        {
            DebugSystem.LogWarning("Sound Code is null");
            return null;
        }
        StopSoundID(id);
        var path = "Assets/Audio/Sounds/Resources/" + soundCode + format;

        AudioClip clip = ResourcesMgr.instance.LoadFromBundle<AudioClip>(path, Belsadex.Bravetor.Model.Bundle.Type.sounds);

        instance.playSound(clip, SoundPriority.eReduceVolume, id, volume);
        return clip;
    }

    public static AudioClip PlaySoundIDLoop(string soundCode, string id, string format = ".aif", float volume = 1f)
    {
        if (soundCode == null)
        {
            DebugSystem.LogWarning("Sound Code is null");
            return null;
        }
        StopSoundID(id);
        var path = "Assets/Audio/Sounds/Resources/" + soundCode + format;

        AudioClip clip = ResourcesMgr.instance.LoadFromBundle<AudioClip>(path, Belsadex.Bravetor.Model.Bundle.Type.sounds);

        instance.playSound(clip, SoundPriority.eReduceVolume, id, true, volume);
        return clip;
    }

    /// <summary>
    /// Walks backwards so RemoveAt skips no entries, and prunes destroyed objects (null in Unity)
    /// from both lists along the way. Matching is by object name, which is the id or the clip name.
    /// </summary>
    public static void StopSoundID(string name )
    {
        for (int i = instance.reduceVolumeSounds.Count - 1; i >= 0; i--)
        {
            if (instance.reduceVolumeSounds[i] == null)
            {
                instance.reduceVolumeSounds.RemoveAt(i);
                instance.originalSoundsVolume.RemoveAt(i);
                continue;
            }

            if (instance.reduceVolumeSounds[i].name == name)
            {
                Destroy(instance.reduceVolumeSounds[i]);
                instance.reduceVolumeSounds.RemoveAt(i);
                instance.originalSoundsVolume.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Same as PlayVoice, but returns the clip's length in seconds.
    /// </summary>
    public static float PlayVoiceLength(string voiceCode, int priority, string format = ".wav")
	{
		if (voiceCode == null) {
			DebugSystem.LogWarning ("Voice Code is null");
			return 0;
		}
        AudioClip clip = Voices.loadVoice(voiceCode, format);
        instance.playSound(clip, priority, 1f);
		return clip.length;
	}

	public static float PlaySoundLength(string soundCode, string format = ".aif")
	{
		if (soundCode == null) {
			DebugSystem.LogWarning ("Sound Code is null");
			return 0;
		}

		var path = "Assets/Audio/Sounds/Resources/" + soundCode + format;
		AudioClip clip = ResourcesMgr.instance.LoadFromBundle<AudioClip>(path, Belsadex.Bravetor.Model.Bundle.Type.sounds);
		instance.playSound(clip, SoundPriority.eReduceVolume, 1f);

		return clip.length;

	}
    /// <summary>
    /// True while any listed child has this name, including a finished non-looping sound until
    /// AutoDestroySound removes it.
    /// </summary>
    public static bool IsSoundIDPlaying(string id)
    {
        for (int i = 0; i < instance.reduceVolumeSounds.Count; i++)
        {
            if (instance.reduceVolumeSounds[i].name == id)
            {
                return true;
            }
        }
        return false;
    }

}
