// The start: builds the bedroom lesson's scene (L8, MH2), as its scene file would (scene files are not available here).
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L8;
using GAF.Core;
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The bedroom: two toys ("Big", "Small") to drag onto the "TopShelf" (the right one; the
	/// "BottomShelf" is the wrong one), the radio (playing at the start) and the lamp to tap, and the
	/// two animals in bed ("Lisa", "Billy"), each with a "Blanket" to pull up (a drag upwards). The
	/// managers sit on "Manager", with MH2Controller; "GameManager" is the lesson host.
	/// </summary>
	public static class BedroomScene
	{
		public const string Name = "L8";

		public static void Build()
		{
			GameObject camera = new GameObject("Main Camera");
			camera.SetActive(false);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>().orthographic = true;
			camera.transform.position = new Vector3(0f, 0f, -10f);
			camera.AddComponent<BedroomRepositionScreen>().mainCamera = camera;
			camera.SetActive(true);

			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject manager = new GameObject("Manager");
			MH2Controller controller = manager.AddComponent<MH2Controller>();
			controller.animals = new List<Character> { Character.Lisa, Character.Billy };
			controller.animators = new List<Animator> { Animal("Lisa", -2f), Animal("Billy", 3f) };
			controller.animators[0].gameObject.AddComponent<LisaSoundManagerMH2>();
			controller.animators[1].gameObject.AddComponent<BillySoundManagerMH2>();

			controller.bedroomInteractionManager = manager.AddComponent<BedroomInteractionManager>();
			controller.bedroomInteractionManager.bedroomManager = controller;

			controller.toys = new List<GameObject> { Toy("Big", -8f), Toy("Small", -5f) };
			// The floor under the toys, where a toy let go off the right shelf settles.
			GameObject floor = Child(manager, "Floor");
			floor.transform.position = new Vector3(0f, -5.5f, 0f);
			floor.AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f);
			controller.bedroomShelfManager = manager.AddComponent<BedroomShelfManager>();
			controller.bedroomShelfManager.bedroomManager = controller;
			controller.bedroomShelfManager.shelfOutline = new[] { Shelf(controller, "TopShelf", 3f, true), Shelf(controller, "BottomShelf", -3f, false) };

			GameObject radio = Body("Radio", "BedroomRadio", new Vector2(-9f, 4f), new Vector2(2f, 2f));
			controller.bedroomRadioManager = manager.AddComponent<BedroomRadioManager>();
			controller.bedroomRadioManager.bedroomManager = controller;
			controller.bedroomRadioManager.musicalNotes = Child(radio, "Musical Notes").AddComponent<ParticleSystem>();
			controller.bedroomRadioManager.backgroundMusic = Child(radio, "Background Music");
			controller.bedroomRadioManager.on = true;

			GameObject lamp = Body("Lamp", "BedroomLamp", new Vector2(-4f, 4f), new Vector2(1.5f, 2f));
			controller.bedroomLampManager = manager.AddComponent<BedroomLampManager>();
			controller.bedroomLampManager.bedroomManager = controller;
			controller.bedroomLampManager.lamp = lamp;
			controller.bedroomLampManager.lightSource = Child(lamp, "Light");
			controller.bedroomLampManager.darkness = new GameObject("Darkness");
			controller.bedroomLampManager.darkness.SetActive(false);

			controller.bedroomBlanketManager = manager.AddComponent<BedroomBlanketManager>();
			controller.bedroomBlanketManager.bedroomManager = controller;
			controller.bedroomBlanketManager.blankets = new[] { Blanket(controller.animators[0]), Blanket(controller.animators[1]) };
			controller.bedroomBlanketManager.gafMovieClips = new[] { controller.bedroomBlanketManager.blankets[0].GetComponent<GAFBakedMovieClip>(), controller.bedroomBlanketManager.blankets[1].GetComponent<GAFBakedMovieClip>() };

			GameObject futon = new GameObject("Futon");
			futon.transform.position = new Vector3(0f, -12f, 0f);
			controller.bedroomFutonManager = manager.AddComponent<BedroomFutonManager>();
			controller.bedroomFutonManager.bedroomManager = controller;
			controller.bedroomFutonManager.objectsToShow = new[] { new BedroomFutonManager.ObjectsToShow { gameObject = futon, minLimit = new Vector2(0f, -12f), maxLimit = new Vector2(0f, -5f) } };

			controller.markerManager = Marker(5);
		}

		/// <summary>
		/// An animal in bed: its animator's states by the tags the managers test, each reached by the
		/// trigger of its name; a dance ends after 3 s (FinishDance swaps the dancer).
		/// </summary>
		static Animator Animal(string name, float x)
		{
			GameObject animal = new GameObject(name);
			animal.transform.position = new Vector3(x, 0f, 0f);
			Animator animator = animal.AddComponent<Animator>();
			foreach (string state in new[] { "StandBy", "Dancing", "Nono", "Waiting", "PreSleep", "Sleep" })
			{
				animator.DefineState(state, 1f, state, state != "Dancing");
				animator.AddTransition(null, state, state);
			}
			animator.DefineState("Dancing", 3f, "Dancing");
			animator.AddExitTransition("Dancing", "StandBy");
			animator.AddBehaviour(ScriptableObject.CreateInstance<FinishDance>(), "Dancing");
			return animator;
		}

		static GameObject Body(string name, string tag, Vector2 position, Vector2 size)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.transform.position = position;
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<BoxCollider2D>().size = size;
			return go;
		}

		static GameObject Toy(string word, float x)
		{
			GameObject toy = Body(word, "BedroomToy", new Vector2(x, -4f), new Vector2(1.5f, 1.5f));
			Rigidbody2D body = toy.AddComponent<Rigidbody2D>();
			body.isKinematic = true;
			body.mass = 5f;
			body.drag = 2f;
			return toy;
		}

		static GameObject Shelf(MH2Controller controller, string name, float y, bool right)
		{
			GameObject shelf = new GameObject(name);
			// Behind the toys, so a touch on a toy lying on a shelf finds the toy.
			shelf.transform.position = new Vector3(8f, y, 1f);
			BoxCollider2D trigger = shelf.AddComponent<BoxCollider2D>();
			trigger.size = new Vector2(4f, 2f);
			trigger.isTrigger = true;
			BedroomShelfListener listener = shelf.AddComponent<BedroomShelfListener>();
			listener.bedroomManager = controller;
			listener.rightShelf = right;
			return Child(shelf, "Outline");
		}

		/// <summary>The blanket over an animal: a 50-frame clip, pulled up frame by frame.</summary>
		static GameObject Blanket(Animator animal)
		{
			GameObject blanket = Child(animal.gameObject, "Blanket");
			blanket.transform.localPosition = new Vector3(0f, -1f, 0f);
			blanket.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1.5f);
			GAFBakedMovieClip clip = blanket.AddComponent<GAFBakedMovieClip>();
			clip.settings.playAutomatically = false;
			clip.framesCount = 50;
			return blanket;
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
