/*
 * Runs the offline popup flow through a single persistent instance. Show decides from subscription
 * and connectivity whether to display an error page. The Action_ methods are button handlers that
 * start a local trial, open the paywall or retry the connection. Close hides the view, reports
 * m_modeOffline to the callback stored by Show or ShowNoInternet, and closes the UI popup. The
 * offline trial start time is kept in PlayerPrefs and checked by HasExpiredOfflineTrial.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OfflineModeController : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key that holds the trial start as DateTime ticks; it is written once and read by
	/// HasExpiredOfflineTrial.
	/// </summary>
	public static string OFFLINE_TRIAL_START = "Offine-trial-start";
	private static OfflineModeController m_instance;
	
	public OfflineModeView m_view;
	public bool m_modeOffline = false;

	private OfflineModeView.Page m_currentPage;
	/// <summary>
	/// Set by Show or ShowNoInternet and consumed once by Close.
	/// </summary>
	private System.Action<bool> m_callback;

	public static OfflineModeController GetInstance() {
		return m_instance;
	}
	
	private void Awake ()
	{
		// The first instance becomes the shared one returned by GetInstance; any later copy
		// destroys its own GameObject.
		if (m_instance == null) {
			m_instance = this;
		}else{
			Destroy(gameObject);
		}
		
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Subscribed users get no page: m_modeOffline is set to the connection state and the method
	/// returns before the popup name is set. Non-subscribers without internet see error3.
	/// Non-subscribers with internet see no page, but the popup name is still set.
	/// </summary>
	public void Show(System.Action<bool> a_callback = null)
	{
		m_callback = a_callback;
		bool hasInternet = NetworkMgr.GetInstance ().HasInternetConnection();
		if(RalrezoManager.GetInstance ().user.Subscribed) {
			m_modeOffline = hasInternet;
			return;
		}else{
			if(!hasInternet){
				Belsadex.Bravetor.Analytics.Events.GeneralEvents.SendInternetFailure("non_registered_user");
				ShowPage(OfflineModeView.Page.error3);		
			}
		}

		UIMgr.GetInstance ().CurrentPopup = UIPopupName.Offline;
	}

	public void ShowNoInternet(System.Action<bool> a_callback = null)
	{
		m_callback = a_callback;
		Belsadex.Bravetor.Analytics.Events.GeneralEvents.SendInternetFailure("non_registered_user");
		ShowPage(OfflineModeView.Page.error3);	
	}
	
	private void ShowPage(OfflineModeView.Page page) {
		m_currentPage = page;
		m_view.ShowPage(m_currentPage);
	}
	
	public void Close ()
	{
		m_view.Hide ();
		
		// Cleared after the call so the stored callback runs at most once per Show.
		if (m_callback != null) 
		{
			m_callback.Invoke(m_modeOffline);
			m_callback = null;
		}

		UIMgr.GetInstance ().ClosePopup ();
	}
	
	public void Action_StartOfflineTrial ()
	{
		Belsadex.Bravetor.Analytics.Events.Offline.SendOfflineTrialStart();
		// Stores the app state and the time of the change in PlayerPrefs before switching the user
		// to TRIAL.
		PlayerPrefs.SetInt ("APP_STATE", 2);
		PlayerPrefs.SetString ("APP_STATE_CHANGE_TS", ExtendedMethods.DateToTimeStamp(DateTime.Now).ToString());
		RalrezoManager.User ().AppState = User.AppStateType.TRIAL;
		m_modeOffline = false;

		// Only the first trial start is stored, so starting the trial again does not restart the
		// 24-hour window.
		if(!PlayerPrefs.HasKey(OFFLINE_TRIAL_START)){
			long temp = DateTime.Now.Ticks ;
			PlayerPrefs.SetString (OFFLINE_TRIAL_START, temp.ToString ());
		}

		Close ();
	}

	/// <summary>
	/// Returns false when no start is stored. Example: a start stored at 09:00 and a current time
	/// of 10:00 the next day gives 25 hours, so the result is true. A non-numeric stored value
	/// makes long.Parse throw.
	/// </summary>
	public static bool HasExpiredOfflineTrial ()
	{
		bool hasHours = false;
		if(PlayerPrefs.HasKey(OFFLINE_TRIAL_START)){
		 	long dateLong = long.Parse(PlayerPrefs.GetString (OFFLINE_TRIAL_START));
		 	
		 	DateTime date = new DateTime(dateLong);
		 	TimeSpan hoursDiff = DateTime.Now - date;
		 	
		 	hasHours = hoursDiff.TotalHours >= 24;
		}

		return hasHours;
	}
	
	public void Action_GoPremium ()
	{
		// When online, opens the paywall with parental control and closes; when offline, sends an
		// event and shows error2 instead.
		if (NetworkMgr.GetInstance ().HasInternetConnection()) {
			PaywallManager.ShowPaywall ("offline_trial", string.Empty, string.Empty, true, string.Empty);
			Close ();
		}else{
			Belsadex.Bravetor.Analytics.Events.Offline.SendOfflineTrialPremium();
			ShowPage(OfflineModeView.Page.error2);
		}
	}
	
	public void Action_RetryConnection (Button retryButton)
	{
		Belsadex.Bravetor.Analytics.Events.Offline.SendOfflineTrialRetry();
		// The button is disabled while the check runs and re-enabled in the callback whatever the
		// result; only a successful check closes the popup.
		retryButton.interactable = false;
		RalrezoAPI.getInstance ().CheckStartConnection ((bool success, string txt, int[] errors) => {
			if (success) {
				Close ();
			}
			
			retryButton.interactable = true;
		}
		);
	}


	/// <summary>
	/// Opens the paywall without checking connectivity.
	/// </summary>
	public void Action_NotSure()
	{
		PaywallManager.ShowPaywall ("offline_trial", string.Empty, string.Empty, true, string.Empty);
		Close ();
	}
}
