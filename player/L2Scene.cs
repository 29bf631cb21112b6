// The start: builds the "L2" lesson scene (the instruments) as its scene file would (scene files are not available here).
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L2;
using Belsadex.Bravetor.Lessons.SI;
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The instruments: the camera, the "GameManager", the controller object "Game" (SI1Controller, its
	/// voices and the finger mover, which sends its drops there), the animal, the five instruments (named
	/// as the enum, each a body with a touch collider on a child), the reward marker (one element per
	/// instrument) and the back button.
	/// </summary>
	public static class L2Scene
	{
		public const string Name = "L2";

		public static void Build()
		{
			LessonScene.Camera();
			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject root = new GameObject("Game");
			root.SetActive(false);
			SI1Controller controller = root.AddComponent<SI1Controller>();
			root.AddComponent<SI1Voices>();
			controller.elementMover = root.AddComponent<ElementMover>();
			controller.elementMover.raycastLayer = 1 << LessonScene.ElementsLayer;

			GameObject animal = Child(root, "Animal");
			animal.transform.position = new Vector3(-5f, -1f, 0f);
			animal.AddComponent<SpriteRenderer>();
			controller.animal = animal.transform;

			string[] names = System.Enum.GetNames(typeof(ESI1Instrument));
			for (int i = 0; i < names.Length; i++)
				LessonScene.Element(root, names[i], new Vector3(-1f + 2f * i, -3f, 0f)).AddComponent<CircleCollider2D>();
			GameObject ground = Child(root, "Ground");
			ground.transform.position = new Vector3(0f, -4.1f, 0f);
			ground.AddComponent<BoxCollider2D>().size = new Vector2(30f, 1f);

			GameObject ui = Child(root, "Interface");
			ui.AddComponent<Canvas>();
			controller.marker = LessonScene.Marker(ui, names);
			Click(Child(ui, "Back"), controller.backButton);

			root.SetActive(true);
		}
	}
}
