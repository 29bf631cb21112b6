using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the lesson scene's "GameManager" object. The lesson controllers report to it by
/// SendMessage ("StartLesson", "StartObjective", "Correct", "Incorrect", "FinishObjective",
/// "FinishLesson"); ActivityRuntimeData reads the results when the app is suspended.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;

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

	public void StartLesson()
	{
		levelCompleted = false;
		objectives.Clear();
	}

	public void StartObjective(string word)
	{
		currentObjective = word;
		if (!objectives.ContainsKey(word))
		{
			Hashtable objective = new Hashtable();
			objective["correct"] = 0;
			objective["incorrect"] = 0;
			objective["completed"] = false;
			objectives[word] = objective;
		}
	}

	public void Correct()
	{
		Count("correct");
	}

	public void Incorrect()
	{
		Count("incorrect");
	}

	public void FinishObjective()
	{
		if (currentObjective == null) return;
		((Hashtable)objectives[currentObjective])["completed"] = true;
		currentObjective = null;
	}

	public void FinishLesson()
	{
		levelCompleted = true;
	}

	public bool IsLevelCompleted()
	{
		return levelCompleted;
	}

	public int GetTotalObjectives()
	{
		return objectives.Count;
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
}
