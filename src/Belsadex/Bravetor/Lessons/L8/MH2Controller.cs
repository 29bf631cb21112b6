using System.Collections.Generic;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	/// <summary>
	/// Runs the bedroom lesson. First each toy goes to its shelf: picking a toy starts its objective
	/// and dropping it on the right shelf ends it. Then the radio, the lamp and the blankets, which
	/// their managers judge, and the blanket manager ends the lesson through backButton.
	/// </summary>
	public class MH2Controller : GameController
	{
		/// <summary>
		/// The two animals in the bed, in the order of animators; their names are their sound ids.
		/// </summary>
		public List<Character> animals;
		public List<Animator> animators;

		public BedroomShelfManager bedroomShelfManager;
		public BedroomRadioManager bedroomRadioManager;
		public BedroomLampManager bedroomLampManager;
		public BedroomFutonManager bedroomFutonManager;
		public BedroomBlanketManager bedroomBlanketManager;
		public BedroomInteractionManager bedroomInteractionManager;
		public MarkerManager markerManager;

		/// <summary>
		/// The toys to put away, one objective each, named by their word in
		/// LessonObjectiveWords.words_L8. Their markers come before the radio's (3) and the lamp's (4).
		/// </summary>
		public List<GameObject> toys;

		public bool canSleep;
		public bool finishedToyPart;
		public bool radioBalloonAdjust;

		List<GameObject> toysDone = new List<GameObject>();
		GameObject toyInProgress;

		void Start()
		{
			Register(toys.Count);
			_gameManager.SendMessage("StartLesson");
		}

		/// <summary>
		/// A toy is picked: it can still be put away if it is not on its shelf yet. The first toy
		/// picked after the last one was put away starts its objective.
		/// </summary>
		public bool IsCorrectToy(GameObject toy)
		{
			if (!toys.Contains(toy) || toysDone.Contains(toy))
				return false;

			if (toyInProgress == null)
			{
				toyInProgress = toy;
				_gameManager.SendMessage("StartObjective", LessonObjectiveWords.words_L8[toy.name]);
			}
			return toy == toyInProgress;
		}

		/// <summary>
		/// A toy is dropped on a shelf: on the right one it stays there and its objective ends, on
		/// the other it counts as wrong.
		/// </summary>
		public bool IsCorrectToy(GameObject toy, bool rightShelf)
		{
			if (!IsCorrectToy(toy))
				return false;

			if (!rightShelf)
			{
				Incorrect();
				return false;
			}

			toy.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			toy.GetComponent<Rigidbody2D>().isKinematic = true;
			toy.GetComponent<Collider2D>().enabled = false;
			toysDone.Add(toy);
			toyInProgress = null;

			_gameManager.SendMessage("Correct");
			_gameManager.SendMessage("FinishObjective");
			markerManager.RewardEarned(toysDone.Count - 1, true);

			if (toysDone.Count == toys.Count)
				finishedToyPart = true;
			return true;
		}

		public void Incorrect()
		{
			_gameManager.SendMessage("Incorrect");
		}

		/// <summary>
		/// Leaves the lesson. Called by the blanket manager once both animals sleep, which finishes
		/// the lesson.
		/// </summary>
		public void backButton()
		{
			if (bedroomBlanketManager.blanket0Done && bedroomBlanketManager.blanket1Done)
				_gameManager.SendMessage("FinishLesson");
			BackPressed();
		}
	}
}
