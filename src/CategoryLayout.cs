/*
 * Builds one category node of the scroll layout: the constructor gives each shown activity a
 * block, sized by its button size and placed by the category's horizontal block. The pooled
 * activity item is requested only when ILayoutBase finds that block visible, and it is refreshed
 * through RefreshItem.
 */
using System;
using UnityEngine;

/// <summary>
/// One category in the educators' content scroll: its title (the category item, placed over the
/// whole block) and its activities in rows that wrap to the content's width, each as wide as its
/// button size.
/// </summary>
public class CategoryLayout : ILayoutBase
{
	private const string RESOURCE_CATEGORY_LAYOUT_PATH = "Interface/Home/Layout/Category";
	private const string RESOURCE_ACTIVITY_LAYOUT_PATH = "Interface/Home/Layout/Activity";
	private const string RESOURCE_ACTIVITY_PATH = "Interface/Home/Activities/Activity";

	private CategoryMgr m_category;

	public CategoryLayout(CategoryMgr category, Transform activitiesContainer)
	{
		this.m_id = category.ID;
		this.m_category = category;
		this.m_childrenParent = activitiesContainer;

		this.m_layout = LayoutBlock.GetFromResources<HorizontalLayoutBlock>(RESOURCE_CATEGORY_LAYOUT_PATH);

		for (int i = 0; i < category.Activities.Count; i++)
		{
			ActivityInterface activity = category.Activities[i];
			// Hidden activities get no block and no child, so they take no space; a category whose
			// activities are all hidden is empty.
			if (activity.Hidden)
			{
				continue;
			}

			LayoutBlock block = LayoutBlock.GetFromResources<LayoutBlock>(RESOURCE_ACTIVITY_LAYOUT_PATH);
			// The width is set before Add, which uses the child's size to place it and to decide
			// whether it starts a new row.
			block.width = GetWidth(activity.ButtonSize);

			// The child keeps the activity id that RequestChildremItem gets back to look the
			// activity up.
			ItemLayout item = new ItemLayout(activity.ID, block);
			this.m_children.Add(item);
			(this.m_layout as HorizontalLayoutBlock).Add(block);
		}
	}

	public bool IsEmpty()
	{
		return m_children.Count == 0;
	}

	protected override GameObject RequestChildremItem(string childrenId)
	{
		ActivityInterface activity = m_category.GetActivity(childrenId);

		PoolMgr.ParamsObject paramsObj = new PoolMgr.ParamsObject();
		paramsObj.AddParam("Activity", activity);

		// Every activity item is parented to the shared activities container, not to the
		// category's item.
		GameObject item = PoolMgr.GetInstance().GetPoolObject(RESOURCE_ACTIVITY_PATH, paramsObj, this.m_childrenParent);
		item.name = String.Format("Activity {0} - {1}", activity.Name, activity.ID);

		return item;
	}

	protected override void RefreshItem(IPooleableObject item)
	{
		ActivityItemController activityItem = item as ActivityItemController;
		if (activityItem != null)
		{
			activityItem.RefreshUI();
		}
	}

	private static float GetWidth(string buttonSize)
	{
		switch (buttonSize)
		{
			case "big":
				return ActivityItemView.WIDTH_BIG;
			case "medium":
				return ActivityItemView.WIDTH_MEDIUM;
			// Any other text, null included, gives the small width.
			default:
				return ActivityItemView.WIDTH_SMALL;
		}
	}
}
