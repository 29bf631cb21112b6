// The start: builds the kitchen lesson's scene (L5, MH1), as its scene file would (scene files are not available here).
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L5;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The kitchen: the fridge ("FridgeDoor", with the ten foods inside, named by KitchenFood), the
	/// "Microwave" (its "MicrowaveButton" starts it) and the "Pan" in the kitchen, the pan view
	/// ("PanView", its "PanButton"), and the animal ("Lisa") whose "Mouth" takes the food. The
	/// managers and MH1Controller sit on "Manager"; "GameManager" is the lesson host; the back
	/// buttons are on the "Interface" canvas.
	/// </summary>
	public static class KitchenScene
	{
		public const string Name = "L5";

		public static void Build()
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>().orthographic = true;
			camera.transform.position = new Vector3(0f, 0f, -10f);
			new GameObject("EventSystem").AddComponent<EventSystem>();
			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject manager = new GameObject("Manager");
			manager.SetActive(false);
			MH1Controller controller = manager.AddComponent<MH1Controller>();
			controller.animal = Character.Lisa;
			controller.gender = Gender.Female;
			controller.foodConfig = manager.AddComponent<FoodConfig>();
			controller.foodParent = new GameObject("Food").transform;
			controller.kitchenParent = new GameObject("Kitchen");
			controller.panParent = new GameObject("PanView");
			controller.charactersParent = new GameObject("Characters");
			controller.foodSprites = Sprites("Raw");
			controller.cookedFoodSprites = Sprites("Cooked");
			controller.panFoodSprites = Sprites("Pan");
			controller.friedFoodSprites = Sprites("Fried");
			controller.markerManager = Marker(4);

			KitchenInteractionManager interaction = controller.kitchenInteractionManager = manager.AddComponent<KitchenInteractionManager>();
			interaction.kitchenManager = controller;
			controller.kitchenCharacterManager = manager.AddComponent<KitchenCharacterManager>();
			controller.kitchenCharacterManager.kitchenManager = controller;
			Fridge(controller, manager.AddComponent<KitchenFridgeManager>());
			Microwave(controller, manager.AddComponent<KitchenMicrowaveManager>());
			Pan(controller, manager.AddComponent<KitchenPanManager>());
			controller.kitchenPanManager.panListener.microwaveListener = controller.kitchenMicrowaveManager.microwaveListener;
			controller.kitchenMicrowaveManager.microwaveListener.panListener = controller.kitchenPanManager.panListener;
			Interface(controller, manager.AddComponent<KitchenInterfaceManager>());
			// The counter under the dish, where a food left there settles; not in the kitchen, which the pan view hides.
			GameObject counter = new GameObject("Counter");
			counter.transform.position = new Vector3(0f, -5.5f, 0f);
			counter.AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f);
			manager.SetActive(true);

			// The animal, under the characters; its mouth finds "Manager" when it wakes.
			GameObject animal = Child(controller.charactersParent, "Lisa");
			animal.transform.position = new Vector3(2.5f, -2f, 0f);
			Animator animator = animal.AddComponent<Animator>();
			foreach (string state in new[] { "StandBy", "Show", "OpenMouth", "Eat", "Disgusting", "Nono", "Interaction" })
			{
				animator.DefineState(state, 1f, state, state == "StandBy");
				animator.AddTransition(null, state, state);
				if (state != "StandBy" && state != "OpenMouth")
					animator.AddExitTransition(state, "StandBy");
			}
			animal.AddComponent<LisaSoundManagerMH1>();
			GameObject mouth = Child(animal, "Mouth");
			// Behind the food, so a touch on a food lying in the mouth finds the food.
			mouth.transform.localPosition = new Vector3(0f, 0.5f, 1f);
			Trigger(mouth, new Vector2(2f, 4f));
			mouth.AddComponent<KitchenCharacterListener>();

			KitchenRepositionScreen reposition = manager.AddComponent<KitchenRepositionScreen>();
			reposition.kitchenManager = controller;
			reposition.mainCamera = camera;
			reposition.kitchenParent = controller.kitchenParent;
			reposition.panReposition = controller.panParent.AddComponent<PanReposition>();
			reposition.panReposition.sprite = controller.kitchenPanManager.kitchenPan;
			reposition.panReposition.button = controller.kitchenPanManager.onButton;
			reposition.panReposition.progress = controller.kitchenPanManager.progress;
			controller.panParent.SetActive(false);
		}

		static Sprite[] Sprites(string kind)
		{
			List<Sprite> sprites = new List<Sprite>();
			foreach (KitchenFood food in System.Enum.GetValues(typeof(KitchenFood)))
				sprites.Add(Resources.Load<Sprite>("Kitchen/" + kind + "/" + food));
			return sprites.ToArray();
		}

		static GameObject Box(GameObject parent, string name, string tag, Vector3 position, Vector2 size)
		{
			GameObject go = Child(parent, name);
			go.tag = tag;
			go.transform.position = position;
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<BoxCollider2D>().size = size;
			return go;
		}

		static void Trigger(GameObject go, Vector2 size)
		{
			BoxCollider2D trigger = go.AddComponent<BoxCollider2D>();
			trigger.size = size;
			trigger.isTrigger = true;
		}

		/// <summary>The fridge: its door closes over the foods (closed at x 8.5 in the fridge, open at 14.62).</summary>
		static void Fridge(MH1Controller controller, KitchenFridgeManager fridge)
		{
			fridge.kitchenManager = controller;
			controller.kitchenFridgeManager = fridge;
			GameObject body = Child(controller.kitchenParent, "Fridge");
			body.transform.position = new Vector3(-2f, -1f, 0f);
			fridge.fridgeDoor = Box(body, "FridgeDoor", "KitchenFridgeDoor", Vector3.zero, new Vector2(3.5f, 5f));
			fridge.fridgeDoor.transform.localPosition = new Vector3(8.5f, 2f, -0.01f);
			List<GameObject> foods = new List<GameObject>();
			int i = 0;
			foreach (KitchenFood food in System.Enum.GetValues(typeof(KitchenFood)))
			{
				foods.Add(Box(body, food.ToString(), "KitchenFridgeFood", new Vector3(5.5f + i % 3, 2.5f - i / 3, 0f), new Vector2(0.8f, 0.8f)));
				i++;
			}
			fridge.food = foods.ToArray();
		}

		/// <summary>The microwave in the kitchen (its trigger takes the food), with its door, plate, timer, smoke, button and balloon.</summary>
		static void Microwave(MH1Controller controller, KitchenMicrowaveManager microwave)
		{
			microwave.kitchenManager = controller;
			controller.kitchenMicrowaveManager = microwave;
			// Its listener pulses its scale about 0.271, so the trigger is sized for that scale (3 x 4.6 in the world: a dragged food hangs below the finger).
			GameObject body = Box(controller.kitchenParent, "Microwave", "KitchenMicrowave", new Vector3(-7.03f, 3.84f, 0f), new Vector2(3f / 0.271f, 4.6f / 0.271f));
			body.transform.localScale = new Vector3(0.271f, 0.271f, 1f);
			body.GetComponent<Collider2D>().isTrigger = true;
			MicrowaveListener listener = microwave.microwaveListener = body.AddComponent<MicrowaveListener>();
			listener.kitchenManager = controller;
			listener.outline = Child(body, "Outline");
			listener.outline.SetActive(false);
			microwave.door = Child(body, "MicrowaveDoor");
			microwave.door.transform.localPosition = new Vector3(-2.37f, 0.09f, 0f);
			microwave.wheel = Child(body, "Plate");
			microwave.counter = Child(body, "Timer").AddComponent<TextMesh>();
			microwave.smoke = Child(body, "Smoke").AddComponent<ParticleSystem>();
			microwave.onButton = Box(controller.kitchenParent, "MicrowaveButton", "KitchenOnButton", new Vector3(-5.6f, 3.4f, -0.5f), new Vector2(0.6f, 0.6f));
			GameObject balloon = Child(body, "Balloon");
			microwave.balloon = balloon.AddComponent<HintBubble>();
			microwave.balloon.balloon = balloon.AddComponent<SpriteRenderer>();
			microwave.balloon.icon = Child(balloon, "Icon").AddComponent<SpriteRenderer>();
		}

		/// <summary>The pan in the kitchen (its trigger takes the food) and the pan view with the fire, the smoke, the button and the progress bar.</summary>
		static void Pan(MH1Controller controller, KitchenPanManager pan)
		{
			pan.kitchenManager = controller;
			controller.kitchenPanManager = pan;
			GameObject body = Box(controller.kitchenParent, "Pan", "KitchenPan", new Vector3(-7f, -3f, 0f), new Vector2(2.5f, 4f));
			body.GetComponent<Collider2D>().isTrigger = true;
			PanListener listener = pan.panListener = body.AddComponent<PanListener>();
			listener.kitchenManager = controller;
			listener.outline = Child(body, "Outline");
			listener.outline.SetActive(false);

			pan.kitchenPan = Child(controller.panParent, "FryingPan");
			pan.kitchenPan.AddComponent<SpriteRenderer>();
			pan.vitroFire = Child(controller.panParent, "Fire");
			pan.smoke = Child(controller.panParent, "Smoke").AddComponent<ParticleSystem>();
			pan.smoke.gameObject.AddComponent<ParticleSystemRenderer>();
			pan.onButton = Box(controller.panParent, "PanButton", "KitchenOnButton", new Vector3(5f, -3f, -0.5f), new Vector2(1f, 1f));
			pan.progress = Child(controller.panParent, "Progress");
			pan.progress.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("RalrezoHome/Progress"));
			pan.physicMaterial = new PhysicsMaterial2D("PanPhysicsMaterial");
		}

		/// <summary>The back buttons: to the menu (GoToSceneMH1), and back to the kitchen from the pan and from the microwave.</summary>
		static void Interface(MH1Controller controller, KitchenInterfaceManager ui)
		{
			controller.kitchenInterfaceManager = ui;
			GameObject canvas = new GameObject("Interface");
			canvas.AddComponent<Canvas>();
			GameObject menu = Child(canvas, "BackToMenu");
			GoToSceneMH1 goToScene = menu.AddComponent<GoToSceneMH1>();
			goToScene.controller = controller;
			ui.backToMenu = Click(menu, goToScene.onButton);
			ui.backToKitchenPan = Click(Child(canvas, "BackToKitchenPan"), controller.kitchenPanManager.FinishInterface);
			ui.backToKitchenMicrowave = Click(Child(canvas, "BackToKitchenMicrowave"), controller.kitchenMicrowaveManager.GetOutMicrowave);
			ui.ActivateMenuButton();
		}

		static MarkerManager Marker(int count)
		{
			GameObject marker = new GameObject("Marker");
			marker.SetActive(false);
			marker.AddComponent<Canvas>();
			MarkerManager markerManager = marker.AddComponent<MarkerManager>();
			markerManager.elements = new List<Graphic>();
			for (int i = 0; i < count; i++)
				markerManager.elements.Add(Child(marker, "Element " + i).AddComponent<Image>());
			marker.SetActive(true);
			return markerManager;
		}
	}
}
