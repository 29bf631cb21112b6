namespace Belsadex.Bravetor.Lessons.L2
{
	using System.Collections;
	using UnityEngine;
	using Belsadex.Bravetor.Lessons.SI;

	/// <summary>
	/// Runs the instruments lesson over five rounds, one per instrument in the marker's random order:
	/// the animal asks for the instrument, and the child drags it to the animal. The ElementMover on
	/// this object sends dropElement here. The G/CU/CO/FA overrides play SI1Voices and return a delay
	/// in seconds.
	/// </summary>
	public class SI1Controller : GameController
	{
		private const int TOTAL_INSTRUMENTS = 5;
		private const float GIVE_DISTANCE = 1.1f;

		public static SI1Controller instance;

		/// <summary>
		/// Where the animal takes an instrument: a drop within GIVE_DISTANCE of it is an answer.
		/// </summary>
		public Transform animal;
		public ElementMover elementMover;
		public MarkerManager marker;

		public Character currentAnimal;
		public ESI1Instrument instrument;

		private int[] elementOrder;
		private int currentRound;

		void Awake()
		{
			instance = this;
			currentAnimal = LessonCharacters.GetRandomCharacter(Character.Cowy, Character.Lisa, Character.Billy);
			elementMover.enabled = false;
		}

		void Start()
		{
			Register(TOTAL_INSTRUMENTS);
			elementOrder = marker.GetElementIndexes();
			currentRound = 0;

			// The intro voice is the current animal's, so the voices read it before they play.
			SI1Voices.instance.TakeVars();
			SI1Voices.instance.introVoice(startGame);
		}

		void OnDestroy()
		{
			instance = null;
		}

		private void startGame()
		{
			_gameManager.SendMessage("StartLesson");
			newObjective();
		}

		private void newObjective()
		{
			instrument = (ESI1Instrument) elementOrder[currentRound];
			SI1Voices.instance.TakeVars();
			elementMover.enabled = true;
			_gameManager.SendMessage("StartObjective", LessonObjectiveWords.words_L2[instrument]);
		}

		/// <summary>
		/// Reached by name from ElementMover. Instruments are matched by their GameObject name, the enum
		/// name; a drop away from the animal is no answer.
		/// </summary>
		private void dropElement(GameObject element)
		{
			if (Vector2.Distance(element.transform.position, animal.position) > GIVE_DISTANCE)
				return;

			if (element.name != instrument.ToString())
			{
				_gameManager.SendMessage("Incorrect");
				return;
			}

			// The animal keeps the instrument.
			elementMover.enabled = false;
			element.SetActive(false);
			_gameManager.SendMessage("Correct");
			StartCoroutine(finish());
		}

		/// <summary>
		/// Rounds 0 to 3 award a reward and start the next round; round 4 ends the lesson. The final
		/// marker shows after 3 s and exit follows after 7 s.
		/// </summary>
		private IEnumerator finish()
		{
			_gameManager.SendMessage("FinishObjective");

			yield return new WaitForSeconds(4.5f);

			int pos = -1;
			for (int i = 0; i < marker.elements.Count; i++)
			{
				if (marker.elements[i].name == instrument.ToString())
					pos = i;
			}

			if (currentRound < TOTAL_INSTRUMENTS - 1)
			{
				marker.RewardEarned(pos, true);
				currentRound++;
				newObjective();
			}
			else
			{
				marker.RewardEarned(pos, false);
				_gameManager.SendMessage("FinishLesson");

				StartCoroutine(Common.functionWithDelay(marker.ShowMarkerFinal, 3));
				StartCoroutine(Common.functionWithDelay(backButton, 7));
			}
		}

		public void backButton()
		{
			BackPressed();
		}

		/// <summary>
		/// The animal's request, then the instrument's name. The returned delay is when the name starts.
		/// </summary>
		public override float G1()
		{
			float delay = SI1Voices.instance.wantInstrumentVoiceG1Part1() + SI1Voices.instance._spaceBetweenSounds;
			StartCoroutine(Common.functionWithDelay(SI1Voices.instance.wantInstrumentVoicePart2, delay));
			return delay;
		}

		public override float G2()
		{
			float delay = SI1Voices.instance.wantInstrumentVoiceG2Part1() + SI1Voices.instance._spaceBetweenSounds;
			StartCoroutine(Common.functionWithDelay(SI1Voices.instance.wantInstrumentVoicePart2, delay));
			return delay;
		}

		/// <summary>
		/// Request, "G3/89", the closing line picked by wantInstrumentVoiceG3Part3Length, then the
		/// instrument's name.
		/// </summary>
		public override float G3()
		{
			float space = SI1Voices.instance._spaceBetweenSounds;
			float delay = SI1Voices.instance.wantInstrumentVoiceG3Part1() + space;
			StartCoroutine(Common.functionWithDelay(SI1Voices.instance.wantInstrumentVoiceG3Part1_2, delay));

			delay += UtilSound.getAudioLength("G3/89", ".mp3") + space;
			float part3Length = SI1Voices.instance.wantInstrumentVoiceG3Part3Length();
			StartCoroutine(Common.functionWithDelay(SI1Voices.instance.wantInstrumentVoiceG3Part3, delay));

			delay += part3Length + space;
			StartCoroutine(Common.functionWithDelay(SI1Voices.instance.wantInstrumentVoicePart2, delay));
			return delay;
		}

		public override float CU1(int timesWrong)
		{
			return SI1Voices.instance.playCheerUpVoice() + SI1Voices.instance._spaceBetweenSounds;
		}

		/// <summary>
		/// Answers 1 to 4 get a normal cheer and answer 5 the final one.
		/// </summary>
		public override float CO1(int timesRight)
		{
			float delay = timesRight < TOTAL_INSTRUMENTS ? SI1Voices.instance.correctVoice() : SI1Voices.instance.finalCorrect();
			return delay + SI1Voices.instance._spaceBetweenSounds;
		}

		public override float FA1(int timesWrong)
		{
			return SI1Voices.instance.playWrongVoice() + SI1Voices.instance._spaceBetweenSounds;
		}
	}
}
