// The start: builds the kitchen lesson's scene as rewritten (L21), as its scene file would (scene files are not available here).
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L21;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The kitchen as rewritten: KitchenController, its KitchenComponents and managers on "Manager";
	/// the fridge ("FridgeDoor", with the ten foods inside, each a FoodModel named by its objective
	/// word), the "Microwave" (its "MicrowaveButton" starts and stops it) and the "Pan" (its "PanButton"
	/// ends the frying). The animal comes from the "other" bundle under "Characters", its "Mouth"
	/// takes the food. "GameManager" is the lesson host.
	/// </summary>
	public static class L21Scene
	{
		public const string Name = "L21";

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
			KitchenController controller = manager.AddComponent<KitchenController>();
			KitchenComponents components = controller.Components = manager.AddComponent<KitchenComponents>();
			manager.AddComponent<KitchenVoices>().Controller = controller;
			components.MarkerManager = Marker(4);
			components.AnimalsInLesson = new[] { Character.Billy, Character.Cowy, Character.Elliot, Character.Lisa };
			components.CharactersParent = new GameObject("Characters");
			components.CharactersParent.transform.position = new Vector3(2.5f, -2f, 0f);
			components.FoodParent = new GameObject("Food");
			components.Backgrounds = new[] { new GameObject("Background").AddComponent<SpriteRenderer>() };
			components.MusicBackground = "Game/Music";
			components.VoiceIntro = "Other/2";
			GameObject kitchen = new GameObject("Kitchen");

			GameObject balloon = Child(components.CharactersParent, "Balloon");
			HintBubble bubble = balloon.AddComponent<HintBubble>();
			bubble.balloon = balloon.AddComponent<SpriteRenderer>();
			bubble.icon = Child(balloon, "Icon").AddComponent<SpriteRenderer>();
			bubble.enabled = false;
			components.Balloon = balloon;

			KitchenInteractionManager interaction = components.InteractionManager = manager.AddComponent<KitchenInteractionManager>();
			interaction.KitchenController = controller;
			components.CharacterManager = manager.AddComponent<CharacterManager>();
			components.CharacterManager.KitchenController = controller;
			Fridge(controller, kitchen, manager.AddComponent<KitchenFridgeManager>());
			Microwave(controller, kitchen, manager.AddComponent<KitchenMicrowaveManager>());
			Pan(controller, kitchen, manager.AddComponent<PanManager>());
			components.PanManager.PanListener.MicrowaveListener = components.MicrowaveManager.MicrowaveListener;
			components.MicrowaveManager.MicrowaveListener.PanListener = components.PanManager.PanListener;
			// The counter under the dish, where a food left there settles.
			GameObject counter = Child(kitchen, "Counter");
			counter.transform.position = new Vector3(0f, -5.5f, 0f);
			counter.AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f);
			manager.SetActive(true);
		}

		static GameObject Box(GameObject parent, string name, string tag, Vector3 position, Vector2 size)
		{
			GameObject go = Child(parent, name);
			go.tag = tag;
			go.transform.position = position;
			go.AddComponent<BoxCollider2D>().size = size;
			return go;
		}

		/// <summary>The fridge: its door slides open over the foods (closed at x 8.5 in the fridge, open at 14.62).</summary>
		static void Fridge(KitchenController controller, GameObject kitchen, KitchenFridgeManager fridge)
		{
			fridge.kitchenController = controller;
			controller.Components.FridgeManager = fridge;
			GameObject body = Child(kitchen, "Fridge");
			body.transform.position = new Vector3(-2f, -1f, 0f);
			fridge.fridgeDoor = Box(body, "FridgeDoor", "KitchenFridgeDoor", Vector3.zero, new Vector2(3.5f, 5f));
			fridge.fridgeDoor.AddComponent<SpriteRenderer>();
			fridge.fridgeDoor.transform.localPosition = new Vector3(8.5f, 2f, -0.01f);
			fridge.DoorDisplacement = 6.12f;
			fridge.food = new List<GameObject>();
			List<FoodModel> models = new List<FoodModel>();
			int i = 0;
			foreach (KeyValuePair<KitchenFood, string> food in LessonObjectiveWords.words_L5)
			{
				GameObject go = Box(body, food.Value, "KitchenFridgeFood", new Vector3(5.5f + i % 3, 2.5f - i / 3, 0f), new Vector2(0.8f, 0.8f));
				go.AddComponent<EnhacementBouncing>();
				FoodModel model = go.AddComponent<FoodModel>();
				model.Objective = food.Value;
				model.Marker = Resources.Load<Sprite>("Kitchen/Marker/" + food.Key);
				model.FreshCooked = Resources.Load<Sprite>("Kitchen/Raw/" + food.Key);
				model.Cooked = Resources.Load<Sprite>("Kitchen/Cooked/" + food.Key);
				// In front of the microwave, so a touch there finds the food.
				model.CookPosition = new Vector3(0f, 0f, -1f);
				model.Decoration = Child(go, "Decoration");
				model.Decoration.AddComponent<SpriteRenderer>();
				fridge.food.Add(go);
				models.Add(model);
				i++;
			}
			controller.Components.FoodToEat = models.ToArray();
		}

		/// <summary>The microwave (its trigger takes the food) with its outline, the cooking spot and its button.</summary>
		static void Microwave(KitchenController controller, GameObject kitchen, KitchenMicrowaveManager microwave)
		{
			microwave.KitchenController = controller;
			controller.Components.MicrowaveManager = microwave;
			// Its listener pulses its scale about 0.271, so the trigger is sized for that scale (3 x 4.6 in the world: a dragged food hangs below the finger).
			GameObject body = Box(kitchen, "Microwave", "KitchenMicrowave", new Vector3(-7.03f, 3.84f, 0f), new Vector2(3f / 0.271f, 4.6f / 0.271f));
			body.transform.localScale = new Vector3(0.271f, 0.271f, 1f);
			body.GetComponent<Collider2D>().isTrigger = true;
			MicrowaveListener listener = microwave.MicrowaveListener = body.AddComponent<MicrowaveListener>();
			listener.KitchenController = controller;
			listener.Outline = Child(body, "Outline");
			listener.Outline.SetActive(false);
			listener.CookPosition = Child(body, "CookPosition");
			Box(kitchen, "MicrowaveButton", "KitchenOnButton", new Vector3(-5.1f, 3.4f, -0.5f), new Vector2(0.6f, 0.6f));
		}

		/// <summary>The pan (its trigger takes the food) with its outline and its button.</summary>
		static void Pan(KitchenController controller, GameObject kitchen, PanManager pan)
		{
			pan.KitchenController = controller;
			controller.Components.PanManager = pan;
			// Behind the food fried on it.
			GameObject body = Box(kitchen, "Pan", "KitchenPan", new Vector3(-7f, -3f, 0.5f), new Vector2(2.5f, 4f));
			body.GetComponent<Collider2D>().isTrigger = true;
			PanListener listener = pan.PanListener = body.AddComponent<PanListener>();
			listener.KitchenController = controller;
			listener.Outline = Child(body, "Outline");
			listener.Outline.SetActive(false);
			Box(kitchen, "PanButton", "KitchenOnButton", new Vector3(-4.5f, -3f, -0.5f), new Vector2(0.8f, 0.8f));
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
