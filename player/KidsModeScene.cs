// The start: builds the kids-mode home scene as its scene file would (scene files are not available here).
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// "Kids Mode" (AppController.LoadHomeScene's default home): the camera, the KidsModeController
	/// canvas with its view, actions, preview video, the two carousels (history on the left, activities)
	/// and their arrows, the mascot, the history/activities button, the preview frames, and the playlist
	/// controls as a root object of their own (IHome keeps them with DontDestroyOnLoad).
	/// </summary>
	public static class KidsModeScene
	{
		public const string Name = "Kids Mode";

		public static void Build()
		{
			Basics();

			GameObject root = new GameObject("Kids Mode");
			// The root stays inactive while its components and fields are set, so nothing on it
			// wakes until the SetActive(true) at the end of Build; child objects switched on
			// before then still wait for the root.
			root.SetActive(false);
			KidsModeController controller = root.AddComponent<KidsModeController>();
			controller.canvas = root.AddComponent<Canvas>();

			// Controller and actions point at each other, and both links are set before any of
			// them wakes.
			KidsModeActions actions = root.AddComponent<KidsModeActions>();
			actions.controller = controller;
			controller.actions = actions;
			controller.view = BuildView(root);
			// The actions must exist before this call, because the video's play and
			// exit-full-screen buttons are wired to them.
			controller.kidsVideo = BuildVideo(root, actions);
			controller.scroll = BuildScroll(root);
			controller.animations = BuildMascot(root, controller);

			controller.leftArrow = Click(Child(root, "Left Arrow"), actions.OnClickPrevious);
			controller.rightArrow = Click(Child(root, "Right Arrow"), actions.OnClickNext);
			Click(Child(root, "Parents Button"), actions.OnClickParents);
			controller.selectImage = Child(root, "Select Image");

			GameObject change = Child(root, "Change Scroll Button");
			controller.changeScrollButton = change.AddComponent<ChangeScrollButtonController>();
			controller.changeScrollButton.animator = change.AddComponent<Animator>();
			// This button's click goes to its own ChangeScrollButtonController, not to the
			// actions.
			Click(change, controller.changeScrollButton.ON_CLICK);

			GameObject preview = Child(root, "Preview");
			// Each preview mode gets a single frame, and the premium mode gets no title. The lines
			// below read content[0], so the count must stay at least 1.
			controller.videoMode = Frames(preview, "Video", 1, true);
			controller.interactableMode = Frames(preview, "Interactable", 1, true);
			controller.premiumMode = Frames(preview, "Premium", 1, false);
			// Both the interactable and the video preview's play buttons go to the same
			// OnClickPreview handler.
			Click(Child(controller.interactableMode.content[0].foreground, "Play Button"), actions.OnClickPreview);
			Click(Child(controller.videoMode.content[0].foreground, "Play Button"), actions.OnClickPreview);
			Click(Child(controller.premiumMode.content[0].foreground, "Premium Button"), actions.OnClickPremium);

			// The playlist bar is built as a separate root object, not under root, so it is active
			// from the moment it is created.
			BuildPlaylistControls(controller);
			root.SetActive(true);
		}

		/// <summary>
		/// What every home scene holds: the camera, tagged as the main one (IHome.Show points its canvas at
		/// Camera.main). The audio engine and UtilSound come from the first scene.
		/// </summary>
		public static void Basics()
		{
			GameObject camera = new GameObject("Main Camera");
			// This tag is what makes Camera.main return this camera.
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
		}

		/// <summary>The playlist Exit/Next bar, a root object: IHome.ON_PLAYLIST_EXIT / ON_PLAYLIST_NEXT.</summary>
		public static void BuildPlaylistControls(IHome home)
		{
			GameObject controls = new GameObject("Playlist Controls");
			controls.AddComponent<Canvas>();
			home.playlistControl = controls;
			GameObject playback = Child(controls, "Playback");
			home.playlistControlPlayback = playback.AddComponent<CanvasGroup>();
			Click(Child(playback, "Exit Button"), home.ON_PLAYLIST_EXIT);
			// The Next button is stored as playlistSkipButton. The Exit button is only wired and
			// not kept.
			home.playlistSkipButton = Click(Child(playback, "Next Button"), home.ON_PLAYLIST_NEXT);
		}

		static KidsModeView BuildView(GameObject root)
		{
			KidsModeView view = root.AddComponent<KidsModeView>();
			view.canvasSmallScreen = Child(root, "Small Screen").AddComponent<CanvasGroup>();
			view.previewCanvasBackground = Child(root, "Preview Background").AddComponent<CanvasGroup>();
			view.previewCanvasForeground = Child(root, "Preview Foreground").AddComponent<CanvasGroup>();
			return view;
		}

		static KidsVideoController BuildVideo(GameObject root, KidsModeActions actions)
		{
			GameObject video = Child(root, "Kids Video");
			// The video object is built inactive so KidsVideoController does not wake before its
			// fields are set. Even after the SetActive(true) below, it still waits for the
			// inactive root.
			video.SetActive(false);
			KidsVideoController kids = video.AddComponent<KidsVideoController>();
			GameObject screen = Child(video, "Video Screen");
			kids.videoScreen = screen;
			kids.videoRect = screen.AddComponent<RectTransform>();
			// The screen is 800 by 450, a 16:9 frame.
			kids.videoRect.sizeDelta = new Vector2(800f, 450f);
			kids.mediaPlayerCtrl = screen.AddComponent<MediaPlayerCtrl>();
			// Autoplay is off, so playback waits until something starts it.
			kids.mediaPlayerCtrl.m_bAutoPlay = false;

			GameObject controls = Child(screen, "Full Screen Controls");
			kids.fullScreenControls = controls;
			kids.inputGroup = controls.AddComponent<CanvasGroup>();
			GameObject play = Child(controls, "Play Button");
			kids.playButton = play.AddComponent<Image>();
			// Resources.Load returns null when no sprite exists at "KidsMode/play" or
			// "KidsMode/pause".
			kids.playSprite = Resources.Load<Sprite>("KidsMode/play");
			kids.pauseSprite = Resources.Load<Sprite>("KidsMode/pause");
			Click(play, actions.OnClickPlayVideo);
			Click(Child(controls, "Exit Full Screen Button"), actions.OnClickPreview);
			kids.seekBar = Child(controls, "Seek Bar").AddComponent<Slider>();
			// The screen is hidden before its parent is switched on, so the video starts without a
			// visible screen.
			screen.SetActive(false);
			video.SetActive(true);
			return kids;
		}

		static KidsModeScroll BuildScroll(GameObject root)
		{
			GameObject go = Child(root, "Scroll");
			// The scroll, each carousel and each viewport all share the same 1920 by 400 size.
			go.AddComponent<RectTransform>().sizeDelta = new Vector2(1920f, 400f);
			KidsModeScroll scroll = go.AddComponent<KidsModeScroll>();
			GameObject container = Child(go, "Scrolls Container");
			scroll.scrollsContainer = container.AddComponent<RectTransform>();
			// Only the history carousel is inverse, matching its place on the left.
			scroll.historyScroll = Carousel<KidsModeHistoryScroll>(container, "History Scroll", scroll, true);
			scroll.activitiesScroll = Carousel<KidsModeActivitiesScroll>(container, "Activities Scroll", scroll, false);
			return scroll;
		}

		/// <summary>
		/// The constraint lets one builder serve both carousel types, since KidsModeHistoryScroll
		/// is also accepted as a KidsModeActivitiesScroll.
		/// </summary>
		static T Carousel<T>(GameObject parent, string name, KidsModeScroll scroll, bool inverse) where T : KidsModeActivitiesScroll
		{
			GameObject go = Child(parent, name);
			RectTransform self = go.AddComponent<RectTransform>();
			self.sizeDelta = new Vector2(1920f, 400f);
			T carousel = go.AddComponent<T>();
			carousel.scroll = scroll;
			carousel.inverse = inverse;
			carousel.scrollContainer = self;
			carousel.viewport = Child(go, "Viewport").AddComponent<RectTransform>();
			carousel.viewport.sizeDelta = new Vector2(1920f, 400f);
			carousel.content = Child(carousel.viewport.gameObject, "Content").AddComponent<RectTransform>();
			carousel.container = Child(carousel.content.gameObject, "Items").AddComponent<RectTransform>();
			// The marker is a sibling of "Items" under "Content", so it moves with the content and
			// not with the item container.
			GameObject marker = Child(carousel.content.gameObject, "Marker");
			carousel.marker = marker.AddComponent<RectTransform>();
			marker.AddComponent<Image>();
			return carousel;
		}

		static KidsModeAnimations BuildMascot(GameObject root, KidsModeController controller)
		{
			GameObject mascot = Child(root, "Mascot");
			// The mascot is kept inactive until the animator and both eyes are set. Switching it
			// back on only clears its own flag, and it still wakes when the root does.
			mascot.SetActive(false);
			KidsModeAnimations animations = mascot.AddComponent<KidsModeAnimations>();
			animations.controller = controller;
			animations.animator = mascot.AddComponent<Animator>();
			animations.leftEye = Eye(mascot, "Left Eye");
			animations.rightEye = Eye(mascot, "Right Eye");
			mascot.SetActive(true);
			return animations;
		}

		static EyeMovement Eye(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			EyeMovement eye = go.AddComponent<EyeMovement>();
			eye.eye = go.AddComponent<RectTransform>();
			eye.pupil = Child(go, "Pupil").AddComponent<Image>();
			eye.eyelid = Child(go, "Eyelid").AddComponent<Image>();
			// Each eye uses its own transform as the reference point.
			eye.referencePoint = go.transform;
			return eye;
		}

		/// <summary>A preview mode's frames: each a hidden background and foreground, with a title if asked.</summary>
		static KidsModeController.PreviewModeContent Frames(GameObject parent, string name, int count, bool title)
		{
			KidsModeController.PreviewModeContent mode = new KidsModeController.PreviewModeContent();
			mode.content = new KidsModeController.PreviewModeContent.Content[count];
			for (int i = 0; i < count; i++)
			{
				// Frame names count from 1, for example "Video Background 1".
				GameObject background = Child(parent, name + " Background " + (i + 1));
				GameObject foreground = Child(parent, name + " Foreground " + (i + 1));
				// The background and foreground of every frame both start hidden.
				background.SetActive(false);
				foreground.SetActive(false);
				mode.content[i].background = background;
				mode.content[i].foreground = foreground;
				if (title)
					mode.content[i].title = Label(foreground, "Title", "");
			}
			return mode;
		}
	}
}
