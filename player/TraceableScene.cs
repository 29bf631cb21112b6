// The start: builds the "Traceable" scene (word recognition of a letter) as its scene file would (scene files are not available here).
using Belsadex.Bravetor.WordRecognition;
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The letter tracing: the camera, "Traceable" (the activity's script with its word label and
	/// celebration particles), the "WordRecognitionLauncher" with its tracing area "WordRecognition"
	/// (a collider over the letter, holding the hidden "LetterAnimation" with its states SHOWS, TOUCH and
	/// IDLE), the hint "Hand" and the "Next" button.
	/// </summary>
	public static class TraceableScene
	{
		public const string Name = "Traceable";

		public static void Build()
		{
			Camera cam = LessonScene.Camera();

			GameObject root = new GameObject("WordRecognitionLauncher");
			root.SetActive(false);
			WordRecognitionLauncher launcher = root.AddComponent<WordRecognitionLauncher>();

			GameObject area = Child(root, "WordRecognition");
			area.AddComponent<BoxCollider2D>().size = new Vector2(8f, 8f);
			WordRecognitionManager manager = area.AddComponent<WordRecognitionManager>();
			manager.m_cameraMain = cam;
			launcher.wordRecognition = area;

			GameObject letter = Child(area, "LetterAnimation");
			letter.SetActive(false);
			letter.AddComponent<SpriteRenderer>();
			Animator animator = letter.AddComponent<Animator>();
			animator.DefineState("IDLE", 1f, null, true);
			animator.DefineState("SHOWS", 1f);
			animator.DefineState("TOUCH", 1f);
			animator.AddTransition(null, "SHOWS", "SHOWS");
			animator.AddTransition(null, "TOUCH", "TOUCH");
			animator.AddExitTransition("SHOWS", "IDLE");
			animator.AddExitTransition("TOUCH", "IDLE");
			letter.AddComponent<WordRecognitionAnimatorController>();
			letter.AddComponent<WordAnimationAudio>();
			manager.m_animation = letter;

			GameObject hand = Child(root, "Hand");
			hand.SetActive(false);
			hand.AddComponent<SpriteRenderer>();
			hand.AddComponent<Animator>();
			hand.AddComponent<HandTimeout>();
			launcher.hand = hand;

			GameObject ui = Child(root, "Interface");
			ui.AddComponent<Canvas>();
			launcher.buttonNext = Click(Child(ui, "Next"), launcher.endAnimation);

			GameObject go = new GameObject("Traceable");
			go.SetActive(false);
			Traceable traceable = go.AddComponent<Traceable>();
			traceable.wordLabel = Label(ui, "Word", string.Empty);
			traceable.celebrationParticles = Child(go, "Celebration").AddComponent<ParticleSystem>();

			root.SetActive(true);
			go.SetActive(true);
		}
	}
}
