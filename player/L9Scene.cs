// The start: builds the snow hide-and-seek scene (L9) as its scene file would (scene files are not available here).
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L9;
using UnityEngine;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// World 1, the snow: Billy, Bobby, Cowy, Elliot and Lisa hide; the scenery is the berries (counted
	/// aloud) that the squirrel eats, the gingerbread man (counted), the cabin and its icicles, the igloo,
	/// the lake with its bubbles, the goat, the macaque, the moose, the sledge, the snowman, the yeti,
	/// the snowy mountains and the water reflections.
	/// </summary>
	public static class L9Scene
	{
		public const string Name = "L9";

		public static void Build()
		{
			GameObject root = HAS2World.Build(1,
				EAnimalsHAS2.billy, typeof(HAS2BillyAnimations), typeof(HAS2SnowBillySounds),
				EAnimalsHAS2.bobby, typeof(HAS2BobbyAnimations), typeof(HAS2SnowBobbySounds),
				EAnimalsHAS2.cowy, typeof(AnimalAnimations), typeof(HAS2SnowCowySounds),
				EAnimalsHAS2.elliot, typeof(AnimalAnimations), typeof(HAS2SnowElliotSounds),
				EAnimalsHAS2.lisa, typeof(HAS2LisaAnimations), typeof(HAS2SnowLisaSounds));
			GameObject scenery = Child(root, "Scenery");

			CountElements berries = Child(scenery, "Berries").AddComponent<CountElements>();
			berries.elementSound = "Berry";
			berries.elementSoundPlural = "Berries";
			Squirrel squirrel = HAS2World.Scenery<Squirrel>(scenery, "Squirrel", -14f, 4f, "click", "IDLE", "eat", "nose");
			squirrel.eatBerries = new Berry[2];
			for (int i = 0; i < squirrel.eatBerries.Length; i++)
			{
				GameObject bush = Child(berries.gameObject, "Berry Bush " + (i + 1));
				bush.transform.localPosition = new Vector3(-12f + 1.5f * i, 3f, 0f);
				squirrel.eatBerries[i] = Berry(bush, "Berry" + (i + 1), berries);
			}

			CountElements gingerCount = Child(scenery, "Gingerbread").AddComponent<CountElements>();
			gingerCount.elementSound = "Gingerbread";
			gingerCount.elementSoundPlural = "Gingerbreads";
			HAS2World.Scenery<GingerMan>(gingerCount.gameObject, "GingerMan", -10f, -4f, "gingerClick").controller = gingerCount;

			HAS2World.Scenery<Cabin>(scenery, "Cabin", -6f, 2f);
			HAS2World.Scenery<CabinIcicles>(scenery, "CabinIcicles", -6f, 4.5f, "click", "nothing", "animate");
			HAS2World.Scenery<Igloo>(scenery, "Igloo", 6f, -2f);
			HAS2World.Scenery<Lake>(scenery, "Lake", 0f, -5f);
			SnowLake snowLake = HAS2World.Scenery<SnowLake>(scenery, "SnowLake", 2f, -5f);
			snowLake.emitters = new[] { Child(snowLake.gameObject, "Bubbles").AddComponent<EllipsoidParticleEmitter>() };
			HAS2World.Scenery<Goat>(scenery, "Goat", -2f, 4f, "click", "IDLE", "animate");
			HAS2World.Scenery<JapaneseMacaque>(scenery, "JapaneseMacaque", 4f, -4.5f, "clickMacaque", "IDLE", "animate");
			HAS2World.Scenery<Moose>(scenery, "Moose", 9f, 0f, "mooseClick", "IDLE", "animate");
			HAS2World.Scenery<Sledge>(scenery, "Sledge", 12f, -4.5f, "clickSledge");
			Snowman snowman = HAS2World.Scenery<Snowman>(scenery, "Snowman", 14f, -2f, "click", "IDLE", "animating", "hand");
			HAS2World.Scenery<Yeti>(scenery, "Yeti", 12f, 4f, "clickYeti", "IDLE", "animate");
			SnowMountains mountains = HAS2World.Scenery<SnowMountains>(scenery, "SnowMountains", 0f, 5f);
			mountains.emmiters = new[] { Child(mountains.gameObject, "Snow").AddComponent<EllipsoidParticleEmitter>() };
			mountains.emmiters[0].emit = false;
			Child(scenery, "Water Reflex").AddComponent<SpriteRenderer>().gameObject.AddComponent<WaterReflexAnimate>();

			HAS2World.Activate(root);
		}

		// A berry on its bush: it grows (bool animate) from idle and takes a tap only when idle.
		static Berry Berry(GameObject bush, string name, CountElements controller)
		{
			GameObject go = Child(bush, name);
			Animator animator = go.AddComponent<Animator>();
			animator.DefineState("idle", 1f, null, true);
			animator.DefineState("grow", 1f);
			animator.AddTransition("idle", "grow", "animate");
			animator.AddExitTransition("grow", "idle");
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
			go.AddComponent<Belsadex.Utilities.Button>().message = "clickBerry";
			Berry berry = go.AddComponent<Berry>();
			berry.controller = controller;
			return berry;
		}
	}
}
