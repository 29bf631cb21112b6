// Stand-in for the Reporter in-app log console plug-in (Unity Logs Viewer; not available here).
using UnityEngine;

/// <summary>The in-app log console: one instance on a kept object; doShow opens it (nothing is drawn).</summary>
public class Reporter : MonoBehaviour
{
	public static Reporter instance;

	/// <summary>Whether the console has been opened.</summary>
	public bool show;

	/// <summary>Creates the console object once; later calls do nothing.</summary>
	public static void InitReporter()
	{
		if (instance != null)
			return;
		GameObject go = new GameObject("Reporter");
		go.AddComponent<Reporter>();
		DontDestroyOnLoad(go);
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void doShow()
	{
		show = true;
	}
}
