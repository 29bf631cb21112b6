using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The educators' favourites list: one activity item per favourite, made from activityPrefab under
/// container (whose layout group places them) in the order they were added.
/// </summary>
public class FavoritesScrollLayout : MonoBehaviour
{
	public Transform container;
	public GameObject activityPrefab;

	/// <summary>
	/// Optional; when set, it hides the items scrolled out of view.
	/// </summary>
	public ScrollNotifyVisible notifyVisible;

	private Dictionary<string, ActivityItemController> m_items = new Dictionary<string, ActivityItemController>();

	public void Init(List<string> favorites)
	{
		for (int i = 0; i < favorites.Count; i++)
		{
			AddFavorite(favorites[i]);
		}
	}

	/// <summary>
	/// Ids that name no activity, or one already listed, are ignored.
	/// </summary>
	public void AddFavorite(string activityId)
	{
		ActivityInterface activity = AppController.GetInstance().GetActivity(activityId);
		if (activity == null || m_items.ContainsKey(activityId))
		{
			return;
		}

		GameObject obj = Instantiate(activityPrefab);
		obj.transform.SetParent(container, false);
		obj.name = "Favorite - " + activity.ID;

		ActivityItemController item = obj.GetComponent<ActivityItemController>();
		item.Init(activity, null);
		item.Enable();

		if (notifyVisible != null)
		{
			notifyVisible.AddChild(item);
		}

		m_items.Add(activityId, item);
	}

	public void RemoveFavorite(string activityId)
	{
		ActivityItemController item;
		if (m_items.TryGetValue(activityId, out item))
		{
			m_items.Remove(activityId);

			if (notifyVisible != null)
			{
				notifyVisible.RemoveChild(item);
			}

			Destroy(item.gameObject);
		}
	}

	public void RefreshUI()
	{
		foreach (ActivityItemController item in m_items.Values)
		{
			item.RefreshUI();
		}
	}
}
