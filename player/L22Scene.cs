// The start: builds the laundry lesson's scene (L22, the laundry rewritten), as its scene file would (scene files are not available here).
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L22;
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The laundry as rewritten: LaundryController on "Manager" with its managers; the "Basket" holds one
	/// washable of each kind (a WashableModel with its sprites and objective word; the lesson shows five),
	/// and each washable is the same object all the way: in the basket, in the machine, on the rope and on
	/// the board. The "WashingMachine" (tap it to take a washed one out) has its "Opening", "OnButton" and
	/// spinning wheel (its washing method); the "Soap", the "Rope" with five pins and the cleaning board
	/// seen by two cameras drawing into render textures are as in the first laundry (L10Scene). Managers
	/// that act on a release are made before the interaction manager, which forgets the held object then.
	/// </summary>
	public static class L22Scene
	{
		public const string Name = "L22";

		static readonly string[] Clothes = { "Coat", "Dress", "Pants", "Scarf", "Skirt", "Socks", "Sweater", "Tee" };
		static readonly string[] Words = { "Coat", "Dress", "Shorts", "Scarf", "Skirt", "Socks", "Sweater", "T_Shirt" };

		public static void Build()
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 0f, -10f);
			Camera cam = camera.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 7.5f;

			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject root = new GameObject("Manager");
			root.SetActive(false);
			LaundryController manager = root.AddComponent<LaundryController>();
			manager.CharactersParent = new GameObject("Characters").transform;
			manager.Balloon = Balloon();
			manager.MarkerManager = Marker();

			// The machine: its body is tapped, its opening (below the body's centre) takes what is dropped in
			// near its centre: the listener measures from the main camera's plane, 10 units in front.
			GameObject machine = Box("WashingMachine", "LaundryWashingMachine", new Vector3(-10f, -2f, -0.2f), new Vector2(5f, 6f));
			machine.AddComponent<SpriteRenderer>();
			GameObject opening = Child(machine, "Opening");
			opening.transform.localPosition = new Vector3(0f, -1.5f, 0f);
			opening.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
			opening.GetComponent<BoxCollider2D>().isTrigger = true;
			WashingMachineListener listener = opening.AddComponent<WashingMachineListener>();
			listener.LaundryManager = manager;
			listener.CenterWashingMachine = opening;
			GameObject onButton = Box("OnButton", "LaundryOnButton", Vector3.zero, new Vector2(0.8f, 0.8f));
			onButton.transform.SetParent(machine.transform, false);
			onButton.transform.localPosition = new Vector3(1.5f, 2.5f, -0.3f);

			GameObject wheel = Child(machine, "Wheel");
			wheel.SetActive(false);
			WashingMachine method = wheel.AddComponent<WashingMachine>();
			method.WheelColors = Child(machine, "WheelColors");
			method.WheelColors.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
			method.WheelColors.SetActive(false);
			method.WheelSpinning = Child(machine, "WheelSpinning");
			method.WheelSpinning.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
			wheel.SetActive(true);

			LaundryWashingMachineManager machineManager = new GameObject("Washing Machine Manager").AddComponent<LaundryWashingMachineManager>();
			machineManager.LaundryManager = manager;
			machineManager.WashingMachineListener = listener;
			machineManager.WashingMethod = method;
			machineManager.Door = Child(machine, "Door");
			machineManager.GreyDoor = Child(machine, "GreyDoor");
			machineManager.InteriorWashingMachine = Child(machine, "Interior");
			machineManager.InteriorWashingMachine.AddComponent<SpriteRenderer>();
			machineManager.OnButton = onButton;
			machineManager.OnButtonScaleValues = new Vector2(0.9f, 1.2f);
			machineManager.Interiors = new Sprite[6];
			for (int i = 0; i < 6; i++)
				machineManager.Interiors[i] = Resources.Load<Sprite>("Graphics/Laundry/Interior" + i);
			GameObject soap = Box("Soap", "LaundrySoap", new Vector3(-9.57f, -2f, -0.5f), new Vector2(1f, 1f));
			soap.AddComponent<SpriteRenderer>();
			Body(soap).mass = 5f;
			machineManager.Soap = soap;
			manager.WashingMachineManager = machineManager;

			GameObject furniture = new GameObject("Furniture");
			GameObject repositionObject = new GameObject("Reposition Screen");
			repositionObject.SetActive(false);
			LaundryRepositionScreen reposition = repositionObject.AddComponent<LaundryRepositionScreen>();
			reposition.washingMachine = machine;
			reposition.furniture = furniture;
			reposition.adjustCollider = repositionObject.AddComponent<AdjustCollider>();
			repositionObject.SetActive(true);

			// The basket: one washable of each kind, hidden until the lesson picks it.
			LaundryBasketManager basket = new GameObject("Basket").AddComponent<LaundryBasketManager>();
			basket.transform.position = new Vector3(4f, -5f, -0.5f);
			basket.LaundryManager = manager;
			for (int i = 0; i < Clothes.Length; i++)
			{
				GameObject washable = new GameObject(Clothes[i]);
				washable.tag = "LaundryBasketCloth";
				washable.transform.SetParent(basket.transform, false);
				washable.transform.localPosition = new Vector3(i * 1.1f - 4f, 0f, 0f);
				WashableModel model = washable.AddComponent<WashableModel>();
				model.Objective = Words[i];
				string art = "Graphics/Laundry/Washables/" + Clothes[i] + "/";
				model.MarkerSprite = Resources.Load<Sprite>(art + "Marker");
				model.DirtySprite = Resources.Load<Sprite>(art + "Dirty");
				model.WrinkledSprite = Resources.Load<Sprite>(art + "Wrinkled");
				model.CleanedSprite = Resources.Load<Sprite>(art + "Cleaned");
				model.WashingInteriorSprite = Resources.Load<Sprite>(art + "Interior");
				model.CleanScale = Vector3.one;
				model.CleaningScale = new Vector3(0.1f, 0.1f, 1f);
				washable.AddComponent<SpriteRenderer>().sprite = model.DirtySprite;
				washable.AddComponent<PolygonCollider2D>();
				washable.SetActive(false);
				manager.WashablesList.Add(washable);
			}
			manager.BasketManager = basket;

			// The cleaning board, with the two cameras that watch it.
			GameObject board = new GameObject("CleaningBoard");
			board.transform.position = new Vector3(6f, -3f, 0f);
			board.AddComponent<SpriteRenderer>();
			board.AddComponent<RendererSort>();
			GameObject spot = Child(board, "WashableSpot");
			LaundryCleanManager cleaner = new GameObject("Clean Manager").AddComponent<LaundryCleanManager>();
			cleaner.LaundryManager = manager;
			cleaner.RenderCamera = BoardCamera("Mask Camera", board, CameraClearFlags.Depth, "TransparentFX");
			cleaner.CheckCamera = BoardCamera("Check Camera", board, CameraClearFlags.SolidColor, "OnlyMyself");
			// While shown, it paints the mask black again: it hides while a washable is cleaned.
			cleaner.RenderClear = new GameObject("Render Clear");
			cleaner.RenderClear.layer = LayerMask.NameToLayer("TransparentFX");
			cleaner.RenderClear.transform.position = board.transform.position;
			cleaner.RenderClear.transform.localScale = new Vector3(100f, 100f, 1f);
			SpriteRenderer clear = cleaner.RenderClear.AddComponent<SpriteRenderer>();
			clear.sprite = Resources.Load<Sprite>("Graphics/Laundry/Black");
			clear.color = Color.black;
			manager.CleaningBoardManager = cleaner;

			// The rope and its pins; each pin knows where each kind of washable hangs from it.
			GameObject rope = new GameObject("Rope");
			rope.transform.position = new Vector3(0f, 5f, 0f);
			Body(rope).drag = 5f;
			// Pushed up by each washable pinned, it is brought back by its joint.
			Hold(rope, rope.transform.position);
			LaundryPinRopeManager pinRope = new GameObject("Pin Rope Manager").AddComponent<LaundryPinRopeManager>();
			pinRope.LaundryManager = manager;
			pinRope.TransformWashable = spot.transform;
			pinRope.CleaningBoard = board;
			pinRope.CleaningBoardDeactivateObjects = new GameObject[0];
			pinRope.CleanerSprites = new[] { Resources.Load<Sprite>("Graphics/Laundry/Iron"), Resources.Load<Sprite>("Graphics/Laundry/IronRest"), Resources.Load<Sprite>("Graphics/Laundry/IronBrush") };
			for (int i = 1; i <= 5; i++)
			{
				GameObject pin = Child(rope, "Pin" + i);
				pin.transform.localPosition = new Vector3(i * 2.5f - 7.5f, 0f, 0f);
				pin.AddComponent<SpriteRenderer>();
				pin.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
				pin.GetComponent<BoxCollider2D>().isTrigger = true;
				PinListener pinListener = pin.AddComponent<PinListener>();
				pinListener.LaundryManager = manager;
				pinListener.Pins = new[] { pin };
				pinListener.WashablesPosition = new GameObject[Clothes.Length];
				for (int j = 0; j < Clothes.Length; j++)
				{
					GameObject hang = Child(pin, Clothes[j]);
					hang.transform.localPosition = new Vector3(0f, -1f, -0.5f);
					hang.SetActive(false);
					pinListener.WashablesPosition[j] = hang;
				}
				pinRope.Pins.Add(pin);
			}
			manager.PinRopeManager = pinRope;

			LaundryCharacterManager character = new GameObject("Character Manager").AddComponent<LaundryCharacterManager>();
			character.LaundryManager = manager;
			manager.CharacterManager = character;

			LaundryInteractionManager interaction = new GameObject("Interaction Manager").AddComponent<LaundryInteractionManager>();
			interaction.LaundryManager = manager;
			manager.InteractionManager = interaction;

			GameObject floor = Child(root, "Floor");
			floor.transform.position = new Vector3(0f, -8f, 0f);
			floor.AddComponent<BoxCollider2D>().size = new Vector2(60f, 1f);
			root.SetActive(true);
		}

		// An object with a tag and a box collider.
		static GameObject Box(string name, string tag, Vector3 position, Vector2 size)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.transform.position = position;
			go.AddComponent<BoxCollider2D>().size = size;
			return go;
		}

		// A body at rest that only code moves.
		static Rigidbody2D Body(GameObject go)
		{
			Rigidbody2D body = go.AddComponent<Rigidbody2D>();
			body.isKinematic = true;
			body.gravityScale = 0f;
			return body;
		}

		// A camera over the board that renders one layer into its own 256x256 texture.
		static Camera BoardCamera(string name, GameObject board, CameraClearFlags clearFlags, string layer)
		{
			GameObject go = new GameObject(name);
			go.transform.position = board.transform.position + new Vector3(0f, 0f, -10f);
			Camera camera = go.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 2f;
			camera.clearFlags = clearFlags;
			camera.backgroundColor = Color.black;
			camera.cullingMask = 1 << LayerMask.NameToLayer(layer);
			camera.targetTexture = new RenderTexture(256, 256, 24);
			return camera;
		}

		// The balloon shows the wanted washable's picture, by its word (or the machine's); its pictures start hidden.
		static GameObject Balloon()
		{
			GameObject balloon = new GameObject("Balloon");
			balloon.transform.localScale = Vector3.zero;
			foreach (string name in Words)
				Picture(balloon, name, "Graphics/Laundry/Balloon/" + name).gameObject.SetActive(false);
			Picture(balloon, "WashingMachine", "Graphics/Laundry/Balloon/WashingMachine").gameObject.SetActive(false);
			return balloon;
		}

		// Five rewards, one for each washable cleaned.
		static MarkerManager Marker()
		{
			GameObject marker = new GameObject("Marker");
			marker.SetActive(false);
			marker.AddComponent<Canvas>();
			MarkerManager manager = marker.AddComponent<MarkerManager>();
			manager.elements = new List<Graphic>();
			for (int i = 0; i < 5; i++)
				manager.elements.Add(Child(marker, "Element " + i).AddComponent<Image>());
			marker.SetActive(true);
			return manager;
		}
	}
}
