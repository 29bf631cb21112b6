using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Sits on the lesson scene's "GameManager" object. The lesson controller registers with it and
/// reports by SendMessage or direct calls ("StartLesson", "StartObjective", "Correct", "Incorrect",
/// "FinishObjective", "FinishLesson", "Exit"). While an objective waits for an answer it calls the
/// controller's ask and hint steps, one every waitTime seconds after the delay the last one
/// returned; an answer calls CO1, FA1 or CU1. ActivityRuntimeData reads the results when the app is
/// suspended, and Exit hands them over for the exit event.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	/// <summary>
	/// Seconds without an answer before the next ask or hint step.
	/// </summary>
	public float waitTime = 8f;

	/// <summary>
	/// From this many wrong answers in one objective on, a wrong answer gets CU1 instead of FA1.
	/// </summary>
	public int wrongToCheerUp = 3;

	// Asked in this order; after B2 the steps start again from G3.
	private static readonly LessonAction[] steps = { LessonAction.G1, LessonAction.G2, LessonAction.G3, LessonAction.B1, LessonAction.B2 };
	private const int REPEAT_FROM = 2;

	private GameController controller;
	private int totalObjectives;
	private int timesRight;
	private int timesWrong;
	private Coroutine prompts;

	private bool levelCompleted;
	private string currentObjective;
	private Hashtable objectives = new Hashtable();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>
	/// Called by GameController.Register. The in-lesson learning gear (LessonLevelController) is not shown:
	/// its prefab path is the parents' LearningGearController screen's.
	/// </summary>
	public void Register(GameController gameController, int total)
	{
		controller = gameController;
		totalObjectives = total;
	}

	public void StartLesson()
	{
		levelCompleted = false;
		timesRight = 0;
		objectives.Clear();
	}

	public void StartObjective(string word)
	{
		currentObjective = word;
		timesWrong = 0;
		if (!objectives.ContainsKey(word))
		{
			Hashtable objective = new Hashtable();
			objective["correct"] = 0;
			objective["incorrect"] = 0;
			objective["completed"] = false;
			objectives[word] = objective;
		}
		StartPrompts(0, 0f);
	}

	public void Correct()
	{
		StopPrompts();
		Count("correct");
		timesRight++;
		controller.CO1(timesRight);
	}

	/// <summary>
	/// The answer feedback's delay passes before the objective is asked again (from G2 on).
	/// </summary>
	public void Incorrect()
	{
		StopPrompts();
		Count("incorrect");
		timesWrong++;
		float delay = timesWrong >= wrongToCheerUp ? controller.CU1(timesWrong) : controller.FA1(timesWrong);
		if (currentObjective != null) StartPrompts(1, delay);
	}

	public void FinishObjective()
	{
		StopPrompts();
		if (currentObjective == null) return;
		((Hashtable)objectives[currentObjective])["completed"] = true;
		currentObjective = null;
	}

	public void FinishLesson()
	{
		StopPrompts();
		levelCompleted = true;
	}

	/// <summary>
	/// Called by the controller's ExitGame before AppController.ExitGame, which sends the exit event
	/// with what is handed over here.
	/// </summary>
	public void Exit()
	{
		StopPrompts();
		ActivityRuntimeData.instance.completed = levelCompleted;
		ActivityRuntimeData.instance.totalObjectives = GetTotalObjectives().ToString();
		ActivityRuntimeData.instance.objectives = objectives;
	}

	public bool IsObjectiveInProgress()
	{
		return currentObjective != null;
	}

	public bool IsLevelCompleted()
	{
		return levelCompleted;
	}

	public int GetTotalObjectives()
	{
		return totalObjectives;
	}

	public Hashtable GetObjectivesInfo()
	{
		return objectives;
	}

	private void Count(string key)
	{
		if (currentObjective == null) return;
		Hashtable objective = (Hashtable)objectives[currentObjective];
		objective[key] = (int)objective[key] + 1;
	}

	private void StartPrompts(int first, float delay)
	{
		StopPrompts();
		prompts = StartCoroutine(Prompts(first, delay));
	}

	private void StopPrompts()
	{
		if (prompts != null) StopCoroutine(prompts);
		prompts = null;
	}

	/// <summary>
	/// G3 also runs E1 when its voice ends.
	/// </summary>
	private IEnumerator Prompts(int step, float delay)
	{
		if (delay > 0f) yield return new WaitForSeconds(delay);
		while (true)
		{
			LessonAction action = steps[step];
			MethodInfo method = typeof(GameController).GetMethod(action.ToString());
			float length = ExecutionUtils.ExecuteFunctionWithNoDelay(method, controller);
			if (action == LessonAction.G3)
				ExecutionUtils.ExecuteFunctionWithDelay(LessonAction.E1.ToString(), length, controller);
			yield return new WaitForSeconds(length + waitTime);
			step = step + 1 < steps.Length ? step + 1 : REPEAT_FROM;
		}
	}
}
