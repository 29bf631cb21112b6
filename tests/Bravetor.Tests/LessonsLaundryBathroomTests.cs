/*
 * Plays the bathroom and laundry lessons with the typed-command helpers this class inherits
 * (Enter, Type, Until, Count, Log), then checks the objective tallies kept by GameManager. Each
 * laundry test starts with a shared helper. It enters the lesson, loads every basket item and the
 * soap into the machine, starts it, and pins the five washed items to the rope. The finishing
 * tests then iron or clean the wanted item each round. The wrong-item tests tap another item
 * instead and expect the miss under the wanted objective. Completed runs must land back in the
 * "Kids Mode" scene.
 */
using System;
using System.Collections;
using System.IO;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The laundry (L10, L22) and bathroom (L12) lessons, entered from the home scene as a tap
	/// does, through the loading screen, into the scene the player builds, played with typed commands.
	/// </summary>
	[Collection("engine")]
	public class LessonsLaundryBathroomTests : LessonTest
	{
		[Fact]
		public void BathroomBrushDrinkSoapShowerAndDryToFinish()
		{
			Enter("game-12", L12Scene.Name);
			GameManager game = GameManager.instance;
			// Brushing takes two toothbrush drags; glass, sponge, shower and dryer follow in turn,
			// and the waits let each step finish before the next drag.
			Type("wait 6", "drag /Toothbrush Mouth 3", "drag /Toothbrush Mouth 5", "wait 10", "drag /Glass Mouth 2", "wait 8",
				"drag /Sponge Body 2", "wait 1", "drag /Shower Body 2", "wait 6", "drag /Dryer Mouth 7");
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
			Assert.True(game.IsLevelCompleted());
			// Each of the five steps must be counted correct exactly once, so a repeated or
			// skipped step fails here.
			foreach (string objective in new[] { "Toothbrush", "Wash_Basin", "Sponge", "Shower", "Dryer" })
				Assert.Equal(1, Count(game.GetObjectivesInfo(), objective, "correct"));
		}

		[Fact]
		public void BathroomGlassBeforeBrushingIsIncorrect()
		{
			Enter("game-12", L12Scene.Name);
			Type("wait 6", "tap /Glass");
			// Taking the glass too early is charged to the toothbrush step, which also gets no
			// correct mark.
			Assert.Equal(1, Count(GameManager.instance.GetObjectivesInfo(), "Toothbrush", "incorrect"));
			Assert.Equal(0, Count(GameManager.instance.GetObjectivesInfo(), "Toothbrush", "correct"));
		}

		/// <summary>Loads the five clothes the basket shows and the soap, starts the wash and hangs the five washed clothes.</summary>
		private static Belsadex.Bravetor.Lessons.L10.MH3Controller WashAndHang()
		{
			Enter("game-10", L10Scene.Name);
			Belsadex.Bravetor.Lessons.L10.MH3Controller laundry = UnityEngine.Object.FindObjectOfType<Belsadex.Bravetor.Lessons.L10.MH3Controller>();
			Type("wait 4");
			// Each starter cloth is dragged from the basket by its object name, so the names must
			// match the children of Basket.
			foreach (GameObject cloth in laundry.laundryBasketManager.starterClothes)
				Type("drag Basket/" + cloth.name + " WashingMachine/Opening");
			Type("drag Soap WashingMachine/Opening", "tap WashingMachine/OnButton", "wait 9");
			// Each drag takes the next washed item from the machine to pins Pin1 to Pin5, so five
			// drags bring the pin counter to zero.
			for (int i = 1; i <= 5; i++)
				Type("drag /WashingMachine Rope/Pin" + i);
			Assert.Equal(0, laundry.laundryPinRopeManager.leftClothesPin);
			return laundry;
		}

		[Fact]
		public void LaundryWashHangAndIronToFinish()
		{
			Belsadex.Bravetor.Lessons.L10.MH3Controller laundry = WashAndHang();
			GameManager game = GameManager.instance;
			// Once every cloth hangs, the ironing board grows once, by 3.37 in x.
			Type("wait 3");
			// A precision of 2 compares the two values rounded to two decimals, so float drift in
			// the scale does not fail the test.
			Assert.Equal(4.37f, laundry.laundryPinRopeManager.ironingBoard.transform.localScale.x, 2);
			for (int i = 0; i < 5; i++)
			{
				// The wanted cloth is read only once choosing is allowed, because it names the
				// item asked for in this round.
				Assert.True(Until(() => laundry.laundryPinRopeManager.canChooseCloth, 30), Log());
				string wanted = laundry.laundryPinRopeManager.wantedCloth.ToString();
				// The tap chooses the cloth on the rope, then the iron is dragged onto that cloth
				// by name.
				Type("tap Rope/" + wanted, "wait 1", "drag Iron /" + wanted, "wait 3");
			}
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
			Assert.True(game.IsLevelCompleted());
			Assert.Equal(5, game.GetObjectivesInfo().Count);
			// Every one of the five objectives must hold exactly one correct answer, with no
			// retries.
			foreach (Hashtable objective in game.GetObjectivesInfo().Values)
				Assert.Equal(1, (int)objective["correct"]);
		}

		[Fact]
		public void LaundryWrongClothToIronIsIncorrect()
		{
			Belsadex.Bravetor.Lessons.L10.MH3Controller laundry = WashAndHang();
			Assert.True(Until(() => laundry.laundryPinRopeManager.canChooseCloth, 30), Log());
			string wanted = laundry.laundryPinRopeManager.wantedCloth.ToString();
			// Tapping the first starter cloth whose name differs from the wanted one gives a wrong
			// choice.
			Type("tap Rope/" + laundry.laundryBasketManager.starterClothes.Find(c => c.name != wanted).name);
			// The objective key is the word mapped from the wanted cloth, not the cloth's name.
			string word = Belsadex.Bravetor.Lessons.LessonObjectiveWords.words_L10[laundry.laundryPinRopeManager.wantedCloth];
			Assert.Equal(1, Count(GameManager.instance.GetObjectivesInfo(), word, "incorrect"));
			Assert.Equal(0, Count(GameManager.instance.GetObjectivesInfo(), word, "correct"));
			// The hint balloon shows the wanted cloth for 2 s, then shrinks away: `screen` no longer lists it.
			StringWriter screen = new StringWriter();
			laundry.B1();
			Type("wait 5");
			new Commands(screen).Print();
			Assert.DoesNotContain("Balloon", screen.ToString());
		}

		/// <summary>The same washing and hanging in the rewritten laundry, where each washable is one object throughout.</summary>
		private static Belsadex.Bravetor.Lessons.L22.LaundryController WashAndHang2()
		{
			Enter("game-22", L22Scene.Name);
			Belsadex.Bravetor.Lessons.L22.LaundryController laundry = UnityEngine.Object.FindObjectOfType<Belsadex.Bravetor.Lessons.L22.LaundryController>();
			Type("wait 4");
			foreach (GameObject washable in laundry.BasketManager.Washables)
				Type("drag Basket/" + washable.name + " WashingMachine/Opening");
			Type("drag Soap WashingMachine/Opening", "tap WashingMachine/OnButton", "wait 9");
			for (int i = 1; i <= 5; i++)
				Type("drag /WashingMachine Rope/Pin" + i);
			Assert.Equal(0, laundry.PinRopeManager.LeftWashablesPin);
			return laundry;
		}

		[Fact]
		public void Laundry2WashHangAndCleanToFinish()
		{
			Belsadex.Bravetor.Lessons.L22.LaundryController laundry = WashAndHang2();
			GameManager game = GameManager.instance;
			// Once every washable hangs, the cleaning board grows once, by 3.37 in x.
			Type("wait 3");
			Assert.Equal(4.37f, laundry.PinRopeManager.CleaningBoard.transform.localScale.x, 2);
			for (int i = 0; i < 5; i++)
			{
				Assert.True(Until(() => laundry.PinRopeManager.CanChooseWashable, 30), Log());
				// Here the rope child is found by the wanted washable's object name, not by an
				// enum value.
				string wanted = laundry.PinRopeManager.WantedWashable.name;
				Type("tap Rope/" + wanted, "wait 1", "drag Iron Rope/" + wanted, "wait 3");
			}
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
			Assert.True(game.IsLevelCompleted());
			Assert.Equal(5, game.GetObjectivesInfo().Count);
			foreach (Hashtable objective in game.GetObjectivesInfo().Values)
				Assert.Equal(1, (int)objective["correct"]);
		}

		[Fact]
		public void Laundry2WrongWashableToCleanIsIncorrect()
		{
			Belsadex.Bravetor.Lessons.L22.LaundryController laundry = WashAndHang2();
			Assert.True(Until(() => laundry.PinRopeManager.CanChooseWashable, 30), Log());
			string wanted = laundry.PinRopeManager.WantedWashable.Objective;
			// The wrong item is found by comparing each washable's Objective, because objectives
			// are keyed by Objective, not by object name.
			Type("tap Rope/" + laundry.BasketManager.Washables.Find(w => w.GetComponent<Belsadex.Bravetor.Lessons.L22.WashableModel>().Objective != wanted).name);
			// The miss is looked up under the Objective string itself; no word table sits in
			// between as it does for L10.
			Assert.Equal(1, Count(GameManager.instance.GetObjectivesInfo(), wanted, "incorrect"));
			Assert.Equal(0, Count(GameManager.instance.GetObjectivesInfo(), wanted, "correct"));
		}
	}
}
