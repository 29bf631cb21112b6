// The start: builds the bathroom lesson's scene (L12, MH4), as its scene file would (scene files are not available here).
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L12;
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The bathroom: MH4Controller on "Manager" (the character's setup finds it by that name), the
	/// "GameManager", the marker, the balloon and the props the child drags, each with the tag, collider
	/// and body the interaction manager looks for: "Toothbrush" (its "Head" child brushes the mouth),
	/// "Glass" under the tap, "Sponge", "Shower" and "Dryer". The character itself comes from the
	/// lesson's "other" bundle, with its "Mouth" and "Body". Draggable props sit in front (z -1) so a
	/// touch on them is not taken by the character behind, and have no gravity, as the room's limits
	/// would hold them.
	/// </summary>
	public static class L12Scene
	{
		public const string Name = "L12";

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
			MH4Controller manager = root.AddComponent<MH4Controller>();
			manager.charactersParent = new GameObject("Characters").transform;
			manager.balloon = Balloon();
			manager.markerManager = Marker();

			GameObject screen = new GameObject("Screen Reposition");
			screen.SetActive(false);
			BathroomScreenReposition reposition = screen.AddComponent<BathroomScreenReposition>();
			reposition.mainCamera = camera;
			reposition.duckPicture = new GameObject("Duck Picture");
			screen.SetActive(true);

			BathroomInteractionManager interaction = new GameObject("Interaction Manager").AddComponent<BathroomInteractionManager>();
			interaction.bathroomManager = manager;
			manager.bathroomInteractionManager = interaction;

			// Toothbrush: the brush body is dragged; its head, just behind it, is the trigger that brushes the mouth.
			GameObject brush = Prop("Toothbrush", "BathroomBrush", new Vector3(4f, -4f, -1f), new Vector2(2.5f, 0.6f));
			brush.AddComponent<EnhancementShake>();
			GameObject head = Child(brush, "Head");
			head.transform.localPosition = new Vector3(0f, 0f, 0.5f);
			head.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			head.GetComponent<BoxCollider2D>().isTrigger = true;
			head.AddComponent<Rigidbody2D>().isKinematic = true;
			ToothbrushListener brushListener = head.AddComponent<ToothbrushListener>();
			brushListener.bathroomManager = manager;
			brushListener.topView = Resources.Load<Sprite>("Graphics/Bathroom/Toothbrush/Top");
			brushListener.sideView = Resources.Load<Sprite>("Graphics/Bathroom/Toothbrush/Side");
			brushListener.sideViewClean = Resources.Load<Sprite>("Graphics/Bathroom/Toothbrush/SideClean");
			brush.GetComponent<SpriteRenderer>().sprite = brushListener.sideView;
			GameObject brushBubbles = new GameObject("Tooth Bubbles");
			brushBubbles.AddComponent<ParticleSystem>();
			brushBubbles.SetActive(false);
			brushListener.bubblesPrefab = brushBubbles;
			manager.toothBrushListener = brushListener;

			// The tap fills the glass; its water materials carry the fill levels.
			GameObject tap = new GameObject("Tap");
			tap.SetActive(false);
			BathroomTapManager tapManager = tap.AddComponent<BathroomTapManager>();
			tapManager.bathroomManager = manager;
			tapManager.waterTop = Child(tap, "Water Top");
			tapManager.waterStream = Child(tap, "Water Stream");
			tapManager.waterStream.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("RalrezoHome/Fill"));
			tapManager.waterMask = Child(tap, "Water Mask");
			tapManager.waterMask.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("RalrezoHome/Fill"));
			tap.SetActive(true);
			manager.bathroomTapManager = tapManager;

			GameObject glass = Prop("Glass", "BathroomGlass", new Vector3(6f, -4f, -1f), new Vector2(0.8f, 1.2f));
			glass.AddComponent<EnhancementShake>();
			GlassListener glassListener = glass.AddComponent<GlassListener>();
			glassListener.bathroomManager = manager;
			manager.glassListener = glassListener;

			GameObject sponge = Prop("Sponge", "BathroomSponge", new Vector3(8f, -4f, -1f), new Vector2(1.2f, 0.8f));
			sponge.AddComponent<EnhancementShake>();
			SpongeListener spongeListener = sponge.AddComponent<SpongeListener>();
			spongeListener.bathroomManager = manager;
			GameObject bubble = new GameObject("Bubble Template");
			bubble.transform.position = new Vector3(0f, -30f, 0f);
			Child(bubble, "Foam");
			spongeListener.bubble = bubble;
			manager.spongeListener = spongeListener;

			BathroomBrushManager brushManager = new GameObject("Brush Manager").AddComponent<BathroomBrushManager>();
			brushManager.bathroomManager = manager;
			brushManager.objectsToShow = new[] { Slide<BathroomBrushManager.ObjectsToShow>(brush, new Vector2(4f, -12f), new Vector2(4f, -4f)) };
			manager.bathroomBrushManager = brushManager;

			// The shower head follows the finger; its spring brings it back to its place (2, 7) when let go. The water drops run while it is held.
			GameObject shower = Prop("Shower", "BathroomShower", new Vector3(2f, 20f, 0f), new Vector2(1.5f, 1.5f));
			Hold(shower, new Vector2(2f, 7f));
			BathroomShowerManager showerManager = new GameObject("Shower Manager").AddComponent<BathroomShowerManager>();
			showerManager.bathroomManager = manager;
			showerManager.shower = shower;
			showerManager.waterDrops = Child(shower, "Water Drops").AddComponent<ParticleSystem>();
			showerManager.objectsToShow = new[] { Slide<BathroomShowerManager.ObjectsToShow>(shower, new Vector2(2f, 20f), new Vector2(2f, 7f)) };
			manager.bathroomShowerManager = showerManager;

			GameObject dryer = Prop("Dryer", "BathroomDryer", new Vector3(12f, -20f, -1f), new Vector2(1.5f, 1f));
			dryer.AddComponent<EnhancementShake>();
			BathroomDryerManager dryerManager = new GameObject("Dryer Manager").AddComponent<BathroomDryerManager>();
			dryerManager.bathroomManager = manager;
			dryerManager.dryer = dryer;
			dryerManager.objectsToShow = new[] { Slide<BathroomDryerManager.ObjectsToShow>(dryer, new Vector2(12f, -20f), new Vector2(8f, -4f)) };
			manager.bathroomDryerManager = dryerManager;

			root.SetActive(true);
		}

		// A draggable prop: sprite, box collider and a body that only the finger moves.
		static GameObject Prop(string name, string tag, Vector3 position, Vector2 size)
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.transform.position = position;
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<BoxCollider2D>().size = size;
			Rigidbody2D body = go.AddComponent<Rigidbody2D>();
			body.isKinematic = true;
			body.gravityScale = 0f;
			body.mass = 5f;
			body.drag = 5f;
			return go;
		}

		// One entry of a manager's objectsToShow list (the managers each declare the same class).
		static T Slide<T>(GameObject go, Vector2 min, Vector2 max) where T : new()
		{
			T entry = new T();
			typeof(T).GetField("gameObject").SetValue(entry, go);
			typeof(T).GetField("minLimit").SetValue(entry, min);
			typeof(T).GetField("maxLimit").SetValue(entry, max);
			return entry;
		}

		// The balloon shows the wanted object's picture: one child per step's object.
		static GameObject Balloon()
		{
			GameObject balloon = new GameObject("Balloon");
			balloon.transform.localScale = Vector3.zero;
			foreach (string name in new[] { "Toothbrush", "Glass", "Sponge", "HairDryer" })
				Child(balloon, name).AddComponent<SpriteRenderer>();
			return balloon;
		}

		// Three rewards: the glass, the shower and the dryer.
		static MarkerManager Marker()
		{
			GameObject marker = new GameObject("Marker");
			marker.SetActive(false);
			marker.AddComponent<Canvas>();
			MarkerManager manager = marker.AddComponent<MarkerManager>();
			manager.elements = new System.Collections.Generic.List<Graphic>();
			for (int i = 0; i < 3; i++)
				manager.elements.Add(Child(marker, "Element " + i).AddComponent<Image>());
			marker.SetActive(true);
			return manager;
		}
	}
}
