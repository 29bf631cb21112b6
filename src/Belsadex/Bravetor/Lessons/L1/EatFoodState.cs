/*
 * Runs a feeding round in which the player drags food onto one of three pinata animals. Each
 * objective picks a target food type and a target animal, and each drop is judged by the distance
 * from the food to each animal's mouth. Pickup and release arrive by SendMessage from ElementMover
 * on the same GameObject as takeElement and dropElement. These feed foodTaken, tryEat and
 * foodDrop, which report Correct or Incorrect to the game manager. The G, CU, CO and FA overrides
 * read the targets and the results tryEat leaves in _currentAnimal, _currentFood and
 * _incorrectAnimal. initState must run first, since it fills foodList and _marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.BP;

namespace Belsadex.Bravetor.Lessons.L1
{
	public class EatFoodState : GameController
	{
		/// <summary>
		/// Gap placed between consecutive clips in the prompt sequences, and also added to the
		/// length returned for single voice clips.
		/// </summary>
		private const float TIME_BETWEEN_SOUNDS = 0.3f;
		
		public List<Food> foodList;
		
		private BP1Controller pc;
		/// <summary>
		/// Pool of animals not yet used as targets. generateFoodTarget removes each pick and
		/// refills all three once it is empty, so each animal is targeted once per three
		/// objectives.
		/// </summary>
		private readonly List<Character> charactersSelected = new List<Character> { Character.Billy, Character.Cowy, Character.Lisa };
		private Food _currentFood;
		private bool _incorrectAnimal;
		private MarkerManager _marker;
		private PinataAnimal _currentAnimal;
		
		private Character targetAnimalType;
		private Dictionary<Character, PinataAnimal> dicAnimalTypeAnimal;
		public BP.EGame2Figure targetFood { get; set; }
		public bool allowEat { get; set; }
		
		/// <summary>
		/// Looks up the scene animal for targetAnimalType in the dictionary built in Awake, so it
		/// is only usable after Awake.
		/// </summary>
		private PinataAnimal targetAnimal {
			get {
				return dicAnimalTypeAnimal[targetAnimalType];
			}
		}
		
		private void Awake()
		{	
			// The BP1Controller on this same GameObject supplies the three animal instances mapped
			// below.
			pc = GetComponent<BP1Controller>();

			dicAnimalTypeAnimal = new Dictionary<Character, PinataAnimal>
			{
				{ Character.Lisa, pc.lisa },
				{ Character.Cowy, pc.cowy },
				{ Character.Billy, pc.billy }
			};
			
			Register(8);
		}

		public void Exit()
		{
			if(_gameManager != null)
			{
				_gameManager.Exit();
			}
		}

		public void initState()
		{
			_gameManager.SendMessage("StartLesson");
			
			allowEat = true;
			foodList = GetComponentsInChildren<Food>().ToList();
			_marker =  UnityEngine.Object.FindObjectOfType<MarkerManager>();
			
			newObjective();
		}
		
		/// <summary>
		/// Checks the animals in the fixed order cowy, lisa, billy and stops at the first whose
		/// mouth is within 1.1 world units of the food. A wrong animal sets _incorrectAnimal to
		/// true, and the right animal with the wrong food sets it to false; both send Incorrect and
		/// return false. Only the target animal with targetFood sends Correct and returns true. If
		/// no mouth is close enough, nothing is sent, false is returned, and _currentAnimal is left
		/// at billy.
		/// </summary>
		public bool tryEat(Food food)
		{
			if(!allowEat)
			    return false;
			
            _currentFood = food;

			bool  eats = false;
			for (int i = 0; i < 3; i++) {
				PinataAnimal animal = (i == 0) ? pc.cowy : (i == 1)? pc.lisa : pc.billy;
				Transform mouth = animal.mouthTransform;
				
				_currentAnimal = animal;
				
				// Vector2.Distance drops z, so a difference in depth between the food and the
				// mouth does not count.
				float dist = Vector2.Distance(mouth.position, food.transform.position);
				if (dist  > 1.1f)
					continue;
				
				if (animal != targetAnimal) {
					_incorrectAnimal = true;
					_gameManager.SendMessage("Incorrect");
					break;
				} else {
					if (food.type != targetFood) {
						_incorrectAnimal = false;
						_gameManager.SendMessage("Incorrect");
						break;
					}
				}
				eats = true;
				_gameManager.SendMessage("Correct");
				break;
			}

			return eats;
		}
		
		/// <summary>
		/// Random.Range with int arguments excludes the upper bound, so types 0 to 3 are drawn
		/// until foodList holds one of that type. foodList must contain food of one of those types
		/// or this loop does not end.
		/// </summary>
		public void generateFoodTarget()
		{
			do
			{
				targetFood = (BP.EGame2Figure)UnityEngine.Random.Range(0, 4);
			} 
			while (!foodList.Exists(x => x.type == targetFood));
			
			if(charactersSelected.Count == 0)
			{
				charactersSelected.AddRange(new List<Character> {Character.Billy, Character.Cowy, Character.Lisa});
			}
			
			Character selectedCharacter = LessonCharacters.GetRandomCharacter(charactersSelected);
			charactersSelected.Remove(selectedCharacter);
			targetAnimalType = selectedCharacter;
		}

		/// <summary>
		/// Only picking up a food of the target type makes the target animal open up to eat; any
		/// other food is ignored.
		/// </summary>
		public void foodTaken(BP.EGame2Figure foodType)
		{
			if(!allowEat)
			    return;
			
			if (targetFood != foodType)
				return;
			
			targetAnimal.prepareEat();
		}


		/// <summary>
		/// Reverts the target animal's eating pose when food of the target type is released without
		/// being eaten.
		/// </summary>
		public void foodDrop(BP.EGame2Figure foodType)
		{
			if(!allowEat)
			    return;
			
			if(targetFood != foodType)
				return;
			
			targetAnimal.dropHerFood();
		}
		
		/// <summary>
		/// Teleports the first food of the target type onto the target animal's mouth and judges it
		/// through tryEat. It does nothing while one or no foods remain.
		/// </summary>
		public void forceEatCurrentFood()
		{
			if(foodList == null || foodList.Count <= 1) return;
			
			Food food = foodList.Find(x => x.type == targetFood);
			food.transform.position = targetAnimal.mouthTransform.position;
			tryEat(food);
		}
		
		/// <summary>
		/// Sets eating back on after CO1 turned it off, and lets ElementMover check for a press in
		/// the same frame. The objective is announced only when the target is not nothing.
		/// </summary>
		public void newObjective() 
		{
			generateFoodTarget();
			allowEat = true;
			
			if(GetComponent<ElementMover>())
				GetComponent<ElementMover>().checkTakeElements();
			
			if(targetFood != BP.EGame2Figure.nothing)
			{
				_gameManager.SendMessage("StartObjective",LessonObjectiveWords.words_L1[targetFood]);
			}	
		}

		/// <summary>
		/// Release handler reached by SendMessage from ElementMover; a drop that is not eaten
		/// undoes prepareEat through foodDrop.
		/// </summary>
		private void dropElement(GameObject element)
		{
			bool comio = tryEat(element.GetComponent<Food>());
			
			if(!comio)
				foodDrop(element.GetComponent<Food>().type);
		}
		
		private void takeElement(GameObject element)
		{
			foodTaken(element.GetComponent<Food>().type);
		}
		
		/// <summary>
		/// Finds the marker element whose GameObject name equals the enum name of targetFood,
		/// rewards it with a 0.5 delay, and shows the final marker when final is true.
		/// </summary>
		private void UpdateMarker(bool final)
		{
			for (int i = 0 ; i < _marker.elements.Count ; ++i)
			{
				if(_marker.elements[i].gameObject.name == targetFood.ToString())
				{
					_marker.RewardEarned(i, !final, 0.5f);
					if(final) _marker.ShowMarkerFinal();
					break;
				}
			}
		}
		
		/// <summary>
		/// Builds the voice path "G{G}/{n}", with n = 1 for Cowy, 2 for Lisa and 3 for Billy; for
		/// example, G = 2 with Lisa gives "G2/2".
		/// </summary>
		private AudioSetup wantPart1(int G)
		{
			
			int animalValue = 1;
			switch (targetAnimalType)
			{
				case Character.Cowy:
					animalValue = 1;
					break;
				case Character.Lisa:
					animalValue = 2;
					break;
				case Character.Billy:
					animalValue = 3;
					break;
			}
			
			return AudioEngine.Voice("G" + G + "/" + animalValue).SetFormat(AudioFormat.mp3);
		}
		
		/// <summary>
		/// Returns null for any figure other than the four shapes, for example nothing.
		/// </summary>
		private AudioSetup wantPart2G1()
		{
			AudioSetup audio = null;
			switch (targetFood)
			{
				case BP.EGame2Figure.circle:
					audio = AudioEngine.Voice("Topics/Circle");
					break;
				case BP.EGame2Figure.square:
					audio = AudioEngine.Voice("Topics/Square");
					break;
				case BP.EGame2Figure.triangle:
					audio = AudioEngine.Voice("Topics/Triangle");
					break;
				case BP.EGame2Figure.heart:
					audio = AudioEngine.Voice("Topics/Heart");
					break;
			}
			return audio;
		}
		
		private AudioSetup wantPart2G2G3()
		{
			AudioSetup audio = null;
			switch (targetFood)
			{
				case BP.EGame2Figure.circle:
					audio = AudioEngine.Voice("Topics/Candy");
					break;
				case BP.EGame2Figure.square:
					audio = AudioEngine.Voice("Topics/Cake");
					break;
				case BP.EGame2Figure.triangle:
					audio = AudioEngine.Voice("Topics/Sandwich");
					break;
				case BP.EGame2Figure.heart:
					audio = AudioEngine.Voice("Topics/Lollipop");
					break;
			}
			return audio;
		}
		
		public AudioSetup playBell()
		{
			return AudioEngine.Sound("Ting").SetFromBundle(false);
		}
		
		public override void ExitGame()
		{
			pc.ExitGame();
		}
		
		/// <summary>
		/// Queues the animal clip at offset 0, then the bell and the shape word each
		/// TIME_BETWEEN_SOUNDS later. It plays them and returns the total length so the caller can
		/// wait for it.
		/// </summary>
		public override float G1 ()
		{
			AudioSequence qSequence = AudioEngine.VoiceSequence("G1");
			AudioSetup audio1 = wantPart1(1);
			AudioSetup bell = playBell();
			AudioSetup audio2 = wantPart2G1();
			qSequence.Add(audio1, 0).Add(bell, TIME_BETWEEN_SOUNDS).Add(audio2, TIME_BETWEEN_SOUNDS);
			qSequence.Play();
			return qSequence.GetLength();
		}
		
		public override float G2 ()
		{
			AudioSequence qSequence = AudioEngine.VoiceSequence("G2");
			AudioSetup audio1 = wantPart1(2);
			AudioSetup bell = playBell();
			AudioSetup audio2 = wantPart2G2G3();
			qSequence.Add(audio1, 0).Add(bell, TIME_BETWEEN_SOUNDS).Add(audio2, TIME_BETWEEN_SOUNDS);
			qSequence.Play();
			return qSequence.GetLength();
		}
		
		/// <summary>
		/// When targetFood's underlying value is 0, a single clip chosen by animal is played
		/// instead of the sequence. The length stays 0 if the animal matches no case.
		/// </summary>
		public override float G3 ()
		{
			float length = 0;
			if ((int)targetFood != 0) {
				AudioSequence qSequence = AudioEngine.VoiceSequence("G3");
				AudioSetup audio1 = wantPart1(3);
				AudioSetup bell = playBell();
				AudioSetup audio2 = wantPart2G2G3();
				qSequence.Add(audio1, 0).Add(bell, TIME_BETWEEN_SOUNDS).Add(audio2, TIME_BETWEEN_SOUNDS);
				
				qSequence.Play();
				length = qSequence.GetLength();
			} else {
				switch (targetAnimalType) {
					case Character.Cowy:
						length = AudioEngine.Voice("G3/54").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
						break;
					case Character.Lisa:
						length = AudioEngine.Voice("G3/49").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
						break;
					case Character.Billy:
						length = AudioEngine.Voice("G3/52").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
						break;
				}
			}
			return length;
		}
		
		/// <summary>
		/// Shakes every remaining food of the target type as a hint.
		/// </summary>
		public override float E1 ()
		{
			for (int i = foodList.Count - 1; i >= 0; i--) {
				Food food = foodList[i];
				if (food.type == targetFood) {
					food.Shake();
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Shows the sprite of the first target-type food inside the target animal's child "Bubble"
		/// HintBubble.
		/// </summary>
		public override float B1 ()
		{			
			HintBubble hintBubbles = null;
			foreach (KeyValuePair<Character, PinataAnimal> pair in dicAnimalTypeAnimal)
			{
				if (pair.Value == targetAnimal)
				{
					hintBubbles = pair.Value.transform.FindChild("Bubble").GetComponent<HintBubble>();
					break;
				}
			}
			
			for(int j = 0 ; j < foodList.Count ; ++j)
			{
				if(foodList[j].type == targetFood)
				{
					hintBubbles.SetSprite(foodList[j].gameObject.GetComponent<SpriteRenderer>().sprite, "SkyBalloon");
					hintBubbles.enabled = true;
					break;
				}
				
			}
			
			return 0;
		}
		
		public override float B2 ()
		{
			return 0;
		}
		
		/// <summary>
		/// Shakes the animal tryEat stopped at and returns the clip length plus the gap.
		/// </summary>
		public override float CU1 (int timesWrong)
		{
			if (_incorrectAnimal) {
				_currentAnimal.shake();
				return AudioEngine.Voice("FA1/1").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
			} else {
				_currentAnimal.shake();
				return AudioEngine.Voice("FA1/1").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
			}
		}
		
		/// <summary>
		/// Shrinks the eaten food into the mouth over 0.5 s while the animal's eat state is set
		/// after the same 0.5 s, then removes the food from foodList.
		/// </summary>
		public override float CO1 (int timesRight)
		{
			float disappearTime = 0.5f;

			_currentFood.startDisappear(_currentAnimal.mouthTransform.position, disappearTime);
			_currentAnimal.eat(disappearTime);
			foodList.Remove(_currentFood);
			
			_gameManager.SendMessage("FinishObjective");
			
			// Random.Range(0,2) yields 0 or 1, so each word is picked about half the time.
			float length = AudioEngine.Voice("CO1/" + (UnityEngine.Random.Range(0,2) % 2 == 0 ? "Yummy" : "Delicious")).Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
			
			// After the last food, the lesson finishes with a burp and the final marker. Otherwise
			// the marker is updated only when no food of the current target type remains.
			if (foodList == null || foodList.Count == 0)
			{
				_gameManager.SendMessage("FinishLesson");
				targetAnimal.eatsLastFood();
				
				UpdateMarker(true);
			}
			else
			{
				bool stillObjectiveFoodE1 = false;
				for(int i = 0 ; i < foodList.Count ; ++i)
				{
					if(foodList[i].type == targetFood)
					{
						stillObjectiveFoodE1 = true;
						break;
					}
				}

				if(!stillObjectiveFoodE1)
				{
					UpdateMarker(false);
				}
				
				// Blocks tryEat, foodTaken and foodDrop until newObjective runs after the praise
				// clip's length.
				allowEat = false;
				StartCoroutine( Common.functionWithDelay(newObjective, length));
			}
			
			return 0;
		}
		
		public override float FA1(int timesWrong)
		{
			if (_incorrectAnimal)
			{
				_currentAnimal.shake();
				return AudioEngine.Voice("FA1/1").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
			}
			else
			{
				_currentAnimal.shake();
				return AudioEngine.Voice("FA1/1").Play(false).GetLength() + TIME_BETWEEN_SOUNDS;
			}
		}
	}
}
