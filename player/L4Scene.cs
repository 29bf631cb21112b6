// The start: builds the "L4" lesson scene (the fruit tree) as its scene file would (scene files are not available here).
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L4;
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The fruit tree: the camera, the "GameManager", the controller object "Game" (SI3Controller, its voices
	/// and the stand-by animations; the animal comes from the activity's "other" bundle), the tree with its
	/// fruit slots, the fruits' lists and the ground, the finger mover (ElementMover with MoveFruits), the
	/// walls, the count sign, the hint balloon, the reward marker (one element per fruit, named as the fruit)
	/// and the back button.
	/// </summary>
	public static class L4Scene
	{
		public const string Name = "L4";

		public static void Build()
		{
			LessonScene.Camera();

			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject root = new GameObject("Game");
			root.SetActive(false);
			SI3Controller controller = root.AddComponent<SI3Controller>();
			root.AddComponent<SI3Voices>();
			root.AddComponent<StandByAnimation>().animalAnimationList = new List<StandByAnimation.AnimalAnimation>();

			GameObject ground = Child(root, "ground");
			ground.transform.position = new Vector3(0f, -4.5f, 0f);
			ground.AddComponent<BoxCollider2D>().size = new Vector2(20f, 1f);
			GameObject groundFruits = Child(root, "GroundFruits");

			GameObject fruitsObject = Child(root, "Fruits");
			Fruits fruits = fruitsObject.AddComponent<Fruits>();
			fruits.treeFruits = new List<Fruit>();
			fruits.groundFruits = new List<Fruit>();
			CreateFruits create = fruitsObject.AddComponent<CreateFruits>();
			DropFruits drop = fruitsObject.AddComponent<DropFruits>();
			drop.groundFruits = groundFruits.transform;
			controller.fruits = fruits;

			GameObject tree = Child(root, "Tree");
			TreeTop top = tree.AddComponent<TreeTop>();
			top.dropFruits = drop;
			GameObject branches = Child(tree, "Branches");
			branches.transform.position = new Vector3(2f, 3f, 0f);
			top.parts = new[] { branches.AddComponent<Rigidbody2D>() };
			// The scene holds the tree top on its trunk (joints are not simulated here): it keeps its place as TreeTop pushes it.
			top.parts[0].constraints = RigidbodyConstraints2D.FreezePosition;
			Transform[] slots = new Transform[12];
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i] = Child(tree, "Slot" + (i + 1)).transform;
				slots[i].position = new Vector3(-1f + 1.2f * (i % 6), 1.5f + 1.2f * (i / 6), 0f);
			}
			LessonScene.Set(create, "positions", slots);

			GameObject mover = Child(root, "Mover");
			ElementMover elementMover = mover.AddComponent<ElementMover>();
			elementMover.raycastLayer = 1 << LessonScene.ElementsLayer;
			mover.AddComponent<MoveFruits>().groundFruits = groundFruits.transform;
			controller.elementMover = elementMover;

			GameObject borders = Child(root, "Borders");
			PhysicsBorders walls = borders.AddComponent<PhysicsBorders>();
			walls.left = Child(borders, "Left").transform;
			walls.right = Child(borders, "Right").transform;
			walls.left.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 20f);
			walls.right.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 20f);
			controller.borders = borders;

			GameObject signal = Child(root, "Signal");
			signal.transform.position = new Vector3(5f, -1f, 0f);
			controller.signal = signal.AddComponent<TextMesh>();

			GameObject balloon = Child(root, "Balloon");
			HintBubble bubble = balloon.AddComponent<HintBubble>();
			bubble.balloon = balloon.AddComponent<SpriteRenderer>();
			bubble.icon = Child(balloon, "Icon").AddComponent<SpriteRenderer>();
			controller.balloon = bubble;

			GameObject ui = Child(root, "Interface");
			ui.AddComponent<Canvas>();
			controller.marker = LessonScene.Marker(ui, System.Enum.GetNames(typeof(Belsadex.Bravetor.Lessons.SI.ESI3Fruits)));
			GameObject back = Child(ui, "Back");
			Click(back, controller.backButton);
			controller.backButttonGameObject = back.transform;

			root.SetActive(true);
		}
	}
}
