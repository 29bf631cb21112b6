using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The kids-mode carousel of activities. It keeps the full list it was given (with the items
/// inserted or removed since), so activities that are hidden while offline
/// (RemoveNotDownloadedActivities) can come back (RestoreAllActivities).
/// Changing its items keeps the selected activity selected and raises no selection.
/// </summary>
public class KidsModeActivitiesScroll : IScrollCarousel<ActivityInterface>
{
	[Header("Items")]
	public string itemResourcePath = "Interface/KidsMode/Activity";

	private KidsActivitiesLayout m_kidsLayout;
	private List<ActivityInterface> m_allActivities;

	public void InitWithActivities(List<ActivityInterface> activities)
	{
		m_allActivities = new List<ActivityInterface>(activities);
		Init(CreateLayout(activities), activities);
	}

	/// <summary>
	/// Leaves only the activities that can be played without a connection.
	/// </summary>
	public void RemoveNotDownloadedActivities()
	{
		SetItems(m_allActivities.FindAll(obj => obj.IsDownloaded()));
	}

	/// <summary>
	/// Shows the given list, or with null the full list given at init.
	/// </summary>
	public void RestoreAllActivities(List<ActivityInterface> activities)
	{
		if (activities != null)
		{
			m_allActivities = new List<ActivityInterface>(activities);
		}
		SetItems(m_allActivities);
	}

	public override void InsertItem(int index, ActivityInterface item)
	{
		m_allActivities.Insert(Mathf.Clamp(index, 0, m_allActivities.Count), item);
		List<ActivityInterface> items = new List<ActivityInterface>(m_items);
		items.Insert(Mathf.Clamp(index, 0, items.Count), item);
		SetItems(items);
	}

	public override void RemoveItem(ActivityInterface item)
	{
		m_allActivities.Remove(item);
		List<ActivityInterface> items = new List<ActivityInterface>(m_items);
		if (items.Remove(item))
		{
			SetItems(items);
		}
	}

	protected override LayoutBlock GetSelectedItemLayout()
	{
		ILayoutBase itemLayout = m_kidsLayout.GetItemLayout(GetSelectedItem());
		return itemLayout != null ? itemLayout.Layout : null;
	}

	protected override GameObject GetItemGameObject(ActivityInterface item)
	{
		KidsActivityController controller = m_kidsLayout.GetItemController(item);
		return controller != null ? controller.gameObject : null;
	}

	protected override void DeactivateItems()
	{
		List<KidsActivityController> items = new List<KidsActivityController>();
		m_kidsLayout.GetVisibleItems(items);
		for (int i = 0; i < items.Count; i++)
		{
			items[i].SetSelected(false);
		}
	}

	protected override void ActivateItem(ActivityInterface item)
	{
		KidsActivityController controller = m_kidsLayout.GetItemController(item);
		if (controller != null)
		{
			controller.SetSelected(true);
		}
	}

	private ILayoutBase CreateLayout(List<ActivityInterface> activities)
	{
		if (m_kidsLayout != null)
		{
			m_kidsLayout.Clear();
		}

		m_kidsLayout = new KidsActivitiesLayout(activities, container, itemResourcePath, inverse, obj => obj == GetSelectedItem());
		return m_kidsLayout;
	}

	/// <summary>
	/// Rebuilds the layout for the new items. The selected activity stays selected; if it is gone,
	/// the index stays where it was (within the new list).
	/// </summary>
	private void SetItems(List<ActivityInterface> items)
	{
		ActivityInterface selected = GetSelectedItem();

		m_layout = CreateLayout(items);
		content.sizeDelta = new Vector2(m_layout.Layout.Width, content.sizeDelta.y);

		m_items.Clear();
		m_items.AddRange(items);

		int index = m_items.IndexOf(selected);
		m_itemSelectedIndex = index != -1 ? index : Mathf.Clamp(m_itemSelectedIndex, 0, Mathf.Max(0, m_items.Count - 1));

		// Keeps the scroll within the new length and shows the items now in view.
		MoveScroll(0);
		RefreshMarker();
	}
}
