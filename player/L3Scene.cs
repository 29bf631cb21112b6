// The start: builds the "L3" lesson scene (the falling toys) as its scene file would (scene files are not available here).
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons.L3;
using Belsadex.Bravetor.Lessons.SI;
using UnityEngine;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The falling toys: the camera, the "GameManager", the controller object "Game" (SI2Controller), the
	/// five toys (named as the enum, each a body with a solid circle, hidden until it falls), the floor, the
	/// three columns' finish triggers above it ("Collision Left", "Collision Middle", "Collision Right",
	/// tagged "Collision Finish Desert"), the reward marker (one element per toy) and the back button.
	/// </summary>
	public static class L3Scene
	{
		public const string Name = "L3";

		public static void Build()
		{
			LessonScene.Camera();
			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject root = new GameObject("Game");
			root.SetActive(false);
			SI2Controller controller = root.AddComponent<SI2Controller>();

			GameObject toys = Child(root, "Toys");
			controller.toys = new List<Toy>();
			string[] names = System.Enum.GetNames(typeof(EToys));
			for (int i = 0; i < names.Length; i++)
			{
				GameObject go = Child(toys, names[i]);
				go.SetActive(false);
				go.AddComponent<SpriteRenderer>();
				Rigidbody2D body = go.AddComponent<Rigidbody2D>();
				body.drag = 1f;
				body.freezeRotation = true;
				go.AddComponent<CircleCollider2D>();
				Toy toy = go.AddComponent<Toy>();
				toy.type = (EToys)i;
				controller.toys.Add(toy);
			}

			Box(root, "Floor", new Vector2(0f, -5.5f), new Vector2(20f, 1f));

			// The columns part at x = ±1.5; the side ones reach past the screen's edges.
			string[] columns = { "Collision Left", "Collision Middle", "Collision Right" };
			for (int i = 0; i < columns.Length; i++)
			{
				BoxCollider2D finish = Box(root, columns[i], new Vector2(5.75f * (i - 1), -4f), new Vector2(i == 1 ? 3f : 8.5f, 2f));
				finish.isTrigger = true;
				finish.gameObject.tag = "Collision Finish Desert";
			}

			GameObject ui = Child(root, "Interface");
			ui.AddComponent<Canvas>();
			controller.marker = LessonScene.Marker(ui, names);
			Click(Child(ui, "Back"), controller.backButton);

			root.SetActive(true);
		}

		static BoxCollider2D Box(GameObject parent, string name, Vector2 position, Vector2 size)
		{
			GameObject go = Child(parent, name);
			go.transform.position = position;
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = size;
			return box;
		}
	}
}
