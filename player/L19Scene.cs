// The start: builds the "L19" lesson scene (the classroom) as its scene file would (scene files are not available here).
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L19;
using SVGImporter;
using UnityEngine;
using static Bravetor.Player.LessonScene;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The classroom: the camera, the "GameManager", the controller object "Game" (MF2Controller) with the
	/// blackboard and its frame, the later boards, Lisa and Elliot (each pressable, with its AnimalTouch), the
	/// chairs ("chairN"), the horn, the bags and their hook rail ("holderN"), the pencils and the pencil box,
	/// the books and the shelf, the letter painting (one letter of strokes per round), the next button and
	/// the back button. The loose items rest where they are put (nothing holds them up here otherwise).
	/// </summary>
	public static class L19Scene
	{
		public const string Name = "L19";

		public static void Build()
		{
			LessonScene.Camera();

			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject root = new GameObject("Game");
			root.SetActive(false);
			MF2Controller controller = root.AddComponent<MF2Controller>();

			controller.blackboard = Item(root, "Blackboard", new Vector3(0f, 3f, 0f), 1);
			controller.blackboardFrame = Child(root, "BlackboardFrame");
			controller.blackboardFrame.transform.position = new Vector3(0f, 3f, 0f);
			controller.blackboardFrame.AddComponent<SVGRenderer>().sortingOrder = 2;
			controller.blackboardGrowingSortingOrder = 30;
			controller.blackboardFrameGrowingSortingOrder = 31;
			controller.blackboardGrowingScale = new Vector2(2f, 2f);
			controller.blackboardFrameGrowingScale = new Vector2(2f, 2f);
			controller.laterBackground = new GameObject[3];
			for (int i = 0; i < 3; i++)
				controller.laterBackground[i] = Item(root, "Board" + (i + 1), new Vector3(12f, 3f, 0f), 1);

			controller.lisa = Animal(root, "Lisa", new Vector3(-2f, -1f, 0f));
			controller.elliot = Animal(root, "Elliot", new Vector3(2f, -1f, 0f));
			controller.chairs = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				controller.chairs[i] = Item(root, "chair" + i, new Vector3(i == 0 ? -5f : 5f, 4f, 0f), 3);
				controller.chairs[i].AddComponent<BoxCollider2D>().isTrigger = true;
				controller.chairs[i].SetActive(false);
			}

			controller.horn = Item(root, "Horn", new Vector3(6f, 3f, 0f), 5);
			controller.horn.AddComponent<BoxCollider2D>();
			controller.horn.AddComponent<BouncingButton>();
			controller.horn.AddComponent<Horn>();
			controller.horn.SetActive(false);

			GameObject hooks = Item(root, "Hooks", new Vector3(0f, 0.5f, 0f), 5);
			controller.bagsHolders = new GameObject[2];
			controller.bags = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				controller.bagsHolders[i] = Child(hooks, "holder" + i);
				controller.bagsHolders[i].transform.position = new Vector3(i == 0 ? -4f : 4f, 0.5f, 0f);
				controller.bagsHolders[i].AddComponent<BoxCollider2D>().isTrigger = true;
				controller.bagsHolders[i].AddComponent<BouncingButton>().enabled = false;
				Bag bag = Loose(root, "Bag" + i, 6).AddComponent<Bag>();
				bag.bagVerticalOffsetWhenHanged = 0f;
				controller.bags[i] = bag.gameObject;
			}

			controller.pencilbox = Item(root, "PencilBox", new Vector3(4f, -3.5f, 0f), 10);
			controller.pencilbox.AddComponent<BoxCollider2D>().isTrigger = true;
			controller.pencilbox.AddComponent<BouncingButton>().enabled = false;
			controller.pencils = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				Pencil pencil = Loose(root, "Pencil" + i, 12).AddComponent<Pencil>();
				pencil.pencilBox = controller.pencilbox;
				controller.pencils[i] = pencil.gameObject;
			}

			controller.bookshelf = Item(root, "Bookshelf", new Vector3(7f, -1f, 0f), 8);
			controller.bookshelf.AddComponent<BoxCollider2D>().isTrigger = true;
			controller.bookshelf.AddComponent<BouncingButton>().enabled = false;
			controller.books = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				Book book = Loose(root, "Book" + i, 12).AddComponent<Book>();
				book.bookShelve = controller.bookshelf;
				controller.books[i] = book.gameObject;
			}

			Letters(root, controller, new[] { "Q", "B", "P", "B" });

			GameObject ui = Child(root, "Interface");
			ui.AddComponent<Canvas>();
			Click(Child(ui, "Back"), controller.backButton);

			root.SetActive(true);
		}

		/// <summary>Lisa or Elliot: pressable (the quiet tap, the drag to a chair), with the "touch"/"stop"/"sit" animator.</summary>
		private static GameObject Animal(GameObject parent, string name, Vector3 position)
		{
			GameObject go = Item(parent, name, position, 10);
			go.AddComponent<Animator>();
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			go.AddComponent<BoxCollider2D>();
			go.AddComponent<BouncingButton>();
			AnimalTouch touch = go.AddComponent<AnimalTouch>();
			touch.satPosition = new Vector3(0f, 0.5f, 0f);
			touch.enabled = false;
			return go;
		}

		/// <summary>A bag, pencil or book on the desk at the left, hidden until its turn; pressable, and dropped where it is let go.</summary>
		private static GameObject Loose(GameObject parent, string name, int order)
		{
			GameObject go = Item(parent, name, new Vector3(-6f, -3.5f, 0f), order);
			go.AddComponent<Rigidbody2D>().gravityScale = 0f;
			go.AddComponent<BoxCollider2D>();
			go.AddComponent<BouncingButton>();
			go.SetActive(false);
			return go;
		}
	}
}
