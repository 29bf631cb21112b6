using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The intro video on the start screen. Show decides whether it plays and who is told when it is
/// over; Play runs it through the MediaPlayerCtrl to its end (or to an error) and then hides it.
/// </summary>
public class VideoController : MonoBehaviour
{
	[Header("Video")]
	public MediaPlayerCtrl mediaPlayerCtrl;

	/// <summary>
	/// File name relative to StreamingAssets, or a URL.
	/// </summary>
	public string videoFile = "intro.mp4";

	private bool m_show;
	private bool m_ended;
	private Action m_onEnd;

	/// <summary>
	/// With show false the video is skipped and onEnd runs as soon as Play is started.
	/// </summary>
	public void Show(bool show, Action onEnd)
	{
		m_show = show;
		m_onEnd = onEnd;
		gameObject.SetActive(show);
	}

	public IEnumerator Play()
	{
		if (m_show)
		{
			m_ended = false;
			mediaPlayerCtrl.OnEnd += OnVideoEnd;
			mediaPlayerCtrl.OnVideoError += OnVideoError;

			mediaPlayerCtrl.Load(videoFile);
			mediaPlayerCtrl.Play();

			while (!m_ended)
			{
				yield return null;
			}

			mediaPlayerCtrl.OnEnd -= OnVideoEnd;
			mediaPlayerCtrl.OnVideoError -= OnVideoError;
			mediaPlayerCtrl.Stop();
		}

		gameObject.SetActive(false);

		if (m_onEnd != null)
		{
			Action onEnd = m_onEnd;
			m_onEnd = null;
			onEnd();
		}
	}

	private void OnVideoEnd()
	{
		m_ended = true;
	}

	/// <summary>
	/// A video that cannot be opened is skipped rather than holding up the start.
	/// </summary>
	private void OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
	{
		DebugSystem.LogWarning("Intro video error: " + errorCode);
		m_ended = true;
	}
}
