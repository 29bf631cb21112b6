// The start: the part every hide-and-seek world's scene holds (scene files are not available here).
using System;
using Belsadex.Bravetor.Lessons;
using GAF.Core;
using UnityEngine;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// Lays out a hide-and-seek world as its scene file would: "GameManager"; the main camera (far back,
	/// in front of the animals' colliders at z -99) with Jai and Jai's own camera; the controller
	/// "HAS2" (HAS2Controller with its world number, HAS2Voices, ControlsHAS2, ScrollCamera, CameraScale, and
	/// ZoomOutCamera for the opening zoom); eight
	/// hiding places "Place1".."Place8" under "World"; and each animal (AnimalHAS2, its reactions and
	/// frame sounds, an Animator with IDLE and its reaction states, a mesh, a GAF animator, a place
	/// table) with a tappable child "Collider". Objects are built inactive and woken by Activate,
	/// so every Awake finds its components and fields.
	/// </summary>
	public static class HAS2World
	{
		public const float Width = 32f;
		const int Places = 8;

		/// <summary>The world's objects; root holds the scenery the caller adds. Activate() wakes them.</summary>
		/// <summary>animals: for each, its EAnimalsHAS2, its AnimalAnimations kind and its frame-sound script (or null).</summary>
		public static GameObject Build(int numWorld, params object[] animals)
		{
			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>().orthographic = true;
			cam.transform.position = new Vector3(0f, 0f, -150f);
			GameObject jai = Child(cam, "Jai");
			jai.AddComponent<Animator>();
			JaiHAS2 jaiHAS2 = jai.AddComponent<JaiHAS2>();
			jaiHAS2._camera = Child(jai, "Jai Camera").AddComponent<Camera>();
			jaiHAS2.bubbleObj = Child(jai, "Bubble");
			jaiHAS2.bubbleObj.SetActive(false);

			GameObject root = new GameObject("HAS2");
			root.SetActive(false);
			HAS2Controller controller = root.AddComponent<HAS2Controller>();
			controller.numWorld = numWorld;
			controller.jai = jaiHAS2;
			root.AddComponent<HAS2Voices>();
			root.AddComponent<ControlsHAS2>();
			root.AddComponent<ScrollCamera>().limitesScroll = new Rect(-Width / 2, -6f, Width, 12f);
			root.AddComponent<ZoomOutCamera>().cameraScale = root.AddComponent<CameraScale>();

			GameObject world = Child(root, "World");
			Transform[] places = new Transform[Places];
			for (int i = 0; i < Places; i++)
			{
				places[i] = Child(world, "Place" + (i + 1)).transform;
				places[i].localPosition = new Vector3(-14f + i * 4f, i % 2 == 0 ? -2f : 1f, 0f);
			}

			controller.animals = new AnimalHAS2[animals.Length / 3];
			for (int i = 0; i < controller.animals.Length; i++)
				controller.animals[i] = Animal(root, (EAnimalsHAS2)animals[3 * i], (Type)animals[3 * i + 1], (Type)animals[3 * i + 2], places);
			return root;
		}

		/// <summary>Wakes the world built inactive.</summary>
		public static void Activate(GameObject root)
		{
			root.SetActive(true);
		}

		// An animal named after its type ("Billy").
		static AnimalHAS2 Animal(GameObject root, EAnimalsHAS2 type, Type reactions, Type sounds, Transform[] places)
		{
			string name = type.ToString();
			GameObject go = Child(root, char.ToUpperInvariant(name[0]) + name.Substring(1));
			Animator animator = go.AddComponent<Animator>();
			animator.DefineState("IDLE", 1f, null, true);
			foreach (string reaction in new[] { "happy", "nono", "cactus" })
			{
				animator.DefineState(reaction, 2.5f);
				animator.AddTransition(null, reaction, reaction);
				animator.AddExitTransition(reaction, "IDLE");
			}
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("HAS2/Animal"));
			go.AddComponent<GAFBakedAnimator>();
			AnimalPositions positions = go.AddComponent<AnimalPositions>();
			positions.positions = new Vector3[Places];
			positions.inverted = new bool[Places];
			positions.firstFrame = new int[Places];
			positions.parents = places;
			positions.colliderOffset = new Vector2[Places];
			go.AddComponent(reactions);
			if (sounds != null)
				go.AddComponent(sounds);
			AnimalHAS2 animal = go.AddComponent<AnimalHAS2>();
			animal.type = type;

			GameObject collider = Child(go, "Collider");
			collider.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			collider.AddComponent<Belsadex.Utilities.Button>();
			return animal;
		}

		/// <summary>
		/// A piece of scenery at x, y under root: its script T, an Animator in state idle that goes to a
		/// state of each trigger's name and back, a tappable box sending message.
		/// </summary>
		public static T Scenery<T>(GameObject root, string name, float x, float y, string message = "click", string idle = "IDLE", params string[] triggers) where T : Component
		{
			GameObject go = Child(root, name);
			go.transform.localPosition = new Vector3(x, y, 0f);
			Animator animator = go.AddComponent<Animator>();
			animator.DefineState(idle, 1f, null, true);
			foreach (string trigger in triggers)
			{
				animator.DefineState(trigger, 2f);
				animator.AddTransition(null, trigger, trigger);
				animator.AddExitTransition(trigger, idle);
			}
			go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
			go.AddComponent<Belsadex.Utilities.Button>().message = message;
			return go.AddComponent<T>();
		}
	}
}
