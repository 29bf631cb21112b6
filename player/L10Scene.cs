// The start: builds the laundry lesson's scene (L10, MH3), as its scene file would (scene files are not available here).
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L10;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The laundry: MH3Controller on "Manager" with its managers, the "/WashingMachine" (tap it to take a
	/// washed cloth out; the balloon has a picture of the same name) with its "Opening" (the drop-in trigger) and "OnButton", the "Soap", the
	/// "Basket" holding one hidden cloth of each kind (the lesson shows five), the "Rope" with five pins,
	/// and the ironing board seen by two cameras drawing into render textures: one paints where the iron's
	/// brush has been, the other the cloth being ironed, as the iron manager counts them. Managers that
	/// act on a release are made before the interaction manager, which forgets the held object then.
	/// The clothes the lesson makes come from the lesson's "other" bundle.
	/// </summary>
	public static class L10Scene
	{
		public const string Name = "L10";

		static readonly string[] Clothes = { "Coat", "Dress", "Pants", "Scarf", "Skirt", "Socks", "Sweater", "Tee" };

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
			MH3Controller manager = root.AddComponent<MH3Controller>();
			manager.charactersParent = new GameObject("Characters").transform;
			manager.balloon = Balloon();
			manager.markerManager = Marker();
			foreach (string cloth in Clothes)
				manager.markerClothes.Add(new MH3Controller.MarkerClothes { name = (LaundryCloth)System.Enum.Parse(typeof(LaundryCloth), cloth), sprite = Resources.Load<Sprite>("Graphics/Laundry/Marker/" + cloth) });

			// The machine: its body is tapped, its opening (below the body's centre) takes what is dropped in
			// near its centre: the listener measures from the main camera's plane, 10 units in front.
			GameObject machine = Box("WashingMachine", "LaundryWashingMachine", new Vector3(-10f, -2f, -0.2f), new Vector2(5f, 6f));
			machine.AddComponent<SpriteRenderer>();
			GameObject opening = Child(machine, "Opening");
			opening.transform.localPosition = new Vector3(0f, -1.5f, 0f);
			opening.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
			opening.GetComponent<BoxCollider2D>().isTrigger = true;
			WashingMachineListener listener = opening.AddComponent<WashingMachineListener>();
			listener.laundryManager = manager;
			listener.centerWashingMachine = opening;
			GameObject onButton = Box("OnButton", "LaundryOnButton", Vector3.zero, new Vector2(0.8f, 0.8f));
			onButton.transform.SetParent(machine.transform, false);
			onButton.transform.localPosition = new Vector3(1.5f, 2.5f, -0.3f);

			LaundryWashingMachineManager machineManager = new GameObject("Washing Machine Manager").AddComponent<LaundryWashingMachineManager>();
			machineManager.laundryManager = manager;
			machineManager.washingMachineListener = listener;
			machineManager.door = Child(machine, "Door");
			machineManager.greyDoor = Child(machine, "GreyDoor");
			machineManager.interiorWashingMachine = Child(machine, "Interior");
			machineManager.interiorWashingMachine.AddComponent<SpriteRenderer>();
			machineManager.wheelColors = Child(machine, "WheelColors");
			machineManager.wheelColors.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
			machineManager.wheelColors.SetActive(false);
			machineManager.wheelSpinning = Child(machine, "WheelSpinning");
			machineManager.wheelSpinning.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
			machineManager.onButton = onButton;
			machineManager.interiors = new Sprite[6];
			for (int i = 0; i < 6; i++)
				machineManager.interiors[i] = Resources.Load<Sprite>("Graphics/Laundry/Interior" + i);
			GameObject soap = Box("Soap", "LaundrySoap", new Vector3(-9.57f, -2f, -0.5f), new Vector2(1f, 1f));
			soap.AddComponent<SpriteRenderer>();
			Body(soap).mass = 5f;
			machineManager.soap = soap;
			manager.laundryWashingMachineManager = machineManager;

			GameObject furniture = new GameObject("Furniture");
			GameObject repositionObject = new GameObject("Reposition Screen");
			repositionObject.SetActive(false);
			LaundryRepositionScreen reposition = repositionObject.AddComponent<LaundryRepositionScreen>();
			reposition.washingMachine = machine;
			reposition.furniture = furniture;
			reposition.adjustCollider = repositionObject.AddComponent<AdjustCollider>();
			repositionObject.SetActive(true);

			// The basket: one cloth of each kind, hidden until the lesson picks it.
			LaundryBasketManager basket = new GameObject("Basket").AddComponent<LaundryBasketManager>();
			basket.transform.position = new Vector3(4f, -5f, -0.5f);
			basket.laundryManager = manager;
			basket.clothes = new GameObject[Clothes.Length];
			for (int i = 0; i < Clothes.Length; i++)
			{
				GameObject cloth = Box(Clothes[i], "LaundryBasketCloth", Vector3.zero, new Vector2(1f, 1f));
				cloth.transform.SetParent(basket.transform, false);
				cloth.transform.localPosition = new Vector3(i * 1.1f - 4f, 0f, 0f);
				cloth.AddComponent<SpriteRenderer>();
				cloth.SetActive(false);
				basket.clothes[i] = cloth;
			}
			manager.laundryBasketManager = basket;

			// The ironing board, with the two cameras that watch it.
			GameObject board = new GameObject("IroningBoard");
			board.transform.position = new Vector3(6f, -3f, 0f);
			board.AddComponent<SpriteRenderer>();
			board.AddComponent<RendererSort>();
			GameObject clothSpot = Child(board, "ClothSpot");
			LaundryIronManager iron = new GameObject("Iron Manager").AddComponent<LaundryIronManager>();
			iron.laundryManager = manager;
			iron.renderCamera = BoardCamera("Mask Camera", board, CameraClearFlags.Depth, "TransparentFX");
			iron.checkCamera = BoardCamera("Check Camera", board, CameraClearFlags.SolidColor, "OnlyMyself");
			// While shown, it paints the mask black again: it hides while a cloth is ironed.
			iron.renderClear = new GameObject("Render Clear");
			iron.renderClear.layer = LayerMask.NameToLayer("TransparentFX");
			iron.renderClear.transform.position = board.transform.position;
			iron.renderClear.transform.localScale = new Vector3(100f, 100f, 1f);
			SpriteRenderer clear = iron.renderClear.AddComponent<SpriteRenderer>();
			clear.sprite = Resources.Load<Sprite>("Graphics/Laundry/Black");
			clear.color = Color.black;
			manager.laundryIroningBoardManager = iron;

			// The rope and its pins; each pin knows where each kind of cloth hangs from it.
			GameObject rope = new GameObject("Rope");
			rope.transform.position = new Vector3(0f, 5f, 0f);
			Body(rope).drag = 5f;
			// Pushed up by each cloth pinned, it is brought back by its joint.
			Hold(rope, rope.transform.position);
			LaundryPinRopeManager pinRope = new GameObject("Pin Rope Manager").AddComponent<LaundryPinRopeManager>();
			pinRope.laundryManager = manager;
			pinRope.transformCloth = clothSpot.transform;
			pinRope.ironingBoard = board;
			pinRope.ironingBoardDeactivateObjects = new[] { basket.gameObject };
			GameObject smoke = new GameObject("Iron Smoke");
			smoke.AddComponent<ParticleSystem>();
			smoke.SetActive(false);
			pinRope.ironSmoke = smoke;
			pinRope.ironSprites = new[] { Resources.Load<Sprite>("Graphics/Laundry/Iron"), Resources.Load<Sprite>("Graphics/Laundry/IronRest"), Resources.Load<Sprite>("Graphics/Laundry/IronBrush") };
			for (int i = 1; i <= 5; i++)
			{
				GameObject pin = Child(rope, "Pin" + i);
				pin.transform.localPosition = new Vector3(i * 2.5f - 7.5f, 0f, 0f);
				pin.AddComponent<SpriteRenderer>();
				pin.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
				pin.GetComponent<BoxCollider2D>().isTrigger = true;
				PinListener pinListener = pin.AddComponent<PinListener>();
				pinListener.laundryManager = manager;
				pinListener.pins = new[] { pin };
				pinListener.clothsPosition = new GameObject[Clothes.Length];
				for (int j = 0; j < Clothes.Length; j++)
				{
					GameObject spot = Child(pin, Clothes[j]);
					spot.transform.localPosition = new Vector3(0f, -1f, -0.5f);
					spot.SetActive(false);
					pinListener.clothsPosition[j] = spot;
				}
				pinRope.pins.Add(pin);
			}
			manager.laundryPinRopeManager = pinRope;

			LaundryCharacterManager character = new GameObject("Character Manager").AddComponent<LaundryCharacterManager>();
			character.laundryManager = manager;
			manager.laundryCharacterManager = character;

			LaundryInteractionManager interaction = new GameObject("Interaction Manager").AddComponent<LaundryInteractionManager>();
			interaction.laundryManager = manager;
			manager.laundryInteractionManager = interaction;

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

		// The balloon shows the wanted cloth's picture (or the machine's); its pictures start hidden.
		static GameObject Balloon()
		{
			GameObject balloon = new GameObject("Balloon");
			balloon.transform.localScale = Vector3.zero;
			foreach (string name in Clothes)
				Picture(balloon, name, "Graphics/Laundry/Balloon/" + name).gameObject.SetActive(false);
			Picture(balloon, "WashingMachine", "Graphics/Laundry/Balloon/WashingMachine").gameObject.SetActive(false);
			return balloon;
		}

		// Five rewards, one for each cloth ironed.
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
