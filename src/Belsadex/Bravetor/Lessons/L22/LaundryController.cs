/*
 * Runs the laundry lesson scene: on start it picks one of four characters, spawns and animates it,
 * assigns a random washable to each marker and loads the basket, then opens the washing machine
 * and plays the intro voice. Each frame it scales the hint balloon and, through one shared timer,
 * repeats voice prompts while the player stays at a stage. The overridden G, B, E, CU, CO and FA
 * hooks play or schedule audio and return a duration in seconds, handing answer feedback to the
 * pin rope and cleaning board managers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Model;
using Belsadex.Bravetor.Lessons.MH;
using System.Linq;
using UnityEngine.UI;
using DG;
using DG.Tweening;

namespace Belsadex.Bravetor.Lessons.L22
{
	public class LaundryController : GameController
	{
		/// <summary>
		/// Gap in seconds inserted between chained clips in the G and feedback hooks.
		/// </summary>
		private const float TIME_BETWEEN_SOUNDS = 0.3f;

		public MarkerManager MarkerManager;
		public LaundryBasketManager BasketManager;
		public LaundryPinRopeManager PinRopeManager;
		public LaundryCharacterManager CharacterManager;
		public LaundryInteractionManager InteractionManager;
		public LaundryCleanManager CleaningBoardManager;
		public LaundryWashingMachineManager WashingMachineManager;
		
		public List<GameObject> WashablesList = new List<GameObject>();
		
		public Character Animal;
		public Gender Gender;
		public GameObject Balloon;
		
		/// <summary>
		/// Idle timer shared by CheckBubble, CheckSoap and CheckWashables, and reset by
		/// LaundryInteractionManager when a washed cloth is released; each check adds deltaTime
		/// while its stage condition holds and resets it when it fires.
		/// </summary>
		public float TimeSinceStarted;
		
		public Transform CharactersParent;

		/// <summary>
		/// Read every frame by AdjustBalloonScale: true grows the balloon towards full size, false
		/// shrinks it towards zero.
		/// </summary>
		[HideInInspector] public bool	 AdjustBalloon;
		[HideInInspector] public GameObject CharacterGO;
		
		//-----------------------------------------------
		// Setup
		//-----------------------------------------------
		void Start()
		{
			Register(5);
			// Clears only the colour buffer, to transparent, leaving depth untouched.
			GL.Clear(false, true, Color.clear);
			
			// Order matters: the gender is derived from the chosen animal, the prefab is loaded by
			// the animal's name, and ShowUpMove switches on the name that InstantiateAnimal
			// assigns.
			SetRandomAnimal();
			SetGender();
			InstantiateAnimal();
			ShowUpMove();
			SetRandomMarkerItems();
			CharacterManager.Init();
			
			StartCoroutine(Intro());
			
			AudioEngine.Sound("Game/LM1", "Background")
				.SetFormat(AudioFormat.wav)
				.Loop(true)
				.SetVolume(30)
				.Play();
		}
		//-----------------------------------------------
		// Update is called once per frame
		//-----------------------------------------------
		void Update()
		{
			AdjustBalloonScale();
			CheckBubble();
			CheckSoap();
			CheckWashables();
		}
		//-----------------------------------------------
		// Set random character
		//-----------------------------------------------
		void SetRandomAnimal()
		{
			// Draws one of these four, so SetGender and the per-character voice switch cover every
			// possible result.
			Animal = LessonCharacters.GetRandomCharacter(Character.Billy, Character.Cowy, Character.Elliot, Character.Lisa);
		}
		
		void SetGender()
		{
			switch(Animal)
			{
				case Character.Billy:
					Gender = Gender.Male;
					break;
				case Character.Cowy:
					Gender = Gender.Female;
					break;
				case Character.Elliot:
					Gender = Gender.Male;
					break;
				case Character.Lisa:
					Gender = Gender.Female;
					break;
			}
		}
		//-----------------------------------------------
		// Go to lesson menu
		//-----------------------------------------------
		public void GoToMenu()
		{
			BackPressed();
		}
		//-----------------------------------------------
		// Go to app menu
		//-----------------------------------------------
		override public void ExitGame()
		{
			// Pinned: `114: Physics2D.gravity is a global setting that outlives this scene, so it
			// is put back to the standard downward value before returning to the app menu.`
			_gameManager.Exit();
			
			AudioEngine.StopAll();
			Physics2D.gravity = new Vector2(0, -9.81f);
			
			AppController.GetInstance().ExitGame(true);
		}
		//-----------------------------------------------
		// Start lesson
		//-----------------------------------------------
		IEnumerator Intro()
		{
			// The door opens first and the intro voice only starts after two seconds.
			WashingMachineManager.OpenDoor();
			yield return new WaitForSeconds(2f);
			float delay;

			// The voice length is taken from the same call that starts playback, so the final wait
			// ends when the clip does.
			delay = AudioEngine.Voice("Other/95").SetFormat(AudioFormat.mp3).Play().GetLength();

			// Shaking the basket and enabling dragging happen while the voice plays; the player
			// can act before it finishes.
			BasketManager.StartShake();			
			InteractionManager.EnableInteraction();
			StartLesson();

			yield return new WaitForSeconds(delay);
		}
		//-----------------------------------------------
		// Instantiate the chosen character
		//-----------------------------------------------
		void InstantiateAnimal()
		{
			CharacterGO = Instantiate(ResourcesMgr.instance.LoadFromBundle<GameObject>("Assets/Graphics/Characters/" + Animal.ToString() + ".prefab", Bundle.Type.other)) as GameObject;
			CharacterGO.name = Animal.ToString();
			CharacterGO.transform.parent = CharactersParent;
			CharacterGO.GetComponent<Animator>().SetTrigger("Show");
		}
		//-----------------------------------------------
		// Animal move when start intro
		//-----------------------------------------------
		void ShowUpMove()
		{
			// Only Elliot and Billy walk in; the other characters keep their prefab position.
			switch (CharacterGO.name)
			{
				case("Elliot"):
					Vector3 elliotPos = CharacterGO.transform.localPosition;
					CharacterGO.transform.DOMove(new Vector3(-0.39f, elliotPos.y, elliotPos.z), 4.8f).SetEase(Ease.Linear);
					break;
				case("Billy"):
					Vector3 billyPos = CharacterGO.transform.localPosition;
					CharacterGO.transform.DOMove(new Vector3(-1.36f, 0.77f, billyPos.z), 4.8f).SetEase(Ease.Linear);
					break;
			}
		}
		//-----------------------------------------------
		// Each marker element has a random clothe or object
		//-----------------------------------------------
		void SetRandomMarkerItems()
		{
			// Draws without replacement, so each marker gets a different washable. Example: 5
			// markers and 8 washables leave 3 in WashablesList. The list needs at least as many
			// entries as there are markers, or indexing an empty list fails.
			for(int i = 0; i < MarkerManager.elements.Count; i++)
			{
				GameObject WashableChosen = WashablesList[UnityEngine.Random.Range(0, WashablesList.Count)];
				WashablesList.Remove(WashableChosen);
				
				Image markerWashable = MarkerManager.elements[i].GetComponent<Image>();
				// The marker Image takes the washable's name so later code can match markers to
				// washables by name.
				markerWashable.name = WashableChosen.name;
				markerWashable.sprite = WashableChosen.GetComponent<WashableModel>().MarkerSprite;
				
				BasketManager.EnableStarterWashable(WashableChosen);
			}
		}
		//-----------------------------------------------
		// Check if want to start washing
		//-----------------------------------------------
		void CheckBubble()
		{
			// Only active while all five washables are still waiting to go into the machine.
			if(WashingMachineManager.LeftWashables != 5)
				return;
			
			TimeSinceStarted += Time.deltaTime;

			// With nothing loaded for more than 8 seconds, a prompt plays and the balloon shows
			// the washing machine, then the timer restarts.
			if(TimeSinceStarted > 8f && WashingMachineManager.LeftWashables == 5)
			{
				TimeSinceStarted = 0;

				AudioEngine.Voice("Other/95", "Washing")
						   .SetFormat(AudioFormat.mp3)
						   .Play();
				
				StartCoroutine(ShowBubble("WashingMachine"));
			}
		}
		//-----------------------------------------------
		// Check if insert soap before ending
		//-----------------------------------------------
		void CheckSoap()
		{
			// Active once the machine holds every washable; it prompts every 8 seconds until
			// SoapEntered is set.
			if(WashingMachineManager.LeftWashables > 0)
				return;
			
			TimeSinceStarted += Time.deltaTime;
			
			if(TimeSinceStarted > 8f && !WashingMachineManager.SoapEntered)
			{
				TimeSinceStarted = 0f;
				
				AudioEngine.Voice("Other/97", "Washing")
						   .SetFormat(AudioFormat.mp3)
						   .Play();
			}
		}
		//-----------------------------------------------
		// Check if need to start tending
		//-----------------------------------------------
		void CheckWashables()
		{
			if (!WashingMachineManager.CanStartTending())
				return;
			
			TimeSinceStarted += Time.deltaTime;
			
			// The threshold includes the prompt's own length, so the prompt cannot restart while
			// it is still playing. Example: a 3-second clip repeats about every 13 seconds of
			// idling.
			if (TimeSinceStarted > 10f + AudioEngine.Voice("Other/100", "Washing")
									     .SetFormat(AudioFormat.mp3)
									     .GetLength())
			{
				TimeSinceStarted = 0f;
				AudioEngine.Voice("Other/100", "Washing")
						   .SetFormat(AudioFormat.mp3)
						   .Play();
			}
		}
		//-----------------------------------------------
		// Show balloon with the wanted element
		//-----------------------------------------------
		public IEnumerator ShowBubble()
		{
			// Hides every balloon child, then shows the ones named after the pin rope's wanted
			// objective; the balloon stays open for 2 seconds and then shrinks.
			for (int h = 0; h < Balloon.transform.childCount; h++)
			{
				Balloon.transform.GetChild(h).gameObject.SetActive(false);
			}
			
			for (int h = 0; h < Balloon.transform.childCount; h++)
			{
				if(Balloon.transform.GetChild(h).name == PinRopeManager.WantedWashable.Objective)
				{
					Balloon.transform.GetChild(h).gameObject.SetActive(true);
				}
			}

			AdjustBalloon = true;
			yield return new WaitForSeconds(2f);
			AdjustBalloon = false;
		}
		//-----------------------------------------------
		// Show balloon with specific element
		//-----------------------------------------------
		public IEnumerator ShowBubble(string name)
		{
			// Same as ShowBubble() but chooses the child by the given name, for example
			// "WashingMachine" from CheckBubble.
			for (int h = 0; h < Balloon.transform.childCount; h++)
			{
				Balloon.transform.GetChild(h).gameObject.SetActive(false);
			}
			
			for (int h = 0; h < Balloon.transform.childCount; h++)
			{
				if(Balloon.transform.GetChild(h).name == name)
				{
					Balloon.transform.GetChild(h).gameObject.SetActive(true);
				}
			}

			AdjustBalloon = true;
			yield return new WaitForSeconds(2f);
			AdjustBalloon = false;
		}
		
		private void AdjustBalloonScale()
		{
			if (AdjustBalloon)
			{
		    	// Lerping by deltaTime * 4 each frame closes a fixed share of the remaining gap,
		    	// so the scale eases in and out instead of snapping. At 60 fps about 6.7% of the
		    	// gap is covered per frame.
		    	Balloon.transform.localScale = Vector3.Lerp(Balloon.transform.localScale, Vector3.one, Time.deltaTime * 4f);
			}
			else
			{
		    	Balloon.transform.localScale = Vector3.Lerp(Balloon.transform.localScale, Vector3.zero, Time.deltaTime * 4f);
			}
		}
		
	    //-----------------------------------------------
		// Shared Voice Overs
		//-----------------------------------------------
		
		public float WantWashableVoiceG1Part1(){
			// Each Part1 voice starts playing at once and returns its length, which G1, G2 and G3
			// use to schedule the bell.
			return AudioEngine.Voice("G1/32")
					   .SetFormat(AudioFormat.mp3)
					   .Play()
					   .GetLength();
		}
		
		public float WantWashableVoiceG2Part1(){
			switch (Animal)
			{
				case Character.Billy:
					return AudioEngine.Voice("G2/35")
							   .SetFormat(AudioFormat.mp3)
							   .Play()
							   .GetLength();
				case Character.Cowy:
					return AudioEngine.Voice("G2/33")
							   .SetFormat(AudioFormat.mp3)
							   .Play()
							   .GetLength();
				case Character.Elliot:
					return AudioEngine.Voice("G2/36")
							   .SetFormat(AudioFormat.mp3)
							   .Play()
							   .GetLength();
				case Character.Lisa:
					return AudioEngine.Voice("G2/34")
							   .SetFormat(AudioFormat.mp3)
							   .Play()
							   .GetLength();
				// No clip plays here and 0 is returned, so the bell follows after only the gap.
				default:
					return 0f;
			}
		}
		
		public float WantWashableVoiceG3Part1(){
			if(Gender == Gender.Female)
			{
				return AudioEngine.Voice("G3/68")
						   .SetFormat(AudioFormat.mp3)
						   .Play()
						   .GetLength();
			}
			else
			{
				return AudioEngine.Voice("G3/69")
						   .SetFormat(AudioFormat.mp3)
						   .Play()
						   .GetLength();
			}
		}
		
		public void WantWashableVoicePart2(){
			// Part2 names the wanted washable through the washing machine listener, so it depends
			// on PinRopeManager.WantedWashable already being set.
			WashingMachineManager.WashingMachineListener.WashablesVoice(PinRopeManager.WantedWashable);
		}
		
		public float WantWashableVoicePart2Length(){
			return WashingMachineManager.WashingMachineListener.WashablesVoiceLength(PinRopeManager.WantedWashable);
		}

		public void WantWashableVoiceG3Part3()
		{
			// Random.value lies in 0 to 1, so each clip is picked about half the time.
			float number = UnityEngine.Random.value;

			if(number > .5f)
			{
				AudioEngine.Voice("G3/17")
						   .Play();
			}else
			{
				AudioEngine.Voice("G3/18")
						   .SetFormat(AudioFormat.mp3)
						   .Play();
			}
		}
		
		/// <summary>
		/// Thin forwards to the game manager, which tracks lesson and objective progress.
		/// </summary>
		public void Correct()       {_gameManager.Correct();		    }
		public void Incorrect()     {_gameManager.Incorrect();  	}
		public void StartLesson()   {_gameManager.StartLesson();    }
		public void StartObjective(string objective) {_gameManager.StartObjective(objective); }
        public void FinishObjective()                {_gameManager.FinishObjective();         }
        public void FinishLesson()                   {_gameManager.FinishLesson();            }

		public void playBell()
		{
			AudioEngine.Sound("Ting")
					   .SetFormat(AudioFormat.wav)
					   .SetFromBundle(false)
					   .Play();
		}
		
		/// <summary>
		/// Chains part 1, the bell, then part 2, with a gap between each. Example: 2 s part 1 and
		/// 0.5 s bell ring the bell at 2.3 s and start part 2 at 3.1 s, which is returned; part 2's
		/// own length is not included.
		/// </summary>
		override public float G1(){
			float delay = WantWashableVoiceG1Part1() + TIME_BETWEEN_SOUNDS;
			StartCoroutine(Common.functionWithDelay(playBell, delay));
			delay += AudioEngine.Sound("Ting")
				   .SetFormat(AudioFormat.wav)
				   .SetFromBundle(false)
				   .GetLength() + TIME_BETWEEN_SOUNDS;
			StartCoroutine(Common.functionWithDelay(WantWashableVoicePart2, delay));
			return delay;
		}

		override public float G2(){
			float delay = WantWashableVoiceG2Part1() + TIME_BETWEEN_SOUNDS;
			StartCoroutine(Common.functionWithDelay(playBell, delay));
			delay += AudioEngine.Sound("Ting")
				   .SetFormat(AudioFormat.wav)
				   .SetFromBundle(false)
				   .GetLength() + TIME_BETWEEN_SOUNDS;
			StartCoroutine(Common.functionWithDelay(WantWashableVoicePart2, delay) );
			return delay;
		}

		override public float G3(){
			float delay = WantWashableVoiceG3Part1() + TIME_BETWEEN_SOUNDS;
			StartCoroutine(Common.functionWithDelay(playBell, delay));
			delay += AudioEngine.Sound("Ting")
				   .SetFormat(AudioFormat.wav)
				   .SetFromBundle(false)
				   .GetLength() + TIME_BETWEEN_SOUNDS;
			StartCoroutine(Common.functionWithDelay(WantWashableVoicePart2, delay));
			// Part 3 is timed to start after part 2 ends plus the gap, but the returned delay
			// still stops at part 2's start.
			float delay2 = delay + WantWashableVoicePart2Length() + TIME_BETWEEN_SOUNDS;
			StartCoroutine(Common.functionWithDelay(WantWashableVoiceG3Part3, delay2) );
			return delay;	
		}

		override public float E1(){
			return 0f;
		}
		
		override public float B1()
		{
			// Opens the balloon showing the wanted washable and returns 0 at once, so the caller
			// does not wait for it.
			StartCoroutine(ShowBubble());
			return 0f;
		}

		override public float B2(){
			return 0f;
		}

		override public float CU1(int timesWrong)
		{
			return PinRopeManager.CheerUp() + TIME_BETWEEN_SOUNDS;
		}

		override public float CO1(int timesRight){
			// The returned time covers only the voice; the washable's move to its marker runs
			// alongside it in a coroutine.
			float delay = CleaningBoardManager.CorrectVoice(timesRight) + TIME_BETWEEN_SOUNDS;
			
			StartCoroutine(CleaningBoardManager.WashableToMarker());
			return delay;
		}
		
		override public float FA1(int timesWrong)
		{
			return PinRopeManager.WrongVoice() + TIME_BETWEEN_SOUNDS;
		}
	}
}
