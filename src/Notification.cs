/*
 * Manages the push-notification permission popup through static state. Show sends an enter event,
 * then either reactivates the popup or instantiates it and registers Hide as a back action. Hide
 * undoes both and closes the popup. The Yes, Later and No buttons reach the Select methods through
 * NotificationActions, which NotificationComponents wires up in Awake. Yes and No store a flag
 * that makes TryShow return before its login-count check.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

/// <summary>
/// class for notification actions
/// </summary>
public class NotificationActions : MonoBehaviour
{
	//----------------------------------------------------------------

	// properties

	[HideInInspector]
	public NotificationComponents components;
	
	//----------------------------------------------------------------
	
	// methods
	
	public void Action_Select_Yes()
	{
		components.controller.SelectYes();
	}
	
	public void Action_Select_Later()
	{
		components.controller.SelectLater();
	}

	public void Action_Select_No()
	{
		components.controller.SelectNo();
	}
}

/// <summary>
/// class for notification components
/// </summary>
public class NotificationComponents : MonoBehaviour
{
	//----------------------------------------------------------------
	
	// attributes
	
	public NotificationActions actions;
	public NotificationController controller;

	//----------------------------------------------------------------
	
	// methods
	
	void Awake()
	{
		actions.components = this;
		controller.components = this;
	}
}

/// <summary>
/// class for notification controler
/// </summary>
public class NotificationController : MonoBehaviour
{
	//----------------------------------------------------------------
	
	// attributes

	public static NotificationController instance; 

	/// <summary>
	/// This static field hides the inherited gameObject; it holds the popup instance that Show and
	/// Hide create and destroy, not this component's own object.
	/// </summary>
	public static GameObject gameObject;

	const string PLAYERPREF_NOTIFICATION_ON_INSTALL = "showPushNotificationOnInstall";
	const string PLAYERPREF_SHOW_PUSH_NOTIFICATION = "showPushNotification";
	const string PLAYERPREF_SHOW_COUNT = "showPushNotificationCount";

	[HideInInspector]
	public NotificationComponents components;
	
	//----------------------------------------------------------------
	
	// methods
	
	public static void Show()
	{
		Notification.SendPushEnter();

		// The enter event above is sent even when the popup is only reactivated.
		if (gameObject != null) {
			gameObject.SetActive(true);
			return;
		}

        gameObject = ResourcesMgr.instance.LoadFromResources<GameObject>("UI/UI - Notification");
		// The loaded prefab reference is replaced by its instance.
		gameObject = GameObject.Instantiate(gameObject) as GameObject;
		AppController.AddBack( Hide );
        UIMgr.GetInstance().CurrentPopup = UIPopupName.Notification;
    }
	
	public static void Hide()
	{
		AppController.RemoveBack( Hide );
		if (gameObject != null) {
			Destroy(gameObject);
			gameObject = null;
		}

        UIMgr.GetInstance().ClosePopup();
	}

	public static void TryShow()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// On iPhone the popup shows once, after the tutorial is passed and while notifications
			// are off; the stored key records this, and that call skips the counter.
			bool needShow = !PlayerPrefs.HasKey (PLAYERPREF_NOTIFICATION_ON_INSTALL) && RalrezoManager.GetInstance().user.TutorialPassed;
			needShow = needShow && !NativeRemoteNotifications.AreEnabled();
			
			if (needShow) {
				PlayerPrefs.SetString (PLAYERPREF_NOTIFICATION_ON_INSTALL, "true");
				Show ();
				return;
			}
		}
		
		if (PlayerPrefs.GetString (PLAYERPREF_SHOW_PUSH_NOTIFICATION) == "False") {
			return;
		}
		
		// loginTimes comes from config and showCount starts at 0, so with loginTimes 3 it can show
		// on calls 1, 4, 7; a loginTimes of 0 would throw on the modulo.
		int loginTimes = int.Parse (ConfigJSONReader.getFeature ("pushNotifications").ToString ("loginTimes"));
		int showCount = PlayerPrefs.GetInt (PLAYERPREF_SHOW_COUNT);
		
		if (showCount % loginTimes == 0 && !NativeRemoteNotifications.AreEnabled()) {
			Show ();
		}
		
		// The counter grows on every call that reaches here, shown or not.
		PlayerPrefs.SetInt (PLAYERPREF_SHOW_COUNT, showCount + 1);
	}

	void Awake()
	{
		// Only the first controller becomes the static instance; later ones are not registered.
		if (instance == null) {
			instance = this;
		}
	}

	public void SelectYes()
	{
		Notification.SendPushResult("yes");

		PushNotificationsMgr.GetInstance().RegisterForPushNotifications();
		PlayerPrefs.SetString (PLAYERPREF_SHOW_PUSH_NOTIFICATION, "False");
		Hide();
	}

	public void SelectLater()
	{
		Notification.SendPushResult("later");
		// Later leaves the flag unset, so TryShow keeps offering the popup.
		Hide();
	}
	
	public void SelectNo()
	{
		Notification.SendPushResult("no");
		PlayerPrefs.SetString(PLAYERPREF_SHOW_PUSH_NOTIFICATION, "False");

		Hide();
	}

}
