using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node of a scroll layout: its block (Layout) and its child nodes. Only the children whose
/// blocks lie in a visible rectangle get an item (a pooled object, placed over the child's block);
/// the others give theirs back to the pool.
/// </summary>
public abstract class ILayoutBase
{
	protected string m_id;
	protected Transform m_childrenParent;
	protected List<ILayoutBase> m_children = new List<ILayoutBase>();
	protected Dictionary<ILayoutBase, IPooleableObject> m_visibleChildren = new Dictionary<ILayoutBase, IPooleableObject>();
	protected LayoutBlock m_layout;

	public string Id
	{
		get { return m_id; }
	}

	public LayoutBlock Layout
	{
		get { return m_layout; }
	}

	/// <summary>
	/// The item for the child with this id, taken from the pool and already activated.
	/// </summary>
	protected abstract GameObject RequestChildremItem(string childrenId);

	/// <summary>
	/// Called for each shown item by RefreshUI.
	/// </summary>
	protected virtual void RefreshItem(IPooleableObject item)
	{
	}

	public void RefreshVisibleItems(List<Rect> visibleRects)
	{
		for (int i = 0; i < m_children.Count; i++)
		{
			ILayoutBase child = m_children[i];

			if (IsVisible(child.Layout.Rect, visibleRects))
			{
				if (!m_visibleChildren.ContainsKey(child))
				{
					GameObject item = RequestChildremItem(child.Id);
					if (item != null)
					{
						PlaceItem(item, child.Layout.Rect);
						m_visibleChildren.Add(child, item.GetComponent<IPooleableObject>());
					}
				}

				child.RefreshVisibleItems(visibleRects);
			}
			else if (m_visibleChildren.ContainsKey(child))
			{
				HideChild(child);
			}
		}
	}

	public void RefreshUI()
	{
		foreach (KeyValuePair<ILayoutBase, IPooleableObject> item in m_visibleChildren)
		{
			if (item.Value != null)
			{
				RefreshItem(item.Value);
			}
			item.Key.RefreshUI();
		}
	}

	/// <summary>
	/// Gives every item of this node and its descendants back to the pool.
	/// </summary>
	public void Clear()
	{
		List<ILayoutBase> visible = new List<ILayoutBase>(m_visibleChildren.Keys);
		for (int i = 0; i < visible.Count; i++)
		{
			HideChild(visible[i]);
		}
	}

	/// <summary>
	/// The node with this id among the descendants, or null.
	/// </summary>
	public ILayoutBase FindLayout(string id)
	{
		for (int i = 0; i < m_children.Count; i++)
		{
			if (m_children[i].Id == id)
			{
				return m_children[i];
			}

			ILayoutBase found = m_children[i].FindLayout(id);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Adds the shown items of type T, of this node and its descendants, to result.
	/// </summary>
	public void GetVisibleItems<T>(List<T> result) where T : IPooleableObject
	{
		foreach (KeyValuePair<ILayoutBase, IPooleableObject> item in m_visibleChildren)
		{
			T typed = item.Value as T;
			if (typed != null)
			{
				result.Add(typed);
			}
			item.Key.GetVisibleItems<T>(result);
		}
	}

	/// <summary>
	/// The item of the given child if it is shown, or null.
	/// </summary>
	public IPooleableObject GetVisibleItem(ILayoutBase child)
	{
		IPooleableObject item;
		m_visibleChildren.TryGetValue(child, out item);
		return item;
	}

	private void HideChild(ILayoutBase child)
	{
		child.Clear();

		IPooleableObject item = m_visibleChildren[child];
		m_visibleChildren.Remove(child);
		if (item != null)
		{
			item.Deactivate();
		}
	}

	/// <summary>
	/// Items are centred on their block; anchored y grows upward, layout y downward.
	/// </summary>
	private static void PlaceItem(GameObject item, Rect rect)
	{
		RectTransform rectTransform = item.GetComponent<RectTransform>();
		if (rectTransform != null)
		{
			rectTransform.anchoredPosition = new Vector2(rect.center.x, -rect.center.y);
			rectTransform.sizeDelta = rect.size;
		}
	}

	private static bool IsVisible(Rect rect, List<Rect> visibleRects)
	{
		for (int i = 0; i < visibleRects.Count; i++)
		{
			if (rect.Overlaps(visibleRects[i]))
			{
				return true;
			}
		}
		return false;
	}
}
