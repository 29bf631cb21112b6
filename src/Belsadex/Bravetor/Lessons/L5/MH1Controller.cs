using System.Collections;
using System.Collections.Generic;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;
using UnityEngine.UI;

namespace Belsadex.Bravetor.Lessons.L5
{
	/// <summary>
	/// Runs the kitchen lesson: one objective per marker element, each a different food the animal
	/// wants, cooked the way cookType says. Feeding the animal the wanted food is correct, any other
	/// food is wrong; the managers on this object do the fridge, microwave, pan and character.
	/// </summary>
	public class MH1Controller : GameController
	{
		public KitchenPanManager kitchenPanManager;
		public KitchenMicrowaveManager kitchenMicrowaveManager;
		public KitchenCharacterManager kitchenCharacterManager;
		public KitchenFridgeManager kitchenFridgeManager;
		public KitchenInteractionManager kitchenInteractionManager;
		public KitchenInterfaceManager kitchenInterfaceManager;

		public KitchenFood wantedFood;
		public Character animal;
		public Gender gender;
		public CookType cookType;

		public MarkerManager markerManager;
		public Transform foodParent;
		/// <summary>
		/// The sorting order and depth of the food last put in the microwave or the pan.
		/// </summary>
		public FoodConfig foodConfig;
		public GameObject kitchenParent;
		public GameObject panParent;
		public GameObject charactersParent;

		/// <summary>
		/// Each food's sprites, by its KitchenFood value: raw, cooked in the microwave, raw in the pan
		/// and fried.
		/// </summary>
		public Sprite[] foodSprites;
		public Sprite[] cookedFoodSprites;
		public Sprite[] panFoodSprites;
		public Sprite[] friedFoodSprites;

		List<KitchenFood> foodLeft = new List<KitchenFood>();

		void Start()
		{
			Register(kitchenCharacterManager.markerLeft);

			// The foods of the lesson, one per marker element, each element named after its food.
			List<KitchenFood> foods = new List<KitchenFood>((KitchenFood[])System.Enum.GetValues(typeof(KitchenFood)));
			for (int i = 0; i < markerManager.elements.Count; i++)
			{
				KitchenFood food = foods[Random.Range(0, foods.Count)];
				foods.Remove(food);
				foodLeft.Add(food);
				markerManager.elements[i].name = food.ToString();
				markerManager.elements[i].GetComponent<Image>().sprite = GetFoodSprite(food);
			}
			selectNextFood();

			_gameManager.SendMessage("StartLesson");
			_gameManager.SendMessage("StartObjective", LessonObjectiveWords.words_L5[wantedFood]);
			kitchenFridgeManager.SetCanOpen(true);
		}

		void selectNextFood()
		{
			wantedFood = foodLeft[Random.Range(0, foodLeft.Count)];
			foodLeft.Remove(wantedFood);
			cookType = (CookType)Random.Range(0, 2);
		}

		/// <summary>
		/// A food was taken from the fridge: after a moment its name is said.
		/// </summary>
		public void ChooseFood()
		{
			StartCoroutine(chooseFood());
		}

		IEnumerator chooseFood()
		{
			yield return new WaitForSeconds(0.4f);
			yield return new WaitForSeconds(UtilSound.PlayVoiceLength("Other/51", 100));
			UtilSound.PlayVoice("Topics/" + LessonObjectiveWords.words_L5[kitchenInteractionManager.objectEnum], 100);
		}

		public Sprite GetFoodSprite(KitchenFood food)
		{
			return foodSprites[(int)food];
		}

		public Sprite GetCookedFoodSprite(KitchenFood food)
		{
			return cookedFoodSprites[(int)food];
		}

		public Sprite GetPanFoodSprite(KitchenFood food)
		{
			return panFoodSprites[(int)food];
		}

		public Sprite GetFriedFoodSprite(KitchenFood food)
		{
			return friedFoodSprites[(int)food];
		}

		/// <summary>
		/// Marks the marker element of the food eaten; false when no element has its name.
		/// </summary>
		public bool GiveReward(string food)
		{
			for (int i = 0; i < markerManager.elements.Count; i++)
			{
				if (markerManager.elements[i].name == food)
				{
					markerManager.MarkElement(i);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The animal got the wanted food. After the reward and praise, the next food is asked for,
		/// or the lesson ends once no marker is left.
		/// </summary>
		public IEnumerator Correct()
		{
			_gameManager.SendMessage("Correct");
			_gameManager.SendMessage("FinishObjective");

			yield return new WaitForSeconds(3f);

			if (kitchenCharacterManager.markerLeft <= 0)
			{
				_gameManager.SendMessage("FinishLesson");
				markerManager.ShowMarkerFinal();
				yield return new WaitForSeconds(4f);
				GoToMenu();
			}
			else
			{
				selectNextFood();
				_gameManager.SendMessage("StartObjective", LessonObjectiveWords.words_L5[wantedFood]);
			}
		}

		public void Incorrect()
		{
			_gameManager.SendMessage("Incorrect");
		}

		public void GoToMenu()
		{
			BackPressed();
		}

		/// <summary>
		/// Asks for the wanted food by its name.
		/// </summary>
		public override float G1()
		{
			return UtilSound.PlayVoiceLength("Topics/" + LessonObjectiveWords.words_L5[wantedFood], 100);
		}

		/// <summary>
		/// Shows the wanted food in the balloon.
		/// </summary>
		public override float B1()
		{
			kitchenMicrowaveManager.balloon.SetSprite(GetFoodSprite(wantedFood), "OceanBalloon");
			kitchenMicrowaveManager.balloon.enabled = true;
			return 0f;
		}

		public override float CO1(int timesRight)
		{
			StartCoroutine(kitchenCharacterManager.giveReward());
			return 0f;
		}
	}
}
