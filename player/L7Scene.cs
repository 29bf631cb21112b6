// The start: builds the ocean hide-and-seek scene (L7) as its scene file would (scene files are not available here).
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L7;
using GAF.Core;
using UnityEngine;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// World 3, the ocean: Billy, Bobby and Lisa hide; the scenery is the whale, the submarine (a GAF clip
	/// with a normal and a blue loop), the starfish on its path, the shipwreck and its kraken, the tentacle
	/// with its coin, the steamboat, the treasure's bubbles, a rock that speaks, a shoal and the lights.
	/// </summary>
	public static class L7Scene
	{
		public const string Name = "L7";

		public static void Build()
		{
			GameObject root = HAS2World.Build(3,
				EAnimalsHAS2.billy, typeof(HAS2BillyAnimations), null,
				EAnimalsHAS2.bobby, typeof(HAS2BobbyAnimations), null,
				EAnimalsHAS2.lisa, typeof(HAS2LisaAnimations), null);
			GameObject scenery = Child(root, "Scenery");

			Whale whale = HAS2World.Scenery<Whale>(scenery, "Whale", -12f, 2f, "click", "IDLE", "fish", "water");
			Animator whaleAnimator = whale.GetComponent<Animator>();
			whaleAnimator.DefineState("Blink", 0.5f);
			whaleAnimator.AddTransition("IDLE", "Blink", "blink");
			whaleAnimator.AddExitTransition("Blink", "IDLE");

			Submarine submarine = HAS2World.Scenery<Submarine>(scenery, "Submarine", -4f, 3f);
			submarine.gafMovieClip = submarine.gameObject.AddComponent<GAFBakedMovieClip>();
			submarine.gafMovieClip.framesCount = 121;
			submarine.gafMovieClip.play();

			StarFish starFish = HAS2World.Scenery<StarFish>(scenery, "StarFish", 2f, -4.5f, "click", "IDLE", "animate");
			starFish.timeLap = 30f;
			starFish.points = new Transform[4];
			for (int i = 0; i < starFish.points.Length; i++)
			{
				starFish.points[i] = Child(scenery, "StarFish Path " + i).transform;
				starFish.points[i].localPosition = new Vector3(2f + 2f * i, -4.5f + (i % 2) * 0.5f, 0f);
			}

			Shipwreck shipwreck = HAS2World.Scenery<Shipwreck>(scenery, "Shipwreck", 8f, -3f, "click", "IDLE", "animate");
			shipwreck.soundsOrderFrame = new[] { 0 };
			shipwreck.soundsOrderName = new[] { "Game/Shipwreck" };
			shipwreck.kraken = Child(scenery, "Kraken");
			shipwreck.kraken.SetActive(false);

			Tentacle tentacle = HAS2World.Scenery<Tentacle>(scenery, "Tentacle", 12f, -3f, "click", "IDLE", "animate", "appear");
			tentacle.hideObject = Child(scenery, "Coin");

			HAS2World.Scenery<SteamBoat>(scenery, "SteamBoat", -8f, 5f);

			Treasure treasure = HAS2World.Scenery<Treasure>(scenery, "Treasure", 14f, -4.5f);
			Child(treasure.gameObject, "Bubbles").AddComponent<EllipsoidParticleEmitter>().emit = false;

			HAS2World.Scenery<VoiceWhenClick>(scenery, "Rock", -14f, -4.5f).clipName = "132";

			Child(scenery, "Shoal").AddComponent<Shoal>();
			Child(scenery, "Light").AddComponent<World3Light>();

			HAS2World.Activate(root);
		}
	}
}
