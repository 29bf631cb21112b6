using System.Collections;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.MF
{
	/// <summary>
	/// Base of the MF lessons: a task per round, each followed by painting the round's letter on the
	/// board (paintState). A painted letter earns the reward and shows nextButton; its tap ("nextLetter"
	/// from its Button) ends the letter, advances round and runs NextObjective. After the last round
	/// the lesson is finished first. laterBackground holds the boards of the rounds after the first.
	/// </summary>
	public abstract class MFGameController : GameController
	{
		[HideInInspector]
		public int round;

		public int totalObjectives;

		public PaintState paintState;

		public GameObject[] laterBackground;

		public GameObject nextButton;

		protected virtual void Start()
		{
			nextButton.SetActive(false);
		}

		public virtual IEnumerator NextObjective()
		{
			yield break;
		}

		public virtual IEnumerator RewardEarned()
		{
			nextButton.SetActive(true);
			yield break;
		}

		public void LetterPainted()
		{
			StartCoroutine(RewardEarned());
		}

		void nextLetter()
		{
			nextButton.SetActive(false);
			paintState.EndStage();
			round++;
			if (round == totalObjectives)
				_gameManager.SendMessage("FinishLesson");
			StartCoroutine(NextObjective());
		}
	}
}
