using UnityEngine;

/// <summary>
/// Lines its children up from left to right, spacing apart, inside its padding. With rightToLeft
/// they go leftward from x 0 instead, at negative x, as an inverse carousel expects. With a
/// wrapWidth, a child that would pass it (less the right padding) starts a new row below.
/// </summary>
public class HorizontalLayoutBlock : LayoutBlock
{
	public bool rightToLeft;
	public float wrapWidth;

	private int m_count;
	private float m_end;
	private float m_rowTop;
	private float m_rowHeight;

	public void Add(LayoutBlock child)
	{
		float x = (m_count == 0) ? paddingLeft : m_end + spacing;
		if (m_count > 0 && wrapWidth > 0 && x + child.Width + paddingRight > wrapWidth)
		{
			x = paddingLeft;
			m_rowTop += m_rowHeight + spacing;
			m_rowHeight = 0;
		}
		float left = rightToLeft ? -(x + child.Width) : x;
		Place(child, new Vector2(left, paddingTop + m_rowTop));

		m_count++;
		m_end = x + child.Width;
		m_rowHeight = Mathf.Max(m_rowHeight, child.Height);

		width = Mathf.Max(width, m_end + paddingRight);
		height = Mathf.Max(height, paddingTop + m_rowTop + child.Height + paddingBottom);
	}
}
