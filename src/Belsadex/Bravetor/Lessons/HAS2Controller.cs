using System.Collections;
using System.Collections.Generic;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// Runs a hide-and-seek world. Each round hides every animal at its own random place and asks
	/// where one of them is; the child scrolls and taps. AnimalHAS2 reports the tap with correct or
	/// incorrect. Five right finds end the lesson. HAS2Voices, on the same object, reads numWorld
	/// in its Awake, so numWorld is set in the scene.
	/// </summary>
	public class HAS2Controller : GameController
	{
		public enum EState { hiding, finding, found };

		private const int TOTAL_FINDS = 5;
		private const float TIME_BETWEEN_SOUNDS = 0.3f;
		private const float TIME_HAPPY = 4f;
		private const float TIME_HIDE = 0.4f;

		public static HAS2Controller instance;

		public int numWorld;
		public AnimalHAS2[] animals;
		public JaiHAS2 jai;

		public EState state { get; private set; }

		private AnimalHAS2 _currentAnimal;
		private int _timesRight;

		public AnimalHAS2 getCurrentAnimal { get { return _currentAnimal; } }

		public EAnimalsHAS2 getCurrentAnimalType { get { return _currentAnimal.type; } }

		private void Awake()
		{
			instance = this;
		}

		private void Start()
		{
			Register(TOTAL_FINDS);
			foreach (AnimalHAS2 animal in animals)
				animal.hide();
			_gameManager.SendMessage("StartLesson");
			StartCoroutine(newRound());
		}

		/// <summary>
		/// Every animal takes a different place it allows (places count from 1), then the one to
		/// find is picked and asked for: "where is" and its name, then the objective.
		/// </summary>
		private IEnumerator newRound()
		{
			state = EState.hiding;
			List<int> freePlaces = new List<int>();
			for (int place = 1; place <= animals[0].GetComponent<AnimalPositions>().positions.Length; place++)
				freePlaces.Add(place);
			foreach (AnimalHAS2 animal in animals) {
				List<int> allowed = freePlaces.FindAll(animal.isPlaceAllowed);
				int place = allowed[Random.Range(0, allowed.Count)];
				freePlaces.Remove(place);
				animal.appear(place);
			}
			_currentAnimal = animals[Random.Range(0, animals.Length)];

			AudioSequence voices = AudioEngine.VoiceSequence("HAS2");
			voices.Add(HAS2Voices.instance.whereIs(), TIME_BETWEEN_SOUNDS);
			voices.Add(HAS2Voices.instance.animalName(), TIME_BETWEEN_SOUNDS);
			yield return new WaitForSeconds(voices.Play().GetLength());

			state = EState.finding;
			_gameManager.SendMessage("StartObjective", getCurrentAnimalType.ToString());
		}

		public void correct()
		{
			state = EState.found;
			_timesRight++;
			_gameManager.SendMessage("Correct");
			_gameManager.SendMessage("FinishObjective");
			StartCoroutine(finishRound());
		}

		public void incorrect()
		{
			_gameManager.SendMessage("Incorrect");
		}

		/// <summary>
		/// The found animal celebrates, all hide, and the next round starts; after the fifth find
		/// the lesson ends and goes back.
		/// </summary>
		private IEnumerator finishRound()
		{
			yield return new WaitForSeconds(TIME_HAPPY);
			if (_timesRight >= TOTAL_FINDS) {
				_gameManager.SendMessage("FinishLesson");
				BackPressed();
				yield break;
			}
			foreach (AnimalHAS2 animal in animals)
				animal.hide();
			yield return new WaitForSeconds(TIME_HIDE);
			StartCoroutine(newRound());
		}

		public override float G1()
		{
			return askingVoices("G1", HAS2Voices.instance.askingVoiceG1Part1(), null);
		}

		public override float G2()
		{
			return askingVoices("G2", HAS2Voices.instance.askingVoiceG2Part1(), null);
		}

		public override float G3()
		{
			return askingVoices("G3", HAS2Voices.instance.askingVoiceG3Part1(), HAS2Voices.instance.askingVoiceG3Part3());
		}

		/// <summary>
		/// The animal's words, the bell and the place, and the closing words when given.
		/// </summary>
		private float askingVoices(string id, AudioSetup part1, AudioSetup part3)
		{
			AudioSequence voices = AudioEngine.VoiceSequence(id);
			voices.Add(part1, TIME_BETWEEN_SOUNDS);
			voices.Add(HAS2Voices.instance.bell(), TIME_BETWEEN_SOUNDS);
			voices.Add(HAS2Voices.instance.askingVoicePart2(), TIME_BETWEEN_SOUNDS);
			if (part3 != null)
				voices.Add(part3, TIME_BETWEEN_SOUNDS);
			return voices.Play().GetLength();
		}

		/// <summary>
		/// Jai shows the animal to find.
		/// </summary>
		public override float E1()
		{
			jai.initJai();
			return 0f;
		}

		public override float CU1(int timesWrong)
		{
			return HAS2Voices.instance.cheerUpVoice().Play(true).GetLength() + TIME_BETWEEN_SOUNDS;
		}

		public override float CO1(int timesRight)
		{
			return HAS2Voices.instance.successVoice(timesRight, getCurrentAnimalType).Play(true).GetLength() + TIME_BETWEEN_SOUNDS;
		}

		public override float FA1(int timesWrong)
		{
			return HAS2Voices.instance.incorrectVoice().Play(true).GetLength() + TIME_BETWEEN_SOUNDS;
		}

		private void OnDestroy()
		{
			instance = null;
		}
	}
}
