using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsadex.Bravetor.Lessons;
using Belsadex.Bravetor.Lessons.L5;
using Belsadex.Bravetor.Lessons.MH;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using L21 = Belsadex.Bravetor.Lessons.L21;

namespace Bravetor.Tests
{
	/// <summary>
	/// The kitchen (L5) and bedroom (L8) lessons, entered from the home scene as a tap does,
	/// through the loading screen, into the scene the player builds, played with typed commands.
	/// </summary>
	[Collection("engine")]
	public class LessonsKitchenBedroomTests : LessonTest
	{
		[Fact]
		public void BedroomToysRadioLampBlanketsToFinish()
		{
			Enter("game-8", BedroomScene.Name);
			ActivityRuntimeData data = ActivityRuntimeData.instance;
			Type("drag Big TopShelf", "drag Small TopShelf", "tap Radio", "wait 1", "tap Lamp");
			// Switched on again, the lamp says both its lines, then it is switched off for the blankets.
			List<string> said = new List<string>();
			Action<AudioSource> heard = source => said.Add(source.clip.name);
			AudioSource.Playing += heard;
			Type("wait 1", "tap Lamp", "wait 3", "tap Lamp");
			AudioSource.Playing -= heard;
			Assert.Equal(new[] { "126", "127" }, said.Where(clip => clip == "126" || clip == "127"));
			Type("drag Lisa/Blanket 805 519", "drag Billy/Blanket 1192 519");
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
			Assert.True(data.completed);
			Assert.Equal(1, Count(data.objectives, "Big", "correct"));
			Assert.Equal(1, Count(data.objectives, "Small", "correct"));
		}

		[Fact]
		public void BedroomToyOnTheWrongShelfIsIncorrectThenMovedRight()
		{
			Enter("game-8", BedroomScene.Name);
			Type("drag Big BottomShelf");
			Assert.Equal(1, Count(GameManager.instance.GetObjectivesInfo(), "Big", "incorrect"));
			Assert.Equal(0, Count(GameManager.instance.GetObjectivesInfo(), "Big", "correct"));
			Assert.True(GameManager.instance.IsObjectiveInProgress());
			// Taken from the wrong shelf to the right one.
			Type("drag Big TopShelf");
			Assert.Equal(1, Count(GameManager.instance.GetObjectivesInfo(), "Big", "correct"));
		}
			/// <summary>
		/// Each round: open the fridge, take the wanted food, cook it as the animal wants (the microwave:
		/// in, wait for the close-up, start, wait for the door; or the pan: in, finish the frying) and
		/// drag it to the animal's mouth. First a food asked only later is taken, fried and refused: it stays
		/// on the counter where it was let go, and is taken from there when it is asked.
		/// </summary>
		[Fact]
		public void KitchenFourFoodsCookedAndFedToFinish()
		{
			Enter("game-5", KitchenScene.Name);
			ActivityRuntimeData data = ActivityRuntimeData.instance;
			MH1Controller kitchen = GameObject.Find("Manager").GetComponent<MH1Controller>();
			// The next foods' cook types come from this seed: both the microwave and the pan are used.
			UnityEngine.Random.InitState(2);
			bool microwave = false, pan = false;
			Assert.True(Until(() => GameManager.instance.IsObjectiveInProgress()), Log());
			string refused = kitchen.markerManager.elements.Find(e => e.name != kitchen.wantedFood.ToString()).name;
			Type("tap FridgeDoor", "wait 1", "tap Kitchen/Fridge/" + refused, "wait 2", "drag Food/" + refused + " Pan", "wait 1",
				"tap PanButton", "wait 2", "drag Food/" + refused + " Mouth", "wait 4");
			for (int round = 0; round < 4; round++)
			{
				Assert.True(Until(() => GameManager.instance.IsObjectiveInProgress()), Log());
				string food = kitchen.wantedFood.ToString();
				// The refused food, fried already (the pan's food has no drag), is taken from the counter where
				// it was let go at the mouth.
				if (food == refused)
				{
					Vector3 at = GameObject.Find("Food/" + refused).transform.position;
					Assert.True(Mathf.Abs(at.x - 2.5f) < 1f && Mathf.Abs(at.y + 5f) < 0.5f, at.ToString());
				}
				else
				{
					Type("tap FridgeDoor", "wait 1", "tap Kitchen/Fridge/" + food, "wait 2");
					if (kitchen.cookType == CookType.Grilled)
						Type("drag Food/" + food + " Microwave", "wait 16", "tap MicrowaveButton", "wait 29");
					else
						Type("drag Food/" + food + " Pan", "wait 1", "tap PanButton", "wait 2");
					microwave |= kitchen.cookType == CookType.Grilled;
					pan |= kitchen.cookType == CookType.Fried;
				}
				Type("drag Food/" + food + " Mouth", "wait 4");
			}
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
			Assert.True(data.completed);
			Assert.Equal(4, data.objectives.Count);
			Assert.True(microwave && pan);
		}

		[Fact]
		public void KitchenAnotherFoodIsIncorrect()
		{
			Enter("game-5", KitchenScene.Name);
			MH1Controller kitchen = GameObject.Find("Manager").GetComponent<MH1Controller>();
			Assert.True(Until(() => GameManager.instance.IsObjectiveInProgress()), Log());
			string other = (kitchen.wantedFood == KitchenFood.Fish ? KitchenFood.Meat : KitchenFood.Fish).ToString();
			Type("tap FridgeDoor", "wait 1", "tap Kitchen/Fridge/" + other, "wait 2", "drag Food/" + other + " Mouth");
			string word = LessonObjectiveWords.words_L5[kitchen.wantedFood];
			Assert.Equal(1, Count(GameManager.instance.GetObjectivesInfo(), word, "incorrect"));
			Assert.Equal(4, kitchen.kitchenCharacterManager.markerLeft);
		}

		/// <summary>
		/// The kitchen as rewritten: each round the wanted food from the opened fridge, cooked as the
		/// animal wants (the microwave: in, start, stop; or the pan: in, stop the frying), to the mouth.
		/// </summary>
		[Fact]
		public void Kitchen21FoodsCookedAndFedToFinish()
		{
			Enter("game-21", L21Scene.Name);
			ActivityRuntimeData data = ActivityRuntimeData.instance;
			L21.KitchenController kitchen = GameObject.Find("Manager").GetComponent<L21.KitchenController>();
			// The next foods' cook types come from this seed: both the microwave and the pan are used.
			UnityEngine.Random.InitState(5);
			bool microwave = false, pan = false;
			for (int round = 0; round < 4; round++)
			{
				Assert.True(Until(() => GameManager.instance.IsObjectiveInProgress()), Log());
				string food = kitchen.WantedFood.Objective;
				Type("tap FridgeDoor", "wait 1", "tap Kitchen/Fridge/" + food, "wait 2");
				if (kitchen.CookedType == CookType.Grilled)
					Type("drag Food/" + food + " Microwave", "tap MicrowaveButton", "wait 1", "tap MicrowaveButton", "wait 2");
				else
					Type("drag Food/" + food + " Pan", "wait 1", "tap PanButton", "wait 1");
				microwave |= kitchen.CookedType == CookType.Grilled;
				pan |= kitchen.CookedType == CookType.Fried;
				Type("drag Food/" + food + " Mouth", "wait 4");
			}
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
			Assert.True(data.completed);
			Assert.Equal(4, data.objectives.Count);
			Assert.True(microwave && pan);
		}

		[Fact]
		public void Kitchen21AnotherFoodIsIncorrect()
		{
			Enter("game-21", L21Scene.Name);
			L21.KitchenController kitchen = GameObject.Find("Manager").GetComponent<L21.KitchenController>();
			Assert.True(Until(() => GameManager.instance.IsObjectiveInProgress()), Log());
			string other = kitchen.WantedFood.Objective == "Fish" ? "Steak" : "Fish";
			Type("wait 1", "tap Kitchen/Fridge/" + other, "wait 2", "drag Food/" + other + " Mouth");
			Assert.Equal(1, Count(GameManager.instance.GetObjectivesInfo(), kitchen.WantedFood.Objective, "incorrect"));
			Assert.Equal(4, kitchen.RemainingObjectives);
		}
	}
}
