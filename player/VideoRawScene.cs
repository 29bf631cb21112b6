// The start: builds the "VideoRaw" scene as its scene file would (scene files are not available here).
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The full-screen video player (ActivityVideoRaw.PlayActivity loads it outside the kids-mode player):
	/// the VideoSceneController over a MediaPlayerCtrl and its picture, the spinner, and the controls canvas
	/// (tap to show, play/pause, the position slider, back) wired through VideoSceneActions.
	/// </summary>
	public static class VideoRawScene
	{
		public const string Name = "VideoRaw";

		public static void Build()
		{
			GameObject root = new GameObject("Video Scene");
			root.SetActive(false);
			VideoSceneController controller = root.AddComponent<VideoSceneController>();
			VideoSceneActions actions = root.AddComponent<VideoSceneActions>();
			actions.m_controller = controller;

			GameObject video = Child(root, "Video");
			controller.mediaPlayerCtrl = video.AddComponent<MediaPlayerCtrl>();
			controller.mediaPlayerCtrl.m_bAutoPlay = false;
			controller.videoImage = Child(video, "Video Image").AddComponent<RawImage>();
			Click(controller.videoImage.gameObject, actions.OnCanvasPressed);
			controller.spinner = Child(root, "Spinner");
			controller.spinner.SetActive(false);

			GameObject canvas = Child(root, "Controls");
			canvas.AddComponent<Canvas>();
			VideoSceneComponents c = canvas.AddComponent<VideoSceneComponents>();
			controller._components = c;
			c.m_controller = controller;
			c._canvas = canvas.AddComponent<CanvasGroup>();
			c._mainButton = Child(canvas, "Play Pause").AddComponent<Image>();
			Click(c._mainButton.gameObject, actions.OnMainButtonPressed);
			c._slider = Child(canvas, "Slider").AddComponent<Slider>();
			c._sliderButton = Child(c._slider.gameObject, "Handle").AddComponent<Image>();
			c._current_time = Label(canvas, "Current Time", "00:00");
			c._total_time = Label(canvas, "Total Time", "00:00");
			Click(Child(canvas, "Back"), actions.OnBackPressed);

			root.SetActive(true);
		}
	}
}
