/*
 * Plays a single video activity full screen through a MediaPlayerCtrl and drives its overlay
 * controls. Start picks a local or streaming source and launches a coroutine that waits for the
 * player's ready event, sizes the image, starts playback and then waits for the end or error
 * event. LateUpdate keeps the seek slider, time label, auto-hide timer and buffering spinner in
 * step each frame, while the button, canvas and slider handlers pause, seek and resume. VideoEnded
 * and the back handler both leave through OnBackPressed, which unsubscribes player events and
 * records completion.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class VideoSceneController : MonoBehaviour {
	public VideoSceneComponents _components;

	
	#region inspector properties
	
	[Header("Video")]
	public MediaPlayerCtrl mediaPlayerCtrl;
	public RawImage videoImage;

	[Header("Controls Management")]
	public float time_show_canvas = 0.5f;
	public float m_time_to_auto_hide = 2f;
	public float slider_scale = 4f;
	/// <summary>
	/// Minimum gap in milliseconds between seeks issued while the slider is being dragged.
	/// </summary>
	public double TimeBetweenDraw = 250f;
	public float m_time_increase_ping_pong = 0.25f;

	[Header("Controls images")]
	public Sprite m_playImage;
	public Sprite m_pauseImage;

	[Header("Spinner")]
	public GameObject spinner;
		
	#endregion

	
	private string video_path;
	private bool videoReady = false;
	private bool videoEnd = false;
	private bool videoError = false;

	private bool playingVideo = false;

	/// <summary>
	/// Starts true, so the first change in playback position hides the spinner.
	/// </summary>
	private bool m_spinner = true;
	private int currentFrame = 0;
	private float m_spinnerTime = 0f;
	/// <summary>
	/// Playback position sampled on the previous LateUpdate; CheckSpinner compares against it to
	/// detect a stall.
	/// </summary>
	private int m_nextFrame = 0;

	private ActivityVideoRaw m_activity;

	//Controles
	bool controlsShowed = false;
	private bool m_autoHideControls = false;
	private float m_time_acum = 0f;
	private DateTime lastTimeDrag;

	/// <summary>
	/// Set only when playback reaches its end; OnBackPressed copies it into the completion flag, so
	/// leaving early records the activity as not completed.
	/// </summary>
	private Boolean ended;
	
	void Start()
	{
		Setup();
		UIMgr.GetInstance().GetController<IHome>().Hide();
		m_activity = (ActivityVideoRaw)AppController.GetInstance().CurrentActivity;
		ended = false;
		StartReproductionVideoInList ();

		// Controls start hidden and ignore input; the first canvas tap fades them in.
		_components._canvas.alpha = 0f;
		_components._canvas.interactable = false;
		_components._canvas.blocksRaycasts = false;
		controlsShowed = false;
	}

	private void Setup()
	{
		AppController.AddBack(OnBackPressed);
	}

	private void StartReproductionVideoInList()
	{
		InitializeView();
		
		// Prefers the local copy when one is available; drag seeking refreshes the texture only
		// for the streaming source.
		if (m_activity.CanPlayFromLocal())
		{
			video_path = m_activity.LocalURI;
		} else {
			video_path = m_activity.StreamingURI;
		}

		StartCoroutine(StartTheVideoCoroutine());
	}

	private void InitializeView()
	{
		_components._mainButton.sprite = m_pauseImage;
	}

	// It's necessary to have N frames, to load the video
	private IEnumerator StartTheVideoCoroutine()
	{
		videoReady = false;
		videoEnd = false;
		
		// Handlers are attached here and removed in OnBackPressed. The loop below yields once per
		// frame until the ready callback sets videoReady. An error stops the coroutine without
		// leaving the scene, while an end before ready is handled as a finished video.
		mediaPlayerCtrl.OnReady += new MediaPlayerCtrl.VideoReady(OnVideoReady);
		mediaPlayerCtrl.OnEnd += new MediaPlayerCtrl.VideoEnd(OnVideoEnd);
		mediaPlayerCtrl.OnVideoError += new MediaPlayerCtrl.VideoError(OnVideoError);

		mediaPlayerCtrl.Load(video_path);
		
		while (!videoReady)
		{
			if (videoError)
			{
				yield break;
			}
			
			if (videoEnd)
			{
				VideoEnded();
				yield break;
			}
			
			yield return 0;
		}

		// Ajustar el video
		float ratio = (float)mediaPlayerCtrl.GetVideoHeight () / (float)mediaPlayerCtrl.GetVideoWidth ();
		float imageHeight = this.videoImage.GetComponent<RectTransform> ().rect.width * ratio;

		videoImage.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, imageHeight);
		playingVideo = true;
		mediaPlayerCtrl.Play();

		// The slider works in whole seconds; positions passed to SeekTo are the slider value times
		// 1000.
		int total_time = ConvertFloat (mediaPlayerCtrl.GetDuration () / 1000);

		_components._slider.maxValue = total_time;
		_components._slider.minValue = 0f;
		_components._slider.value = 0f;
		_components._total_time.text = FormatTime (total_time);

		WaitScreen.Hide ();

		while (!videoEnd)
		{
			if (videoError)
			{
				playingVideo = false;
				yield break;
			}
			
			yield return 0;
		}

		VideoEnded();
	}

	public void VideoEnded()
	{
		ActivityRuntimeData.instance.completed = true;
		ended = true;
		// Completion is set before OnBackPressed, which writes ended back into the same flag.
		OnBackPressed();
	}

	private void PauseVideo()
	{
		playingVideo = false;
		_components._mainButton.sprite = m_playImage;
		mediaPlayerCtrl.Pause();
		HideSpinning();
	}

	private void PlayVideo()
	{
		playingVideo = true;
		_components._mainButton.sprite = m_pauseImage;
		mediaPlayerCtrl.Play();
	}

	private void OnVideoReady()
	{
		videoReady = true;
	}

	private void OnVideoEnd()
	{
		videoEnd = true;
	}

	private void OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
	{
		videoError = true;
	}

	private void OnFrameChanged(int frame)
	{
		HideSpinning();
	}

	public void OnMainButtonPressed()
	{
		// Bounces the button to double size and back, each half taking m_time_increase_ping_pong
		// seconds.
		_components._mainButton.transform.DOScale (new Vector3 (2f, 2f, 2f), m_time_increase_ping_pong).OnComplete (() => {
			_components._mainButton.transform.DOScale (new Vector3 (1f, 1f, 1f), m_time_increase_ping_pong);
		});

		if( !playingVideo) {
			PlayVideo ();
		}else{
			PauseVideo ();
		}

		// Restarts the hide countdown so the controls stay up for the full delay after a tap.
		StartAutoHide ();
	}

	public void OnCanvasPressed()
	{
		ShowControls (time_show_canvas);
	}

	private void ShowControls(float time)
	{
		// Stops any running fade so a quick second tap reverses it instead of competing with it.
		_components._canvas.DOKill ();

		if( !controlsShowed ) {
			_components._canvas.DOFade (1f, time);
			UIMgr.GetInstance().GetController<IHome>().ShowButtonAnimation (1f, time);
		} else {
			_components._canvas.DOFade (0f, time);
			UIMgr.GetInstance().GetController<IHome>().ShowButtonAnimation (0f, time);
		}

		controlsShowed = !controlsShowed;

		// Interactivity and raycast blocking follow the new state, so hidden controls ignore
		// touches.
		_components._canvas.interactable = controlsShowed;
		_components._canvas.blocksRaycasts = controlsShowed;

		if( controlsShowed ) {
			StartAutoHide();
		}else {
			StopAutoHide();
		}
	}

	public void OnBeginDrag()
	{
		// Playback pauses and the hide countdown stops for the whole drag, while the handle grows
		// to slider_scale.
		PauseVideo ();
		StopAutoHide ();
		_components._sliderButton.transform.DOScale (new Vector3 (slider_scale, slider_scale, slider_scale), m_time_increase_ping_pong);
		lastTimeDrag = DateTime.UtcNow;
	}

	public void OnDrag()
	{
		int seconds = ConvertFloat( _components._slider.value);
		_components._current_time.text = FormatTime (seconds);

		// Throttles seeking: with the default 250 ms, a drag issues at most about four seeks per
		// second while the label updates on every call.
		if ((DateTime.UtcNow - lastTimeDrag).TotalMilliseconds > TimeBetweenDraw) {
			mediaPlayerCtrl.SeekTo( ConvertFloat(_components._slider.value * 1000));
			lastTimeDrag = DateTime.UtcNow;

			if (!m_activity.CanPlayFromLocal())
			{	
				mediaPlayerCtrl.Call_UpdateVideoTexture();
			}			
		}
	}

	public void OnDragEnd()
	{
		int seconds = ConvertFloat( _components._slider.value);
		_components._current_time.text = FormatTime (seconds);
		// A final seek lands on the exact released position; then the handle shrinks and playback
		// resumes through FakeOnDragEnd.
		mediaPlayerCtrl.SeekTo( ConvertFloat(_components._slider.value * 1000));
		_components._sliderButton.transform.DOScale (new Vector3 (1f, 1f, 1f), m_time_increase_ping_pong);	
		StartCoroutine (FakeOnDragEnd ());
		StartAutoHide ();
	}

	IEnumerator FakeOnDragEnd()
	{
		// No espera a que cargue
		HideSpinning();
		PlayVideo();

		yield break;
	}

	public void OnClick()
	{
		// A tap on the slider seeks to the tapped second between a pause and a play, which also
		// resets the play/pause sprite.
		PauseVideo ();
		int seconds = ConvertFloat( _components._slider.value);
		_components._current_time.text = FormatTime (seconds);
		mediaPlayerCtrl.SeekTo( ConvertFloat(_components._slider.value * 1000));
		PlayVideo ();
	}

	public void OnBackPressed()
	{
		// Stops LateUpdate from moving the slider and CheckSpinner from sampling the player.
		playingVideo = false;
		
		if(mediaPlayerCtrl != null ){
			// Removing with new delegate instances works because delegates compare equal by target
			// and method.
			mediaPlayerCtrl.OnReady -= new MediaPlayerCtrl.VideoReady(OnVideoReady);
			mediaPlayerCtrl.OnEnd -= new MediaPlayerCtrl.VideoEnd(OnVideoEnd);
			mediaPlayerCtrl.OnVideoError -= new MediaPlayerCtrl.VideoError(OnVideoError);
		}
		if (ActivityRuntimeData.instance != null)
		{
			ActivityRuntimeData.instance.completed = ended;
		}

		AppController.RemoveBack(OnBackPressed);
		AppController.GetInstance().ExitGame (true);
	}


	void OnApplicationPause( bool pauseStatus )
	{
		PauseVideo ();
		// Clearing the flag first makes the following toggle always fade the controls in and start
		// the auto-hide timer.
		controlsShowed = false;
		OnCanvasPressed ();
	}

	void LateUpdate()
	{
		// After m_time_to_auto_hide seconds without a restart the controls toggle off;
		// StopAutoHide then disarms the timer.
		if(m_autoHideControls) {
			m_time_acum += Time.deltaTime;
			if( m_time_acum >= m_time_to_auto_hide ) {
				if( controlsShowed ) {
					OnCanvasPressed();
				}
				StopAutoHide();				
			}
		}

		// While playing, the slider follows the player; otherwise, as during a drag, the label
		// follows the slider.
		int seconds = ConvertFloat( _components._slider.value);

		if (playingVideo)
		{	
			seconds = ConvertFloat( mediaPlayerCtrl.GetSeekPosition() / 1000);
			_components._slider.value = seconds;
		}

		_components._current_time.text = FormatTime (seconds);
		CheckSpinner ();
	}

	private void CheckSpinner()
	{
		// Shows the spinner once the position has stayed unchanged across frames for a total of
		// 0.25 s, and hides it as soon as the position moves again.
		if (playingVideo)
		{
			if (!m_spinner)
			{
				currentFrame = mediaPlayerCtrl.GetSeekPosition();
				
				if (currentFrame == m_nextFrame)
				{
					m_spinnerTime += Time.deltaTime;

					if (m_spinnerTime >= 0.25f)
					{
						ShowSpinning();
						m_spinnerTime = 0f;
						m_spinner = true;
					}
				}
				else
				{
					m_spinnerTime = 0f;
				}
			}
			else
			{
				currentFrame = mediaPlayerCtrl.GetSeekPosition();

				if (currentFrame != m_nextFrame)
				{
					HideSpinning();
					m_spinner = false;
				}
			}

			m_nextFrame = mediaPlayerCtrl.GetSeekPosition();
		}
	}

	private int ConvertFloat(float value)
	{
		return Mathf.FloorToInt(value);
	}

	/// <summary>
	/// Formats whole seconds as mm:ss, e.g. 125 becomes 02:05; TimeSpan.Minutes holds only the
	/// minutes within the hour.
	/// </summary>
	private string FormatTime(int seconds) {
		TimeSpan time = new System.TimeSpan(0,0,seconds);
		return string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds );
	}

	private void StartAutoHide() {
		m_time_acum = 0f;
		m_autoHideControls = true;
	}

	private void StopAutoHide() {
		// Leaves the counter at the limit while the timer is disarmed; StartAutoHide resets it to
		// zero.
		m_time_acum = m_time_to_auto_hide;
		m_autoHideControls = false;
	}

	private void ShowSpinning()
	{
		spinner.SetActive(true);
	}

	private void HideSpinning()
	{
		spinner.SetActive(false);
	}
}
