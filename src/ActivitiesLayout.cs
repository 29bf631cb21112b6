/*
 * Builds the vertical list layout of topics and hands out pooled topic content views for the ones
 * on screen. The constructor stores the three containers and then runs Setup. Setup creates one
 * TopicLayout per topic, in list order, and appends each one's layout block to a vertical block
 * loaded from resources. Lookups search either the visible child pairs or the full child list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivitiesLayout : ILayoutBase
{
    private const string RESOURCE_ACTIVITIES_LAYOUT_PATH = "Interface/Home/Layout/Activities";
    private const string RESOURCE_TOPIC_PATH = "Interface/Home/TopicContent/TopicContent";

    private Transform m_categoriesContainer;
    private Transform m_activitiesContainer;

    public ActivitiesLayout(List<TopicMgr> topicsData, Transform topicsContainer, Transform categoriesContainer, Transform activitiesContainer)
    {
        this.m_childrenParent = topicsContainer;
        this.m_categoriesContainer = categoriesContainer;
        this.m_activitiesContainer = activitiesContainer;

        // The containers must be stored before Setup runs, because each TopicLayout is built with
        // m_categoriesContainer and m_activitiesContainer.
        this.Setup(topicsData);
    }

    /// <summary>
    /// Returns the topic of a visible child whose layout rectangle overlaps the selector rect. If
    /// several overlap, the last one enumerated wins; if none do, the result is null.
    /// </summary>
    public TopicMgr GetTopicSelected(Rect selector)
    {
        TopicMgr topic = null;

        foreach (KeyValuePair<ILayoutBase, IPooleableObject> item in this.m_visibleChildren)
        {
            if (item.Key.Layout.Rect.Overlaps(selector))
            {
                TopicContentController controller = item.Value as TopicContentController;
                topic = controller.topic;
            }
        }

        return topic;
    }

    /// <summary>
    /// Linear search by ID over all children that keeps the last match, or returns null when none
    /// matches.
    /// </summary>
    public TopicLayout GetTopicLayout(TopicMgr topic)
    {
        TopicLayout topicLayout = null;

        for (int j = 0; j < this.m_children.Count; j++)
        {
            TopicLayout topicItem = this.m_children[j] as TopicLayout;
            if (topic.ID == topicItem.Id)
            {
                topicLayout = topicItem;
            }
        }
        return topicLayout;
    }

    protected override GameObject RequestChildremItem(string childrenId)
    {
        TopicMgr obj = AppController.GetInstance().GetTopic(childrenId);

        PoolMgr.ParamsObject paramsObj = new PoolMgr.ParamsObject();
        // Passes the topic under the key "Topic", which TopicContentController.Activate reads
        // back.
        paramsObj.AddParam("Topic", obj);

        GameObject item = PoolMgr.GetInstance().GetPoolObject(RESOURCE_TOPIC_PATH, paramsObj, this.m_childrenParent);
        item.name = String.Format("Topic {0} - {1}", obj.Name, obj.ID);

        return item;
    }

    #region SETUP
    private void Setup(List<TopicMgr> topicsData)
    {
        this.m_children = new List<ILayoutBase>();

        this.m_layout = LayoutBlock.GetFromResources<VerticalLayoutBlock>(RESOURCE_ACTIVITIES_LAYOUT_PATH);

        for (int i = 0; i < topicsData.Count; i++)
        {
            TopicMgr topicData = topicsData[i];

            TopicLayout topic = new TopicLayout(topicData, this.m_categoriesContainer, this.m_activitiesContainer);
            this.m_children.Add(topic);

            (this.m_layout as VerticalLayoutBlock).Add(topic.Layout);
        }
    }
    #endregion
}
