/*
 * Opens and closes a popup prefab loaded from Resources. The instance is kept in a static field,
 * so a second Open reactivates it instead of creating another. Open registers Close as a back
 * handler; Close unregisters it, destroys the object and closes the UI popup.
 */
using UnityEngine;

public class OfflinePopupController : MonoBehaviour 
{

	private const string RESOURCE_PREFAB_POPUP = "UI/UI - Offline Popup";

	public static OfflinePopupController instance;
	public static GameObject gameObject;
	
	private void Awake()
	{
		if (instance == null) 
		{
			instance = this;
		}
	}

	public static void Open()
	{
		// The reuse path returns early, so the enter event and the current popup name are set only
		// when the popup is first created.
		if (gameObject != null) 
		{
			gameObject.SetActive(true);
			return;
		}
		
		gameObject = ResourcesMgr.instance.LoadFromResources<GameObject>(RESOURCE_PREFAB_POPUP);
		gameObject = GameObject.Instantiate(gameObject) as GameObject;
		AppController.AddBack(Close);
		
		Belsadex.Bravetor.Analytics.Events.Offline.SendOfflineEnter();
		UIMgr.GetInstance ().CurrentPopup = UIPopupName.Offline;
	}

	public static void Close()
	{
		AppController.RemoveBack(Close);
		
		if (gameObject != null) 
		{
			Destroy (gameObject);
			gameObject = null;
		}
		
		UIMgr.GetInstance().ClosePopup ();
	}

	public static bool ShouldShow()
	{
		// True only when there is no connection and the current user is subscribed.
		return !NetworkMgr.GetInstance ().HasInternetConnection() && RalrezoManager.GetInstance ().user.Subscribed;
	}

	public void ON_CLICK()
	{
		Close ();
	}
}
