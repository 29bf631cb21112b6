namespace Belsadex.Bravetor.Lessons.L20
{
	using System.Collections;
	using System.Collections.Generic;
	using Belsadex.Bravetor.Lessons.MF;
	using UnityEngine;

	/// <summary>
	/// The conveyor-belt lesson. piecesInstantiated holds the puzzle pieces on the belt, which
	/// ConveyorBelt moves. Each round the round's piece is put on the belt, which starts; the
	/// piece's tap ("pieceTouched" from its Button) stops the belt and does the round's task, the
	/// reward toy plays in a random colour, and when it ends the round's letter is painted.
	/// </summary>
	public class MF3Controller : MFGameController
	{
		public List<GameObject> piecesInstantiated = new List<GameObject>();

		public ConveyorBelt conveyorBelt;

		public int platformSpeed;

		/// <summary>
		/// The piece of each round, copied onto the belt under this object.
		/// </summary>
		public GameObject[] pieces;

		/// <summary>
		/// Copied each round, as it destroys itself when its animation ends.
		/// </summary>
		public AfterPuzzleAnimation toy;

		protected override void Start()
		{
			base.Start();
			Register(totalObjectives);
			_gameManager.SendMessage("StartLesson");
			StartCoroutine(NextObjective());
		}

		/// <summary>
		/// The piece goes in before the belt starts, as the belt enables only the colliders of the
		/// pieces it holds. After the last round it waits 3 s and leaves the lesson.
		/// </summary>
		public override IEnumerator NextObjective()
		{
			if (round < totalObjectives)
			{
				_gameManager.SendMessage("StartObjective", paintState.lettersName[round]);
				GameObject piece = Instantiate(pieces[round], transform);
				piece.SetActive(true);
				piecesInstantiated.Add(piece);
				conveyorBelt.SetPlatformSpeed(platformSpeed);
			}
			else
			{
				yield return new WaitForSeconds(3f);
				BackPressed();
			}
		}

		void pieceTouched()
		{
			conveyorBelt.SetPlatformSpeed(0);
			foreach (GameObject piece in piecesInstantiated)
				Destroy(piece);
			piecesInstantiated.Clear();
			_gameManager.SendMessage("Correct");
			_gameManager.SendMessage("FinishObjective");
			AfterPuzzleAnimation reward = Instantiate(toy, toy.transform.parent);
			reward.gameObject.SetActive(true);
			reward.color = (ColorName)Random.Range(0, 4);
			reward.setColor();
			reward.m_animationEnded += toyEnded;
			reward.startAnimation();
		}

		void toyEnded()
		{
			StartCoroutine(paintState.startStage());
		}
	}
}
