namespace Belsadex.Bravetor.Lessons.L3
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using Belsadex.Bravetor.Lessons.SI;

	/// <summary>
	/// Runs the falling toys lesson over five rounds, one per toy in the marker's random order: the asked
	/// toy falls from above one side column, and the child tilts the device (the toy writes the gravity)
	/// to bring it down the middle column. The column's finish trigger reports here through finish.
	/// </summary>
	public class SI2Controller : GameController
	{
		private const int TOTAL_TOYS = 5;
		private const int MIDDLE_COLUMN = 1;

		public static SI2Controller instance;

		/// <summary>The toys, each with its own type; the asked one falls.</summary>
		public List<Toy> toys;
		public MarkerManager marker;

		public EToys toyCorrect;
		/// <summary>The type of the toy falling now.</summary>
		public EToys toy;

		private Toy currentToy;
		private int[] elementOrder;
		private int currentRound;

		void Awake()
		{
			instance = this;
		}

		void Start()
		{
			Register(TOTAL_TOYS);
			elementOrder = marker.GetElementIndexes();
			currentRound = 0;

			_gameManager.SendMessage("StartLesson");
			newObjective();
		}

		void OnDestroy()
		{
			instance = null;
		}

		private void newObjective()
		{
			toyCorrect = (EToys) elementOrder[currentRound];
			_gameManager.SendMessage("StartObjective", LessonObjectiveWords.words_L3[toyCorrect]);
			dropToy();
		}

		/// <summary>
		/// The asked toy starts again above a side column, chosen at random, and falls.
		/// </summary>
		private void dropToy()
		{
			currentToy = toys.Find(t => t.type == toyCorrect);
			toy = currentToy.type;
			currentToy.gameObject.SetActive(true);
			currentToy.restart(Random.value < 0.5f);
			currentToy.finished = false;

			Rigidbody2D body = currentToy.GetComponent<Rigidbody2D>();
			body.velocity = Vector2.zero;
			body.isKinematic = false;
			currentToy.enabled = true;
		}

		/// <summary>
		/// Reached from the toy's finish trigger. The asked toy down the middle column is right; any other
		/// column is wrong, and the toy falls again.
		/// </summary>
		public void finish(bool correct, int column)
		{
			currentToy.enabled = false;

			if (!correct || column != MIDDLE_COLUMN)
			{
				_gameManager.SendMessage("Incorrect");
				StartCoroutine(Common.functionWithDelay(dropToy, 2));
				return;
			}

			currentToy.gameObject.SetActive(false);
			_gameManager.SendMessage("Correct");
			StartCoroutine(finishObjective());
		}

		/// <summary>
		/// Rounds 0 to 3 award a reward and start the next round; round 4 ends the lesson. The final
		/// marker shows after 3 s and exit follows after 7 s.
		/// </summary>
		private IEnumerator finishObjective()
		{
			_gameManager.SendMessage("FinishObjective");

			yield return new WaitForSeconds(4.5f);

			int pos = -1;
			for (int i = 0; i < marker.elements.Count; i++)
			{
				if (marker.elements[i].name == toyCorrect.ToString())
					pos = i;
			}

			if (currentRound < TOTAL_TOYS - 1)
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
	}
}
