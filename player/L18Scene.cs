// The start: builds the "L18" lesson scene (the animals, MF1) as its scene file would (scene files are not available here).
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L18;
using UnityEngine;
using static Bravetor.Player.LessonScene;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The animals: the camera, the "GameManager", the controller object "Game" (MF1Controller) with
	/// Lisa, Billy and Cowy (each pressable, with its MF1AnimalTouch and an animator whose "touch"
	/// trigger plays TOUCH), the letter painting (one letter of strokes per round) and the next button.
	/// </summary>
	public static class L18Scene
	{
		public const string Name = "L18";

		public static void Build()
		{
			LessonScene.Camera();

			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject root = new GameObject("Game");
			root.SetActive(false);
			MF1Controller controller = root.AddComponent<MF1Controller>();
			string[] animals = { "Lisa", "Billy", "Cowy" };
			for (int i = 0; i < animals.Length; i++)
			{
				GameObject animal = Item(root, animals[i], new Vector3(-4f + 4f * i, -2f, 0f), 10);
				Animator animator = animal.AddComponent<Animator>();
				animator.DefineState("IDLE", 1f, null, true);
				animator.DefineState("TOUCH", 1f);
				animator.AddTransition(null, "TOUCH", "touch");
				animator.AddExitTransition("TOUCH", "IDLE");
				animal.AddComponent<BoxCollider2D>();
				animal.AddComponent<BouncingButton>();
				animal.AddComponent<MF1AnimalTouch>();
			}
			Letters(root, controller, new[] { "L", "B", "C" });

			root.SetActive(true);
		}
	}
}
