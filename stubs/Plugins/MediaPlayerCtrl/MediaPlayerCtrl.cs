// Stand-in for the Easy Movie Texture plug-in's MediaPlayerCtrl video player (not available here).
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A video player without decoding. Load takes a file name or URL and, on the next frame,
/// reports ready (OnReady) or, for a local path that does not exist or an empty name, an error
/// (OnVideoError). Playing advances the position by game time; a video lasts DefaultDurationMs
/// (3 s unless a test changes it) and then ends (OnEnd), or starts over when m_bLoop is set.
/// </summary>
public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY,
		READY,
		END,
		PLAYING,
		PAUSED,
		STOPPED,
		ERROR
	}

	public enum MEDIAPLAYER_ERROR
	{
		MEDIA_ERROR_NONE,
		MEDIA_ERROR_UNKNOWN,
		MEDIA_ERROR_IO,
		MEDIA_ERROR_UNSUPPORTED
	}

	public delegate void VideoReady();
	public delegate void VideoEnd();
	public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);
	public delegate void VideoFirstFrameReady();

	/// <summary>Length of every video in milliseconds, since no video is decoded here.</summary>
	public static int DefaultDurationMs = 3000;
	/// <summary>Frame size reported for a loaded video.</summary>
	public static int DefaultWidth = 1280;
	public static int DefaultHeight = 720;

	public string m_strFileName;
	public bool m_bAutoPlay = true;
	public bool m_bLoop;

	public VideoReady OnReady;
	public VideoEnd OnEnd;
	public VideoError OnVideoError;
	public VideoFirstFrameReady OnVideoFirstFrameReady;

	MEDIAPLAYER_STATE m_state = MEDIAPLAYER_STATE.NOT_READY;
	bool m_loadPending;
	bool m_playWhenReady;
	bool m_firstFrameSent;
	float m_positionMs;
	int m_durationMs;

	void Start()
	{
		if (!m_loadPending && m_state == MEDIAPLAYER_STATE.NOT_READY && !string.IsNullOrEmpty(m_strFileName))
			Load(m_strFileName);
	}

	/// <summary>Opens a video; it becomes ready (or fails) on the next frame.</summary>
	public void Load(string strFileName)
	{
		m_strFileName = strFileName;
		m_state = MEDIAPLAYER_STATE.NOT_READY;
		m_loadPending = true;
		m_playWhenReady = false;
		m_firstFrameSent = false;
		m_positionMs = 0f;
		m_durationMs = 0;
	}

	public void Play()
	{
		switch (m_state)
		{
			case MEDIAPLAYER_STATE.NOT_READY:
				m_playWhenReady = true;
				break;
			case MEDIAPLAYER_STATE.END:
				m_positionMs = 0f;
				m_state = MEDIAPLAYER_STATE.PLAYING;
				break;
			case MEDIAPLAYER_STATE.READY:
			case MEDIAPLAYER_STATE.PAUSED:
			case MEDIAPLAYER_STATE.STOPPED:
				m_state = MEDIAPLAYER_STATE.PLAYING;
				break;
		}
	}

	public void Pause()
	{
		if (m_state == MEDIAPLAYER_STATE.PLAYING)
			m_state = MEDIAPLAYER_STATE.PAUSED;
		m_playWhenReady = false;
	}

	public void Stop()
	{
		m_playWhenReady = false;
		if (m_state == MEDIAPLAYER_STATE.NOT_READY || m_state == MEDIAPLAYER_STATE.ERROR)
			return;
		m_state = MEDIAPLAYER_STATE.STOPPED;
		m_positionMs = 0f;
	}

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return m_state;
	}

	/// <summary>Position in milliseconds.</summary>
	public int GetSeekPosition()
	{
		return (int)m_positionMs;
	}

	/// <summary>Moves to a position in milliseconds (kept within the video).</summary>
	public void SeekTo(int iSeek)
	{
		if (!IsLoaded())
			return;
		m_positionMs = Mathf.Clamp(iSeek, 0, m_durationMs);
	}

	/// <summary>Length in milliseconds; 0 until loaded.</summary>
	public int GetDuration()
	{
		return IsLoaded() ? m_durationMs : 0;
	}

	public int GetVideoWidth()
	{
		return IsLoaded() ? DefaultWidth : 0;
	}

	public int GetVideoHeight()
	{
		return IsLoaded() ? DefaultHeight : 0;
	}

	/// <summary>Copies the current frame to the target texture; nothing is drawn here.</summary>
	public void Call_UpdateVideoTexture()
	{
	}

	bool IsLoaded()
	{
		return m_state != MEDIAPLAYER_STATE.NOT_READY && m_state != MEDIAPLAYER_STATE.ERROR;
	}

	void Update()
	{
		if (m_loadPending)
		{
			m_loadPending = false;
			FinishLoad();
			return;
		}
		if (m_state != MEDIAPLAYER_STATE.PLAYING)
			return;

		if (!m_firstFrameSent)
		{
			m_firstFrameSent = true;
			if (OnVideoFirstFrameReady != null)
				OnVideoFirstFrameReady();
			if (m_state != MEDIAPLAYER_STATE.PLAYING)
				return;
		}

		m_positionMs += Time.deltaTime * 1000f;
		if (m_positionMs < m_durationMs)
			return;
		if (m_bLoop && m_durationMs > 0)
		{
			m_positionMs %= m_durationMs;
			return;
		}
		m_positionMs = m_durationMs;
		m_state = MEDIAPLAYER_STATE.END;
		if (OnEnd != null)
			OnEnd();
	}

	void FinishLoad()
	{
		MEDIAPLAYER_ERROR error = CheckSource(m_strFileName);
		if (error != MEDIAPLAYER_ERROR.MEDIA_ERROR_NONE)
		{
			m_state = MEDIAPLAYER_STATE.ERROR;
			Debug.LogWarning("MediaPlayerCtrl: cannot open video '" + m_strFileName + "' (" + error + ").");
			if (OnVideoError != null)
				OnVideoError(error, MEDIAPLAYER_ERROR.MEDIA_ERROR_NONE);
			return;
		}
		m_durationMs = Math.Max(0, DefaultDurationMs);
		m_positionMs = 0f;
		m_state = MEDIAPLAYER_STATE.READY;
		bool play = m_bAutoPlay || m_playWhenReady;
		m_playWhenReady = false;
		if (OnReady != null)
			OnReady();
		if (play && m_state == MEDIAPLAYER_STATE.READY)
			m_state = MEDIAPLAYER_STATE.PLAYING;
	}

	// An empty name is invalid; a local path (absolute or file://) must exist. URLs and names
	// relative to the streamed assets are accepted, since video files are not shipped.
	static MEDIAPLAYER_ERROR CheckSource(string name)
	{
		if (string.IsNullOrEmpty(name))
			return MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN;
		string local = null;
		if (name.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			local = Uri.UnescapeDataString(name.Substring("file://".Length));
		else if (name.IndexOf("://", StringComparison.Ordinal) < 0 && Path.IsPathRooted(name))
			local = name;
		if (local != null && !File.Exists(local))
			return MEDIAPLAYER_ERROR.MEDIA_ERROR_IO;
		return MEDIAPLAYER_ERROR.MEDIA_ERROR_NONE;
	}
}
