using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The educators' content scroll: every topic's page one under the other (ActivitiesLayout), with
/// only the visible pages, categories and activities taken from the pool. Scrolling by hand
/// selects the topic whose page crosses the upper third of the viewport.
/// </summary>
public class ActivitiesScrollLayout : MonoBehaviour
{
	private const string SCROLL_TRANSITION_ID = "ContentScrollTransition";
	private const float SCROLL_TRANSITION_DURATION = 0.5f;

	[Header("Scroll")]
	public VerticalScrollListener scroll;
	public RectTransform viewport;
	public RectTransform content;

	[Header("Containers")]
	public Transform topicsContainer;
	public Transform categoriesContainer;
	public Transform activitiesContainer;

	private ActivitiesLayout m_layout;
	private float m_scrollValue;

	public void Init()
	{
		m_layout = new ActivitiesLayout(AppController.GetInstance()._topics, topicsContainer, categoriesContainer, activitiesContainer);
		content.sizeDelta = new Vector2(content.sizeDelta.x, m_layout.Layout.Height);

		scroll.OnScrollMoved += OnScrollMoved;

		SetScrollValue(0);
	}

	public void RefreshUI()
	{
		if (m_layout != null)
		{
			m_layout.RefreshUI();
		}
	}

	/// <summary>
	/// Slides the content to the top of the topic's page.
	/// </summary>
	public void MoveScrollToTopic(TopicMgr topic)
	{
		TopicLayout topicLayout = m_layout.GetTopicLayout(topic);
		if (topicLayout == null)
		{
			return;
		}

		scroll.Stop();
		DOTween.Kill(SCROLL_TRANSITION_ID);
		DOTween.To(() => m_scrollValue, SetScrollValue, ClampScroll(topicLayout.Layout.Rect.y), SCROLL_TRANSITION_DURATION)
			.SetId(SCROLL_TRANSITION_ID);
	}

	/// <summary>
	/// Puts the activity in the middle of the viewport at once.
	/// </summary>
	public void MoveScrollToActivity(string activityId)
	{
		ILayoutBase activityLayout = m_layout.FindLayout(activityId);
		if (activityLayout == null)
		{
			return;
		}

		scroll.Stop();
		DOTween.Kill(SCROLL_TRANSITION_ID);

		Rect rect = activityLayout.Layout.Rect;
		SetScrollValue(ClampScroll(rect.center.y - GetViewportHeight() / 2));
	}

	/// <summary>
	/// The item of the activity if it is on screen, otherwise null.
	/// </summary>
	public GameObject GetActivityItem(string activityId)
	{
		List<ActivityItemController> items = new List<ActivityItemController>();
		m_layout.GetVisibleItems(items);

		ActivityItemController item = items.Find(obj => obj.activity != null && obj.activity.ID == activityId);
		return item != null ? item.gameObject : null;
	}

	private void OnScrollMoved(float movement)
	{
		if (movement == 0)
		{
			return;
		}

		DOTween.Kill(SCROLL_TRANSITION_ID);

		SetScrollValue(ClampScroll(m_scrollValue + movement));
		SelectTopicInView();
	}

	private void SelectTopicInView()
	{
		EducatorsModeController controller = UIMgr.GetInstance().GetController<EducatorsModeController>();
		if (controller == null)
		{
			return;
		}

		Rect selector = new Rect(0, m_scrollValue + GetViewportHeight() / 3, viewport.rect.width, 1);
		TopicMgr topic = m_layout.GetTopicSelected(selector);

		TopicItemController current = controller.GetCurrentTopicItem();
		if (topic != null && (current == null || current.topic.ID != topic.ID))
		{
			controller.ChangeTopic(topic, true, false, false);
		}
	}

	/// <summary>
	/// 0 shows the top of the content; the content moves up as the value grows.
	/// </summary>
	private void SetScrollValue(float value)
	{
		m_scrollValue = value;
		content.anchoredPosition = new Vector2(content.anchoredPosition.x, value);

		List<Rect> visibleRects = new List<Rect>();
		visibleRects.Add(new Rect(0, value, viewport.rect.width, GetViewportHeight()));
		m_layout.RefreshVisibleItems(visibleRects);
	}

	private float ClampScroll(float value)
	{
		float max = Mathf.Max(0, m_layout.Layout.Height - GetViewportHeight());
		return Mathf.Clamp(value, 0, max);
	}

	private float GetViewportHeight()
	{
		return viewport.rect.height;
	}
}
