using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The video player of kids mode, in the preview frame or in full screen. A preview (the clip of
/// an interactive activity) loops; a video activity plays once, is marked completed in the
/// runtime data when it reaches its end and raises OnEnd.
/// </summary>
public class KidsVideoController : MonoBehaviour
{
	private const string FULL_SCREEN_TWEEN_ID = "KidsVideoFullScreen";

	[Header("Video")]
	public MediaPlayerCtrl mediaPlayerCtrl;
	public GameObject videoScreen;

	[Header("Full screen")]
	public RectTransform videoRect;
	public GameObject fullScreenControls;

	[Header("Controls")]
	public CanvasGroup inputGroup;
	public Slider seekBar;
	public Image playButton;
	public Sprite playSprite;
	public Sprite pauseSprite;

	public event Action OnEnd;

	private bool m_preview;
	private bool m_playing;
	private bool m_fullScreen;
	private float m_fullScreenValue;
	private float m_accumPlayTime;
	private float m_accumSmallscreenPlayTime;

	private Vector2 m_smallAnchorMin;
	private Vector2 m_smallAnchorMax;
	private Vector2 m_smallPosition;
	private Vector2 m_smallSize;

	private void Awake()
	{
		// The frame set in the scene is the small (preview) one; full screen stretches it over
		// the whole parent.
		m_smallAnchorMin = videoRect.anchorMin;
		m_smallAnchorMax = videoRect.anchorMax;
		m_smallPosition = videoRect.anchoredPosition;
		m_smallSize = videoRect.sizeDelta;

		mediaPlayerCtrl.OnEnd += OnVideoEnd;
		mediaPlayerCtrl.OnVideoError += OnVideoError;

		if (fullScreenControls != null)
			fullScreenControls.SetActive(false);
	}

	private void OnDestroy()
	{
		DOTween.Kill(FULL_SCREEN_TWEEN_ID);
	}

	private void Update()
	{
		if (m_playing && mediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
		{
			m_accumPlayTime += Time.deltaTime;
			if (!m_fullScreen)
				m_accumSmallscreenPlayTime += Time.deltaTime;

			int duration = mediaPlayerCtrl.GetDuration();
			if (seekBar != null && duration > 0)
				seekBar.value = (float)mediaPlayerCtrl.GetSeekPosition() / duration;
		}
	}

	#region Video
	/// <summary>
	/// Loads a new video and plays it from the start; the play-time counters start again.
	/// </summary>
	public void ChangeVideo(string path, bool preview)
	{
		m_preview = preview;
		m_accumPlayTime = 0f;
		m_accumSmallscreenPlayTime = 0f;

		mediaPlayerCtrl.m_bLoop = preview;
		mediaPlayerCtrl.Load(path);
		Play(false);
	}

	/// <summary>
	/// resume keeps the current position (after a pause); otherwise the video starts over.
	/// </summary>
	public void Play(bool resume)
	{
		if (!resume)
			mediaPlayerCtrl.SeekTo(0);

		mediaPlayerCtrl.Play();
		m_playing = true;
		RefreshPlayButton();
	}

	public void Pause()
	{
		mediaPlayerCtrl.Pause();
		m_playing = false;
		RefreshPlayButton();
	}

	public void Stop()
	{
		mediaPlayerCtrl.Stop();
		m_playing = false;
		RefreshPlayButton();
	}

	public void TogglePlayMode()
	{
		if (m_playing)
			Pause();
		else
			Play(true);
	}

	/// <summary>
	/// Moves to the position chosen on the seek bar; play resumes playback there.
	/// </summary>
	public void PlayVideoAtSeek(bool play)
	{
		if (seekBar != null)
			mediaPlayerCtrl.SeekTo(Mathf.RoundToInt(seekBar.value * mediaPlayerCtrl.GetDuration()));

		if (play)
			Play(true);
	}

	public float GetAccumulatedPlayTime()
	{
		return m_accumPlayTime;
	}

	public float GetAccumSmallscreenPlayTime()
	{
		return m_accumSmallscreenPlayTime;
	}
	#endregion

	#region Visibility
	public void Show()
	{
		videoScreen.SetActive(true);
	}

	public void Hide()
	{
		Pause();
		videoScreen.SetActive(false);
	}

	public bool IsVisible()
	{
		return videoScreen.activeSelf;
	}

	public void SetAllowInput(bool allow)
	{
		if (inputGroup != null)
		{
			inputGroup.interactable = allow;
			inputGroup.blocksRaycasts = allow;
		}
	}
	#endregion

	#region Screen mode
	public void ToggleScreenMode()
	{
		if (m_fullScreen)
			ExitFullScreen(0.25f);
		else
			EnterFullScreen(0.25f);
	}

	public void EnterFullScreen(float duration)
	{
		m_fullScreen = true;
		SetAllowInput(true);
		if (fullScreenControls != null)
			fullScreenControls.SetActive(true);
		AnimateScreenMode(1f, duration);
	}

	public void ExitFullScreen(float duration)
	{
		m_fullScreen = false;
		SetAllowInput(false);
		if (fullScreenControls != null)
			fullScreenControls.SetActive(false);
		AnimateScreenMode(0f, duration);
	}

	public bool IsFullScreen()
	{
		return m_fullScreen;
	}

	private void AnimateScreenMode(float target, float duration)
	{
		DOTween.Kill(FULL_SCREEN_TWEEN_ID);
		if (duration <= 0f)
		{
			ApplyScreenMode(target);
		}
		else
		{
			DOTween.To(() => m_fullScreenValue, ApplyScreenMode, target, duration).SetId(FULL_SCREEN_TWEEN_ID);
		}
	}

	/// <summary>
	/// 0 is the preview frame, 1 the whole parent.
	/// </summary>
	private void ApplyScreenMode(float value)
	{
		m_fullScreenValue = value;
		videoRect.anchorMin = Vector2.Lerp(m_smallAnchorMin, Vector2.zero, value);
		videoRect.anchorMax = Vector2.Lerp(m_smallAnchorMax, Vector2.one, value);
		videoRect.anchoredPosition = Vector2.Lerp(m_smallPosition, Vector2.zero, value);
		videoRect.sizeDelta = Vector2.Lerp(m_smallSize, Vector2.zero, value);
	}
	#endregion

	private void RefreshPlayButton()
	{
		if (playButton != null)
			playButton.sprite = m_playing ? pauseSprite : playSprite;
	}

	private void OnVideoEnd()
	{
		m_playing = false;
		RefreshPlayButton();

		// A looping preview never ends; this is a video activity played to its end.
		if (!m_preview && ActivityRuntimeData.instance != null)
			ActivityRuntimeData.instance.completed = true;

		if (OnEnd != null)
			OnEnd();
	}

	private void OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
	{
		DebugSystem.LogWarning("Kids mode video error: " + errorCode);
		m_playing = false;
		RefreshPlayButton();
	}
}
