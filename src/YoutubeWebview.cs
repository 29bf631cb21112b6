/*
 * Shows a YouTube player page bundled in the Android assets inside a webview, passing the video id
 * as a query parameter. A "GoBack" message from the page, or the webview being destroyed while
 * shown, raises OnGoBack.
 */
using System;
using System.IO;
using UnityEngine;
using DG.Tweening;

public class YoutubeWebview : Webview
{
	
	#region Constants
	
	private const string METHOD_GOBACK = "GoBack";
	
	// Rutas relativas a la carpeta StreamingAssets
	
	private const string PLAYER_LOCAL_URL	= "YoutubePlayer/player.html";
	
	#endregion
	
	
	
	#region Events + Delegates
	
	public event Action OnGoBack;

	#endregion



	public void Play(string videoId)
	{
		string playerURL = string.Empty;

		// Obtiene la ruta del reproductor de video
		playerURL	= Path.Combine("file:///android_asset", PLAYER_LOCAL_URL);
		playerURL 	= string.Format("{0}?id={1}", playerURL, videoId);
		
		OnDestroy += OnWebviewDestroy;
		
		CreateWebview(playerURL, true, false, false);
	}

	public void Hide()
	{
		// Unsubscribing before destroying keeps a deliberate Hide from being reported as a
		// go-back.
		OnDestroy -= OnWebviewDestroy;
		DestroyWebview();
	}
	
	
	#region Overrides from Webview

	protected override void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
		if (message.path == METHOD_GOBACK)
		{
			GoBack();
		}
	}
	
	#endregion
	
	private void GoBack()
	{
		if (OnGoBack != null)
		{
			OnGoBack();
		}
	}
	
	private void OnWebviewDestroy()
	{
		GoBack();
	}
}
