using UnityEngine;

/// <summary>
/// Stacks its children from top to bottom, spacing apart, inside its padding.
/// </summary>
public class VerticalLayoutBlock : LayoutBlock
{
	private int m_count;
	private float m_bottom;

	public void Add(LayoutBlock child)
	{
		float y = (m_count == 0) ? paddingTop : m_bottom + spacing;
		Place(child, new Vector2(paddingLeft, y));

		m_count++;
		m_bottom = y + child.Height;

		height = Mathf.Max(height, m_bottom + paddingBottom);
		width = Mathf.Max(width, paddingLeft + child.Width + paddingRight);
	}
}
