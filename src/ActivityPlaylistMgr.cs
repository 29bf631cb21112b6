using System;
using System.Collections.Generic;

/// <summary>
/// Plays the activities queued with AddActivities one after another. It listens to
/// AppController.OnExitActivity: a completed (or skipped) activity moves on to the next one; any
/// other exit, or the end of the list, finishes the playlist, goes back to the home and raises
/// OnExit.
/// </summary>
public class ActivityPlaylistMgr : ILogicMgr
{
	/// <summary>
	/// Raised when a playlist finishes, with its last activity, whether that one was completed and
	/// whether it was left in full screen.
	/// </summary>
	public event Action<ActivityInterface, bool, bool> OnExit;

	/// <summary>
	/// Activities added since the last StartPlaylist; StartPlaylist turns them into the playlist.
	/// </summary>
	private List<ActivityInterface> m_queued = new List<ActivityInterface>();
	private List<ActivityInterface> m_playlist = new List<ActivityInterface>();
	private int m_index;
	private bool m_playing;
	private bool m_skip;

	public static ActivityPlaylistMgr GetInstance()
	{
		return AppMgr.GetInstance().GetActivityPlaylistMgr();
	}

	public override void Start()
	{
		base.Start();

		AppController.OnExitActivity += OnExitActivity;
	}

	public ActivityInterface CurrentActivity
	{
		get
		{
			if (m_index < 0 || m_index >= m_playlist.Count)
				return null;

			return m_playlist[m_index];
		}
	}

	/// <summary>
	/// Queues the activity, or every item of a playlist activity (BuildPlayList); ids that resolve
	/// to nothing are left out.
	/// </summary>
	public void AddActivities(ActivityInterface activity)
	{
		List<ActivityInterface> list = activity.BuildPlayList();
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null)
				m_queued.Add(list[i]);
		}
	}

	/// <summary>
	/// Replaces whatever was playing with the queued activities and plays the first one.
	/// </summary>
	public void StartPlaylist()
	{
		m_playlist = m_queued;
		m_queued = new List<ActivityInterface>();
		m_index = 0;
		m_skip = false;
		m_playing = m_playlist.Count > 0;

		if (!m_playing)
			return;

		IHome home = UIMgr.GetInstance().GetController<IHome>();
		if (home != null && !IsSingle())
		{
			home.ShowControls();
		}

		PlayCurrent();
	}

	/// <summary>
	/// Leaves the running activity and the whole playlist (playlist Exit button).
	/// </summary>
	public void StopActivity()
	{
		if (m_playing && ActivityRuntimeData.instance != null)
		{
			m_skip = false;
			AppController.GetInstance().ExitGame(true);
		}
	}

	/// <summary>
	/// Leaves the running activity and plays the next one, even if it was not completed (playlist
	/// Next button). On the last item it finishes the playlist.
	/// </summary>
	public void SkipActivity()
	{
		if (m_playing && ActivityRuntimeData.instance != null)
		{
			m_skip = true;
			AppController.GetInstance().ExitGame(true);
		}
	}

	public bool IsSingle()
	{
		return m_playlist.Count <= 1;
	}

	/// <summary>
	/// Number of activities in the playlist.
	/// </summary>
	public float GetTotal()
	{
		return m_playlist.Count;
	}

	private void PlayCurrent()
	{
		IHome home = UIMgr.GetInstance().GetController<IHome>();
		if (home != null && !IsSingle())
		{
			home.SetSkipButtonActive(m_index < m_playlist.Count - 1);
		}

		CurrentActivity.PlayActivity();
	}

	private void OnExitActivity(bool completed, double timePlayed, bool fullScreen)
	{
		if (!m_playing)
			return;

		// Every play counts against the free quota; BasicModeMgr ignores the short ones.
		BasicModeMgr.GetInstance().AddActivityPlayed((float)timePlayed);

		bool next = completed || m_skip;
		m_skip = false;

		if (next && m_index < m_playlist.Count - 1)
		{
			m_index++;
			PlayCurrent();
		}
		else
		{
			Finish(completed, fullScreen);
		}
	}

	/// <summary>
	/// Back to the home: its scene is loaded if an activity scene replaced it, and the home is shown
	/// again if the activity hid it. The playlist stays readable until OnExit has run.
	/// </summary>
	private void Finish(bool completed, bool fullScreen)
	{
		ActivityInterface lastActivity = CurrentActivity;
		m_playing = false;

		AppController.GetInstance().LoadHomeScene();

		IHome home = UIMgr.GetInstance().GetController<IHome>();
		if (home != null)
		{
			if (!home.gameObject.activeSelf)
			{
				AppController.GetInstance().ShowHomeMode();
			}
			home.HideControls();
		}

		if (OnExit != null)
			OnExit(lastActivity, completed, fullScreen);
	}
}
