/*
 * Shows a popup that asks for the account permission and reports the device email through a static
 * callback. Show stores the callback and loads or reactivates the popup. Yes requests the
 * permission and passes the email when it is granted, or null when it is denied, then hides the
 * popup. No hides the popup without calling the callback.
 */
using UnityEngine;

public class PermissionPopUpController : MonoBehaviour
{
	private const string RESOURCE_PREFAB_POPUP = "UI/UI - AndroidPermission";

	public static PermissionPopUpController instance;
	public static GameObject gameObject;
	[HideInInspector]
	public PermissionPopUpComponents components;
	/// <summary>
	/// Static and overwritten by each Show, so only the latest caller is notified.
	/// </summary>
	private static PermissionCallBack _callback;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}


	public static void Show(PermissionCallBack callback)
	{
		_callback = callback;
		// Sent on every Show, including when an existing popup is reactivated.
		Belsadex.Bravetor.Analytics.Events.Permission.SendPermissionlEnter();
		if (gameObject != null)
		{
			gameObject.SetActive(true);
			return;
		}

		gameObject = ResourcesMgr.instance.LoadFromResources<GameObject> (RESOURCE_PREFAB_POPUP);
		gameObject = Instantiate (gameObject) as GameObject;
		AppController.AddBack (Hide);
	}

	public static void Hide()
	{
		AppController.RemoveBack (Hide);
		if (gameObject != null)
		{
			Destroy (gameObject);
			gameObject = null;
		}
	}

	public void SelectYes()
	{
		Belsadex.Bravetor.Analytics.Events.Permission.SendPermissionSent(true);
		UniAndroidPermission.RequestPremission(AndroidPermission.GET_ACCOUNTS, () =>
		{
			string email = NativeAccountManager.GetCurrentEmail();
			_callback(email);
			Belsadex.Bravetor.Analytics.Events.Permission.SendPermissionResult(true);
			Hide();
		}, () =>
		{
			_callback(null);
			Belsadex.Bravetor.Analytics.Events.Permission.SendPermissionResult(false);
			Hide();
		});
	}

	public void SelectNo()
	{
		Belsadex.Bravetor.Analytics.Events.Permission.SendPermissionSent(false);
		Hide();
	}

	public delegate void PermissionCallBack(string email);
}
