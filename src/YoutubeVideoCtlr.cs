/*
 * Runs a YouTube video activity: Start registers a back handler, hides the home UI and has the
 * webview play the current activity's video id. The back button and the webview's go-back event
 * both lead to Exit.
 */
using UnityEngine;

public class YoutubeVideoCtlr : MonoBehaviour {

	#region Inspector properties

	[Header("Webview")]
	public YoutubeWebview webview;

	#endregion


	private ActivityVideoYoutube m_activity;

	private void Start()
	{
		Setup();
		Play();
	}

	private void Setup()
	{
		AppController.AddBack(OnBackPressed);

		m_activity = (ActivityVideoYoutube)AppController.GetInstance().CurrentActivity;
		
		webview.OnGoBack += OnWebviewClose;

		UIMgr.GetInstance().GetController<IHome>().Hide();
	}

	private void Play()
	{
		webview.Play(m_activity.GetVideoId());
	}

	private void OnBackPressed()
	{
		AppController.RemoveBack(OnBackPressed);
		Exit();
	}
	
	private void OnWebviewClose()
	{
		AppController.RemoveBack(OnBackPressed);
		Exit();
	}

	private void Exit()
	{
		webview.OnGoBack -= OnWebviewClose;

		// Watching through the webview always counts as completed, whichever way the user leaves.
		ActivityRuntimeData.instance.completed = true;
		AppController.GetInstance().ExitGame(true);
		webview.Hide();
	}
}
