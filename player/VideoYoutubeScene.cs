// The start: builds the "VideoYoutube" scene as its scene file would (scene files are not available here).
using UnityEngine;

namespace Bravetor.Player
{
	/// <summary>
	/// The YouTube player (ActivityVideoYoutube.PlayActivity loads it): YoutubeVideoCtlr with the
	/// YoutubeWebview that opens the player page in a web view.
	/// </summary>
	public static class VideoYoutubeScene
	{
		public const string Name = "VideoYoutube";

		public static void Build()
		{
			GameObject root = new GameObject("Youtube");
			root.SetActive(false);
			YoutubeVideoCtlr controller = root.AddComponent<YoutubeVideoCtlr>();
			controller.webview = root.AddComponent<YoutubeWebview>();
			root.SetActive(true);
		}
	}
}
