using System.Collections;
using Belsadex.Bravetor.Lessons.MF;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L18
{
/// <summary>
/// The animals lesson. MF1AnimalTouch reports each tapped animal here, which reacts with its
/// "touch" animation. Each round the first tap does the round's task (Correct and FinishObjective),
/// then the round's letter is painted; the objective is named after that letter.
/// </summary>
public class MF1Controller : MFGameController
{
	bool _touchWanted;

	protected override void Start()
	{
		base.Start();
		Register(totalObjectives);
		_gameManager.SendMessage("StartLesson");
		StartCoroutine(NextObjective());
	}

	public void AnimalClickNotification(GameObject animal)
	{
		Animator animator = animal.GetComponent<Animator>();
		if (animator)
			animator.SetTrigger("touch");
		if (!_touchWanted)
			return;
		_touchWanted = false;
		_gameManager.SendMessage("Correct");
		_gameManager.SendMessage("FinishObjective");
		StartCoroutine(paintState.startStage());
	}

	/// <summary>
	/// After the last round it waits 3 s and leaves the lesson.
	/// </summary>
	public override IEnumerator NextObjective()
	{
		if (round < totalObjectives)
		{
			_gameManager.SendMessage("StartObjective", paintState.lettersName[round]);
			_touchWanted = true;
		}
		else
		{
			yield return new WaitForSeconds(3f);
			BackPressed();
		}
	}
}
}
