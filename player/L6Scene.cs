// The start: builds the desert hide-and-seek scene (L6) as its scene file would (scene files are not available here).
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L6;
using UnityEngine;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// World 2, the desert: Billy, Bobby, Cowy and Lisa hide; the scenery is the beetle on its path, the
	/// camel with its droppings, the skull, the pan, the shooting stars (counted aloud), and the UFO with
	/// the camel bridge.
	/// </summary>
	public static class L6Scene
	{
		public const string Name = "L6";

		public static void Build()
		{
			GameObject root = HAS2World.Build(2,
				EAnimalsHAS2.billy, typeof(HAS2BillyAnimations), typeof(HAS2BillySounds),
				EAnimalsHAS2.bobby, typeof(HAS2BobbyAnimations), typeof(HAS2BobbySounds),
				EAnimalsHAS2.cowy, typeof(AnimalAnimations), typeof(HAS2CowySounds),
				EAnimalsHAS2.lisa, typeof(HAS2LisaAnimations), null);
			GameObject scenery = Child(root, "Scenery");

			Beetle beetle = HAS2World.Scenery<Beetle>(scenery, "Beetle", -12f, -4f);
			beetle.timeLap = 20f;
			beetle.points = new Transform[5];
			for (int i = 0; i < beetle.points.Length; i++)
			{
				beetle.points[i] = Child(scenery, "Beetle Path " + i).transform;
				beetle.points[i].localPosition = new Vector3(-12f + 2f * (i % 4), -4f + (i % 4 == 1 || i % 4 == 2 ? 1f : 0f), 0f);
			}

			Camel camel = HAS2World.Scenery<Camel>(scenery, "Camel", -6f, -3f, "click", "IDLE", "animate");
			camel.shit = Child(camel.gameObject, "Camel Shit").AddComponent<CamelShit>();
			camel.shit.image = new Texture2D(8, 8);

			HAS2World.Scenery<DesertSkull>(scenery, "DesertSkull", 0f, -4f, "click", "IDLE", "animate");
			HAS2World.Scenery<DesertPan>(scenery, "DesertPan", 4f, -4f);

			CountElements stars = Child(scenery, "Stars").AddComponent<CountElements>();
			stars.elementSound = "Star";
			stars.elementSoundPlural = "Stars";
			for (int i = 0; i < 3; i++)
			{
				GameObject turn = Child(stars.gameObject, "Star Turn " + (i + 1));
				turn.transform.localPosition = new Vector3(-8f + 8f * i, 4f, 0f);
				DesertStar star = Star(turn, "DesertStar" + (i + 1));
				star.controller = stars;
			}

			GameObject ufo = Child(scenery, "UFO");
			ufo.transform.localPosition = new Vector3(12f, 4f, 0f);
			ufo.AddComponent<Animator>();
			ufo.AddComponent<AndroidUFO>();
			UFOManager ufoManager = ufo.AddComponent<UFOManager>();
			ufoManager.camel = camel.gameObject;
			Child(ufo, "CamelBridge").AddComponent<CamelBridge>().ufoManager = ufoManager;

			HAS2World.Activate(root);
		}

		// A shooting star, shown (state Appear) until tapped; then it falls and comes back.
		static DesertStar Star(GameObject turn, string name)
		{
			GameObject go = Child(turn, name);
			Animator animator = go.AddComponent<Animator>();
			animator.DefineState("Appear", 1f, null, true);
			animator.DefineState("Fall", 2f);
			animator.DefineState("Hidden", 1f, null, true);
			animator.AddTransition("Appear", "Fall", "animate");
			animator.AddExitTransition("Fall", "Hidden");
			animator.AddTransition("Hidden", "Appear", "appear");
			go.AddComponent<MeshFilter>().mesh = new Mesh();
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("HAS2/Star"));
			go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
			go.AddComponent<Belsadex.Utilities.Button>();
			return go.AddComponent<DesertStar>();
		}
	}
}
