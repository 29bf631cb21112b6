using UnityEngine;

/// <summary>
/// Base of every lesson controller. Register finds the scene's "GameManager" object, which runs the
/// objectives the controller reports and calls back the feedback steps below; each step returns how
/// many seconds the game manager waits before it goes on. The hardware back button and the lesson's
/// own back button both end in ExitGame.
/// </summary>
public abstract class GameController : MonoBehaviour
{
	protected GameManager _gameManager;

	protected void Register(int totalObjectives)
	{
		_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		_gameManager.Register(this, totalObjectives);
		AppController.AddBack(BackPressed);
	}

	protected void BackPressed()
	{
		AppController.RemoveBack(BackPressed);
		ExitGame();
	}

	public virtual void ExitGame()
	{
		_gameManager.Exit();
		AppController.GetInstance().ExitGame(true);
	}

	// Ask for the objective: first, second and third wording.
	public virtual float G1() { return 0f; }
	public virtual float G2() { return 0f; }
	public virtual float G3() { return 0f; }

	// Hints: the enhancement effect and the two balloons.
	public virtual float E1() { return 0f; }
	public virtual float B1() { return 0f; }
	public virtual float B2() { return 0f; }

	// Cheer up after repeated wrong answers, correct answer, wrong answer.
	public virtual float CU1(int timesWrong) { return 0f; }
	public virtual float CO1(int timesRight) { return 0f; }
	public virtual float FA1(int timesWrong) { return 0f; }
}
