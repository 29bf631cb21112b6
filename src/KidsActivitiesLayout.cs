/*
 * Builds a horizontal row of item blocks, one per distinct activity id, and supplies a pooled item
 * object for an activity when it is requested by id. The constructor fills both the id-to-activity
 * map and the child list from the same loop, so every child id can be looked up in m_activities.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A kids-mode carousel: one block per activity in a row (leftward for an inverse carousel), each
/// shown with a pooled KidsActivityController.
/// </summary>
public class KidsActivitiesLayout : ILayoutBase
{
	private const string RESOURCE_LAYOUT_PATH = "Interface/KidsMode/Layout/Activities";
	private const string RESOURCE_ITEM_LAYOUT_PATH = "Interface/KidsMode/Layout/Activity";

	private string m_itemPath;
	private Dictionary<string, ActivityInterface> m_activities = new Dictionary<string, ActivityInterface>();
	private Func<ActivityInterface, bool> m_isSelected;

	/// <summary>
	/// itemPath is the pooled item's prefab; isSelected tells an item whether to show as selected.
	/// </summary>
	public KidsActivitiesLayout(List<ActivityInterface> activities, Transform container, string itemPath, bool inverse, Func<ActivityInterface, bool> isSelected)
	{
		this.m_childrenParent = container;
		this.m_itemPath = itemPath;
		this.m_isSelected = isSelected;

		HorizontalLayoutBlock row = LayoutBlock.GetFromResources<HorizontalLayoutBlock>(RESOURCE_LAYOUT_PATH);
		row.rightToLeft = inverse;
		this.m_layout = row;

		for (int i = 0; i < activities.Count; i++)
		{
			ActivityInterface activity = activities[i];
			// A repeated id is skipped and the first activity with that id is kept.
			if (m_activities.ContainsKey(activity.ID))
			{
				continue;
			}
			m_activities.Add(activity.ID, activity);

			ItemLayout item = new ItemLayout(activity.ID, LayoutBlock.GetFromResources<LayoutBlock>(RESOURCE_ITEM_LAYOUT_PATH));
			this.m_children.Add(item);
			row.Add(item.Layout);
		}
	}

	public ILayoutBase GetItemLayout(ActivityInterface activity)
	{
		if (activity == null)
		{
			return null;
		}
		// Linear search by id; gives null for an activity that is not in this row.
		return this.m_children.Find(obj => obj.Id == activity.ID);
	}

	public KidsActivityController GetItemController(ActivityInterface activity)
	{
		ILayoutBase itemLayout = GetItemLayout(activity);
		// Null when the activity has no item here, or when the item found is not a
		// KidsActivityController.
		return itemLayout != null ? GetVisibleItem(itemLayout) as KidsActivityController : null;
	}

	protected override GameObject RequestChildremItem(string childrenId)
	{
		// The indexer throws for an id not added in the constructor.
		ActivityInterface activity = m_activities[childrenId];

		PoolMgr.ParamsObject paramsObj = new PoolMgr.ParamsObject();
		paramsObj.AddParam("Activity", activity);
		// The selection callback runs when the item is requested, so the item starts with the
		// selection state current at that moment.
		paramsObj.AddParam("Selected", m_isSelected(activity));

		GameObject item = PoolMgr.GetInstance().GetPoolObject(m_itemPath, paramsObj, this.m_childrenParent);
		item.name = String.Format("Activity {0} - {1}", activity.Name, activity.ID);

		return item;
	}

	protected override void RefreshItem(IPooleableObject item)
	{
		KidsActivityController activityItem = item as KidsActivityController;
		if (activityItem != null)
		{
			activityItem.RefreshUI();
		}
	}
}
