using UnityEngine;

/// <summary>
/// A leaf of a scroll layout: one item (an activity) with its block and no children.
/// </summary>
public class ItemLayout : ILayoutBase
{
	public ItemLayout(string id, LayoutBlock layout)
	{
		this.m_id = id;
		this.m_layout = layout;
	}

	protected override GameObject RequestChildremItem(string childrenId)
	{
		return null;
	}
}
