using System;
using UnityEngine;

/// <summary>
/// The page of one topic in the educators' content scroll: its categories one under the other.
/// </summary>
public class TopicLayout : ILayoutBase
{
	private const string RESOURCE_TOPIC_LAYOUT_PATH = "Interface/Home/Layout/Topic";
	private const string RESOURCE_CATEGORY_PATH = "Interface/Home/Category/Category";

	private TopicMgr m_topic;

	public TopicLayout(TopicMgr topic, Transform categoriesContainer, Transform activitiesContainer)
	{
		this.m_id = topic.ID;
		this.m_topic = topic;
		this.m_childrenParent = categoriesContainer;

		this.m_layout = LayoutBlock.GetFromResources<VerticalLayoutBlock>(RESOURCE_TOPIC_LAYOUT_PATH);

		for (int i = 0; i < topic.Categories.Count; i++)
		{
			CategoryLayout category = new CategoryLayout(topic.Categories[i], activitiesContainer);
			// A category without a shown activity takes no room.
			if (category.IsEmpty())
			{
				continue;
			}

			this.m_children.Add(category);
			(this.m_layout as VerticalLayoutBlock).Add(category.Layout);
		}
	}

	protected override GameObject RequestChildremItem(string childrenId)
	{
		CategoryMgr category = m_topic.GetCategory(childrenId);

		PoolMgr.ParamsObject paramsObj = new PoolMgr.ParamsObject();
		paramsObj.AddParam("Category", category);

		GameObject item = PoolMgr.GetInstance().GetPoolObject(RESOURCE_CATEGORY_PATH, paramsObj, this.m_childrenParent);
		item.name = String.Format("Category {0} - {1}", category.Name, category.ID);

		return item;
	}
}
