// Stand-in for Unity's UnityEngine.AudioSource (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Plays nothing audible, but keeps Unity's playback state: a played clip counts as
	/// playing for its length (divided by pitch) of unscaled game time, or forever when
	/// looping; Pause/UnPause freeze and resume the position; one-shots keep the source
	/// "playing" until they end. Play On Awake starts the clip when the source is enabled.
	/// </summary>
	public class AudioSource : Behaviour
	{
		enum PlayState
		{
			Stopped,
			Playing,
			Paused
		}

		[SerializeField] AudioClip m_audioClip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_Mute;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] float m_SpatialBlend;

		[NonSerialized] PlayState m_State = PlayState.Stopped;
		// While playing: the clip position (seconds) at the time m_Anchor (unscaled game time).
		[NonSerialized] double m_Anchor;
		[NonSerialized] float m_AnchorPosition;
		[NonSerialized] float m_PausedPosition;
		[NonSerialized] float m_PendingPosition;
		[NonSerialized] readonly List<double> m_OneShotEnds = new List<double>();

		static double Now { get { return Time.unscaledTime; } }

		/// <summary>Not Unity's: raised when a source starts its clip, for the player to say it as the device's speaker would.</summary>
		public static event Action<AudioSource> Playing;

		public AudioClip clip
		{
			get { return m_audioClip; }
			set { m_audioClip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public bool mute
		{
			get { return m_Mute; }
			set { m_Mute = value; }
		}

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public float spatialBlend
		{
			get { return m_SpatialBlend; }
			set { m_SpatialBlend = Mathf.Clamp01(value); }
		}

		float ClipLength
		{
			get { return m_audioClip != null ? m_audioClip.length : 0f; }
		}

		/// <summary>Brings a finished, non-looping play back to the stopped state.</summary>
		void Settle()
		{
			if (m_State != PlayState.Playing) return;
			if (m_Loop) return;
			if (m_AnchorPosition + (Now - m_Anchor) * Math.Abs(m_Pitch) >= ClipLength && Now >= m_Anchor)
			{
				m_State = PlayState.Stopped;
				m_PendingPosition = 0f;
			}
		}

		/// <summary>True while a clip or a one-shot is playing.</summary>
		public bool isPlaying
		{
			get
			{
				Settle();
				double now = Now;
				m_OneShotEnds.RemoveAll(end => end <= now);
				return m_State == PlayState.Playing || m_OneShotEnds.Count > 0;
			}
		}

		/// <summary>Playback position in seconds.</summary>
		public float time
		{
			get
			{
				Settle();
				switch (m_State)
				{
					case PlayState.Playing:
					{
						double elapsed = Now - m_Anchor;
						if (elapsed < 0) return m_AnchorPosition;
						double pos = m_AnchorPosition + elapsed * Math.Abs(m_Pitch);
						float len = ClipLength;
						if (m_Loop && len > 0f) pos %= len;
						return (float)pos;
					}
					case PlayState.Paused:
						return m_PausedPosition;
					default:
						return m_PendingPosition;
				}
			}
			set
			{
				float len = ClipLength;
				float pos = Mathf.Clamp(value, 0f, len > 0f ? len : 0f);
				switch (m_State)
				{
					case PlayState.Playing:
						m_Anchor = Now;
						m_AnchorPosition = pos;
						break;
					case PlayState.Paused:
						m_PausedPosition = pos;
						break;
					default:
						m_PendingPosition = pos;
						break;
				}
			}
		}

		public void Play()
		{
			PlayAfter(0.0);
		}

		public void Play(ulong delay)
		{
			// Delay given in samples at 44.1 kHz, as in Unity's old overload.
			PlayAfter(delay / 44100.0);
		}

		void PlayAfter(double delay)
		{
			if (m_audioClip == null)
			{
				m_State = PlayState.Stopped;
				return;
			}
			m_State = PlayState.Playing;
			m_Anchor = Now + delay;
			m_AnchorPosition = m_PendingPosition;
			m_PendingPosition = 0f;
			if (Playing != null) Playing(this);
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			float p = Math.Abs(m_Pitch) > 0.0001f ? Math.Abs(m_Pitch) : 0.0001f;
			m_OneShotEnds.Add(Now + clip.length / p);
		}

		public void Stop()
		{
			m_State = PlayState.Stopped;
			m_PendingPosition = 0f;
			m_OneShotEnds.Clear();
		}

		public void Pause()
		{
			Settle();
			if (m_State != PlayState.Playing) return;
			m_PausedPosition = time;
			m_State = PlayState.Paused;
		}

		public void UnPause()
		{
			if (m_State != PlayState.Paused) return;
			m_State = PlayState.Playing;
			m_Anchor = Now;
			m_AnchorPosition = m_PausedPosition;
		}

		/// <summary>Plays a clip from a new "One shot audio" object at a position; the object is destroyed when the clip ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.spatialBlend = 1f;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}

		void OnEnable()
		{
			if (m_PlayOnAwake && m_audioClip != null) Play();
		}

		void OnDisable()
		{
			Stop();
		}
	}
}
