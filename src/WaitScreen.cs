/*
 * Static blocking overlay. Show blocks app input, instantiates the wait prefab in place of any
 * overlay already shown, and records the start time. Hide unblocks input and destroys the overlay
 * after a delay derived from the elapsed time.
 */
using UnityEngine;

public class WaitScreen : MonoBehaviour
{
    public static GameObject gameObject;
	private static System.DateTime _timeStart;
	private static float _timeMinimunWait = 1;

	public static void Show() {
		if (!(gameObject == null)) {
			Destroy(gameObject);
		}
		AppController.SetInputBlocked (true);
        gameObject = ResourcesMgr.instance.LoadFromResources<GameObject>("UI/UI - Wait Screen");
        gameObject = GameObject.Instantiate(gameObject);
		_timeStart = System.DateTime.Now;
    }
	
	public static void Hide() {
		// Input is unblocked even when no overlay exists.
		AppController.SetInputBlocked (false);
		if (!(gameObject == null)) {
			System.DateTime timeEnd = System.DateTime.Now;
			float timeExecuted = (float) (timeEnd - _timeStart).TotalSeconds;	
			float timeToWait = Mathf.Max(0,Mathf.Min (_timeMinimunWait, timeExecuted));
			Destroy(gameObject, timeToWait);
		}
    }
}
