using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The activities the child played last, newest first, kept in PlayerPrefs as ids. Playing an
/// activity again moves it to the front; beyond MAX_ITEMS the oldest one drops out.
/// </summary>
public class ActivityHistoryMgr : ILogicMgr
{
	private const string KEY_PLAYERPREFS = "ACTIVITIES_HISTORY";
	private const int MAX_ITEMS = 20;

	public event Action<ActivityInterface> OnAdd;
	public event Action<ActivityInterface> OnRemove;

	private List<ActivityInterface> m_items;

	public static ActivityHistoryMgr GetInstance()
	{
		return AppMgr.GetInstance().GetActivityHistoryMgr();
	}

	public override void Start()
	{
		base.Start();

		Load();
	}

	/// <summary>
	/// A copy, newest first.
	/// </summary>
	public List<ActivityInterface> GetItems()
	{
		return new List<ActivityInterface>(m_items);
	}

	public bool ShouldShowHistory()
	{
		return m_items.Count > 0;
	}

	public void Add(ActivityInterface activity)
	{
		// The list is already updated when OnRemove reports the old place, so a replay never
		// looks like an empty history to the listeners.
		int index = m_items.FindIndex(obj => obj.ID == activity.ID);
		ActivityInterface old = index != -1 ? m_items[index] : null;
		if (old != null)
			m_items.RemoveAt(index);

		m_items.Insert(0, activity);
		if (old != null && OnRemove != null)
			OnRemove(old);
		if (OnAdd != null)
			OnAdd(activity);

		while (m_items.Count > MAX_ITEMS)
		{
			ActivityInterface oldest = m_items[m_items.Count - 1];
			m_items.RemoveAt(m_items.Count - 1);
			if (OnRemove != null)
				OnRemove(oldest);
		}

		Save();
	}

	/// <summary>
	/// The activity played before the given one (the next one in the history list), or null at the
	/// end of the list or when the activity is not in it.
	/// </summary>
	public ActivityInterface GetNextActivity(ActivityInterface activity)
	{
		int index = m_items.FindIndex(obj => obj.ID == activity.ID);
		if (index != -1 && index < m_items.Count - 1)
			return m_items[index + 1];

		return null;
	}

	/// <summary>
	/// Ids that no longer name an activity (removed from the config) are dropped.
	/// </summary>
	private void Load()
	{
		m_items = new List<ActivityInterface>();

		string[] ids = PlayerPrefs.GetString(KEY_PLAYERPREFS).Split('|');
		for (int i = 0; i < ids.Length; i++)
		{
			if (string.IsNullOrEmpty(ids[i]))
				continue;

			ActivityInterface activity = AppController.GetInstance().GetActivity(ids[i]);
			if (activity != null && !m_items.Contains(activity))
				m_items.Add(activity);
		}
	}

	private void Save()
	{
		string ids = string.Empty;
		for (int i = 0; i < m_items.Count; i++)
		{
			ids += m_items[i].ID + "|";
		}

		PlayerPrefs.SetString(KEY_PLAYERPREFS, ids);
	}
}
