// The start: builds the forest and lake hide-and-seek scene (L13) as its scene file would (scene files are not available here).
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L13;
using UnityEngine;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// World 0, the forest and the lake: Billy, Bobby, Cowy, Elliot and Lisa hide; the scenery is the
	/// canoe, the cuckoo pine, the sun, the wind in the swaying trees, the frog, the water lily hiding a
	/// second frog, the snail, the reeds, the owls (and the pterodactyl that scares them), the worms that
	/// climb the tree and turn into butterflies, the rope swing and the water reflections.
	/// </summary>
	public static class L13Scene
	{
		public const string Name = "L13";

		public static void Build()
		{
			GameObject root = HAS2World.Build(0,
				EAnimalsHAS2.billy, typeof(HAS2BillyAnimations), typeof(HAS2ForestBillySounds),
				EAnimalsHAS2.bobby, typeof(HAS2BobbyAnimations), typeof(HAS2ForestBobbySounds),
				EAnimalsHAS2.cowy, typeof(AnimalAnimations), typeof(HAS2ForestCowySounds),
				EAnimalsHAS2.elliot, typeof(AnimalAnimations), typeof(HAS2ForestElliotSounds),
				EAnimalsHAS2.lisa, typeof(LisaAnimations), typeof(HAS2ForestLisaSounds));
			GameObject scenery = Child(root, "Scenery");

			HAS2World.Scenery<Canoe>(scenery, "Canoe", -12f, -4.5f, "click", "IDLE", "animate");
			HAS2World.Scenery<PineCuco>(scenery, "PineCuco", -8f, 3f, "click", "IDLE", "animate");
			HAS2World.Scenery<ForestSun>(scenery, "ForestSun", 0f, 5f);

			ForestWind wind = HAS2World.Scenery<ForestWind>(scenery, "ForestWind", 6f, 5f, "forestClick");
			Animator windAnimator = Child(wind.gameObject, "Wind").AddComponent<Animator>();
			windAnimator.DefineState("IDLE", 1f, null, true);
			windAnimator.DefineState("Blow", 1f, null, true);
			windAnimator.AddTransition("IDLE", "Blow", "animate");
			wind.wind = windAnimator;
			wind.oscillate = new Oscillate[3];
			for (int i = 0; i < wind.oscillate.Length; i++)
			{
				wind.oscillate[i] = Child(scenery, "Tree " + (i + 1)).AddComponent<Oscillate>();
				wind.oscillate[i].transform.localPosition = new Vector3(2f + 4f * i, 2f, 0f);
			}

			HAS2World.Scenery<Frog>(scenery, "Frog", -4f, -4.5f, "clickFrog", "IDLE", "animate");
			WaterLillyFrog lily = HAS2World.Scenery<WaterLillyFrog>(scenery, "WaterLilly", 4f, -5f, "activateGameObject");
			lily.gameObject.AddComponent<AnimatedButton>();
			lily.frog = Child(lily.gameObject, "Lily Frog");
			lily.frog.SetActive(false);

			Snail snail = HAS2World.Scenery<Snail>(scenery, "Snail", -14f, -5f, "clickSnail", "IDLE", "Interaction");
			snail.animator = snail.GetComponent<Animator>();

			HAS2World.Scenery<Reeds>(scenery, "Reeds", 10f, -4f).scrollCamera = root.GetComponent<ScrollCamera>();
			HAS2World.Scenery<ReedLake>(scenery, "ReedLake", 13f, -4.5f);

			OwlsController owls = HAS2World.Scenery<OwlsController>(scenery, "Owls", -2f, 3f, "clickEvent");
			owls.owls = new GameObject[4];
			for (int i = 0; i < owls.owls.Length; i++)
			{
				owls.owls[i] = Child(owls.gameObject, "Owl" + (i + 1));
				Animator owlAnimator = owls.owls[i].AddComponent<Animator>();
				owlAnimator.DefineState("Hidden", 1f, null, true);
				foreach (string trigger in new[] { "show", "normal", "surprise" })
				{
					owlAnimator.DefineState(trigger, 2f);
					owlAnimator.AddTransition(null, trigger, trigger);
					owlAnimator.AddExitTransition(trigger, "Hidden");
				}
				owls.owls[i].AddComponent<Owl>();
				owls.owls[i].SetActive(false);
			}
			owls.pterodactyl = Child(owls.gameObject, "Pterodactyl");
			owls.pterodactyl.SetActive(false);
			owls.pterodactyl.AddComponent<Animator>();
			owls.pterodactyl.AddComponent<Pterodactyl>();

			WormsController worms = Child(scenery, "Worms").AddComponent<WormsController>();
			Transform[] path = new Transform[6];
			for (int i = 0; i < path.Length; i++)
			{
				path[i] = Child(worms.gameObject, "Worm Path " + i).transform;
				path[i].localPosition = new Vector3(8f + (i < 2 ? -3f + 3f * i : 0.5f * (i - 2)), -4f + (i < 2 ? 0f : 2f * (i - 1)), 0f);
			}
			GameObject prefabs = Child(scenery, "Worm Prefabs");
			prefabs.SetActive(false);
			worms.wormsPrefab = new GameObject[3];
			for (int i = 0; i < worms.wormsPrefab.Length; i++)
			{
				worms.wormsPrefab[i] = Child(prefabs, "Worm" + (i + 1));
				GameObject body = Child(worms.wormsPrefab[i], "Body");
				body.AddComponent<Animator>();
				body.AddComponent<CircleCollider2D>();
				body.AddComponent<Belsadex.Utilities.Button>().message = "clickWorm";
				body.AddComponent<WormSounds>();
				body.AddComponent<Worm>().positions = path;
			}

			Rope rope = Child(scenery, "Rope").AddComponent<Rope>();
			rope.segments = new[] { Child(rope.gameObject, "Segment").AddComponent<Rigidbody2D>() };
			// Its joint holds the segment where it hangs.
			Hold(rope.segments[0].gameObject, rope.segments[0].position);
			Child(scenery, "Sun Rays").AddComponent<WorldRotation>();
			Child(scenery, "Water Reflex").AddComponent<SpriteRenderer>().gameObject.AddComponent<WaterReflexAnimate>();

			HAS2World.Activate(root);
		}
	}
}
