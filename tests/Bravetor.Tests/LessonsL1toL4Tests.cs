using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Belsadex.Bravetor.Lessons.L1;
using Belsadex.Bravetor.Lessons.L2;
using Belsadex.Bravetor.Lessons.L3;
using Belsadex.Bravetor.Lessons.L4;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// Lessons L1 to L4, each entered from the home scene as a tap does (download, loading
	/// screen, the lesson scene the player builds), played with typed commands to FinishLesson and back
	/// home, with one wrong answer on the way.
	/// </summary>
	[Collection("engine")]
	public class LessonsL1toL4Tests : LessonTest
	{
		private static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>The lesson ended (FinishLesson), and the app went back home with it completed.</summary>
		private static void Finished()
		{
			Assert.True(Until(() => GameManager.instance != null && GameManager.instance.IsLevelCompleted(), 30), Log());
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
		}

		[Fact]
		public void L1BreakThePinataAndFeedEachAnimalTheShapeItAsksFor()
		{
			Enter("game-1", "L1");
			EatFoodState game = GameObject.Find("Game").GetComponent<EatFoodState>();
			// A pull within 4.3 of the rope's first point throws nothing; a throw from far away breaks the
			// piñata and lets the treats out.
			Vector3 near = Camera.main.WorldToScreenPoint(new Vector3(1f, 2f, 0f));
			Type(string.Format(CultureInfo.InvariantCulture, "drag Game/Rope/RopeEnd {0} {1}", near.x, near.y), "wait 1");
			Assert.Null(game.foodList);
			Type("drag Game/Rope/RopeEnd Game/Billy", "wait 1");
			Assert.True(Until(() => game.foodList != null && game.foodList.Count == 8), Log());
			FieldInfo target = typeof(EatFoodState).GetField("targetAnimalType", BindingFlags.NonPublic | BindingFlags.Instance);
			bool wrongGiven = false;
			while (game.foodList.Count > 0)
			{
				Assert.True(Until(() => game.allowEat && GameManager.instance.IsObjectiveInProgress(), 30), Log());
				string food = PathOf(game.foodList.First(f => f.type == game.targetFood).transform);
				string animal = target.GetValue(game).ToString();
				if (!wrongGiven)
				{
					string other = new[] { "Cowy", "Lisa", "Billy" }.First(a => a != animal);
					Type("drag " + food + " Game/" + other + "/Mouth", "wait 1");
					Assert.Equal(1, Count("incorrect"));
					wrongGiven = true;
				}
				Type("drag " + food + " Game/" + animal + "/Mouth", "wait 1");
			}
			Finished();
		}

		[Fact]
		public void L2GiveTheAnimalTheInstrumentItAsksFor()
		{
			Enter("game-2", "L2");
			SI1Controller si1 = SI1Controller.instance;
			for (int round = 0; round < 5; round++)
			{
				Assert.True(Until(() => si1.elementMover.enabled && GameManager.instance.IsObjectiveInProgress(), 30), "round " + round + "\n" + Log());
				if (round == 0)
				{
					string other = Enum.GetNames(typeof(Belsadex.Bravetor.Lessons.SI.ESI1Instrument)).First(n => n != si1.instrument.ToString());
					Type("drag Game/" + other + " Animal", "wait 1");
					Assert.Equal(1, Count("incorrect"));
				}
				// The reward marker shows each instrument given under the same name.
				Type("drag Game/" + si1.instrument + " Animal", "wait 1");
			}
			Finished();
		}

		[Fact]
		public void L3TiltTheFallingToyDownTheMiddleColumn()
		{
			Enter("game-3", "L3");
			SI2Controller si2 = SI2Controller.instance;
			for (int round = 0; round < 5; round++)
			{
				Toy toy = null;
				Assert.True(Until(() => (toy = si2.toys.FirstOrDefault(t => t.isActiveAndEnabled)) != null
					&& GameManager.instance.IsObjectiveInProgress(), 30), "round " + round + "\n" + Log());
				if (round == 0)
				{
					// Left alone, the toy falls down the side column above which it starts.
					Assert.True(Until(() => Count("incorrect") == 1, 30), Log());
					Assert.True(Until(() => toy.isActiveAndEnabled, 30), Log());
				}
				Type("tilt " + (toy.transform.position.x < 0f ? "0.2" : "-0.2") + " 0", "wait 1", "tilt 0 0");
				Assert.True(Until(() => Count("correct") == round + 1, 30), "round " + round + "\n" + Log());
			}
			Finished();
		}

		[Fact]
		public void L4ShakeTheTreeAndFeedTheAskedNumberOfFruits()
		{
			Enter("game-4", "L4");
			SI3Controller si3 = SI3Controller.instance;
			for (int round = 0; round < 5; round++)
			{
				// Fruits can be dropped from the tree once their appear animation has played.
				Assert.True(Until(() => si3.elementMover.enabled && si3.currentRound == round && si3.fruits.treeFruits.Count == 12
					&& si3.fruits.treeFruits.All(f => f.canDrop), 60), "round " + round + "\n" + Log());
				if (round == 0)
				{
					// Three quick taps on the tree top shake one fruit down.
					Type("tap Game/Tree/Branches", "tap Game/Tree/Branches", "tap Game/Tree/Branches");
					Assert.Single(si3.fruits.groundFruits);
					Fruit other = si3.fruits.treeFruits.First(f => f.type != si3.currentFruitType);
					Type("drag " + PathOf(other.transform) + " Mouth", "wait 1");
					Assert.Equal(1, Count("incorrect"));
				}
				if (round == 1)
				{
					// A jolt of the device drops one fruit; held still after it, no more fall.
					Type("tilt 0 -1", "wait 1");
					Assert.Single(si3.fruits.groundFruits);
				}
				foreach (Fruit fruit in si3.fruits.groundFruits.Concat(si3.fruits.treeFruits).Where(f => f.type == si3.currentFruitType).Take(si3.numFruits).ToList())
					Type("drag " + PathOf(fruit.transform) + " Mouth", "wait 1.5");
				Assert.Equal(0, si3.numFruits);
			}
			Finished();
		}
	}
}
