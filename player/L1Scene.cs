// The start: builds the "L1" lesson scene (the piñata) as its scene file would (scene files are not available here).
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.BP;
using Belsadex.Bravetor.Lessons.L1;
using UnityEngine;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The piñata: the camera, the "GameManager", the object "Game" (EatFoodState, BP1Controller and the
	/// finger mover, which sends its takes and drops there), the rope (anchor joint, segments, the end the
	/// finger grabs with the piñata hanging from it), the three animals (each with its mouth, animator and
	/// hint bubble "Bubble"), the eight treats inside (two of each shape, named shape and number), the
	/// reward marker (one element per shape) and the back button.
	/// </summary>
	public static class L1Scene
	{
		public const string Name = "L1";

		public static void Build()
		{
			LessonScene.Camera();
			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject root = new GameObject("Game");
			root.SetActive(false);
			root.AddComponent<EatFoodState>();
			BP1Controller controller = root.AddComponent<BP1Controller>();
			root.AddComponent<ElementMover>().raycastLayer = 1 << LessonScene.ElementsLayer;

			GameObject rope = Child(root, "Rope");
			PinataRope pinataRope = rope.AddComponent<PinataRope>();
			pinataRope.anchorPoint = Child(rope, "Anchor").transform;
			pinataRope.anchorPoint.position = new Vector3(0f, 5f, 0f);
			GameObject first = Child(rope, "Segment1");
			first.transform.position = new Vector3(0f, 4f, 0f);
			first.AddComponent<HingeJoint2D>();
			GameObject last = Child(rope, "RopeEnd");
			last.transform.position = new Vector3(0f, 2f, 0f);
			last.layer = LessonScene.ElementsLayer;
			last.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2f);
			pinataRope.segmentsRigidBody = new[] { first.AddComponent<Rigidbody2D>(), last.AddComponent<Rigidbody2D>() };
			// The scene's joints hold the rope up (joints are not simulated here): its segments do not fall.
			pinataRope.segmentsRigidBody[0].gravityScale = pinataRope.segmentsRigidBody[1].gravityScale = 0f;
			pinataRope.segmentsLineRenderer = new[] { first.AddComponent<LineRenderer>(), last.AddComponent<LineRenderer>() };
			GameObject pinata = Child(last, "Pinata");
			pinata.AddComponent<SpriteRenderer>();
			controller.pinata = pinata.AddComponent<Pinata>();

			PinataMover mover = rope.AddComponent<PinataMover>();
			mover.pinata = pinata;
			mover.firstRopePoint = first.transform;
			mover.lastRopePoint = last.transform;
			mover.layerRaycast = 1 << LessonScene.ElementsLayer;
			controller.pinataMover = mover;

			controller.cowy = Animal(root, "Cowy", -6f);
			controller.lisa = Animal(root, "Lisa", -3.5f);
			controller.billy = Animal(root, "Billy", 6f);

			controller.foods = Child(root, "Foods");
			string[] shapes = { "circle", "heart", "square", "triangle" };
			for (int i = 0; i < 8; i++)
			{
				GameObject food = LessonScene.Element(controller.foods, shapes[i % 4] + (i / 4 + 1), new Vector3(-0.5f + 0.9f * i, -3.5f, 0f));
				// Its shape's picture, which the hint bubble shows when the shape is asked.
				food.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Pinata/" + shapes[i % 4]);
				food.AddComponent<Food>().type = (EGame2Figure)(i % 4);
				food.AddComponent<Animator>();
				food.AddComponent<CircleCollider2D>();
			}

			GameObject ground = Child(root, "Ground");
			ground.transform.position = new Vector3(0f, -4.6f, 0f);
			ground.AddComponent<BoxCollider2D>().size = new Vector2(30f, 1f);

			GameObject ui = Child(root, "Interface");
			ui.AddComponent<Canvas>();
			LessonScene.Marker(ui, shapes);
			Click(Child(ui, "Back"), AppController.GoBack);

			root.SetActive(true);
		}

		// An animal: its mouth, its animator (on a child, as PinataAnimal looks it up) and its hint bubble.
		static PinataAnimal Animal(GameObject parent, string name, float x)
		{
			GameObject go = Child(parent, name);
			go.transform.position = new Vector3(x, -1f, 0f);
			PinataAnimal animal = go.AddComponent<PinataAnimal>();
			GameObject mouth = Child(go, "Mouth");
			mouth.transform.localPosition = new Vector3(0f, 1f, 0f);
			animal.mouthTransform = mouth.transform;
			Animator animator = Child(go, "Body").AddComponent<Animator>();
			animator.DefineState("idle", 1f, loop: true);
			animator.DefineState("burp", 1f);
			animator.AddTransition(null, "burp", "burp");
			animator.AddExitTransition("burp", "idle");
			GameObject bubble = Child(go, "Bubble");
			bubble.transform.localPosition = new Vector3(0f, 2.5f, 0f);
			HintBubble hint = bubble.AddComponent<HintBubble>();
			hint.balloon = bubble.AddComponent<SpriteRenderer>();
			hint.icon = Child(bubble, "Icon").AddComponent<SpriteRenderer>();
			return animal;
		}
	}
}
