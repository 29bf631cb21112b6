using UnityEngine;

/// <summary>
/// Lines its children up from left to right, spacing apart, inside its padding. With rightToLeft
/// they go leftward from x 0 instead, at negative x, as an inverse carousel expects.
/// </summary>
public class HorizontalLayoutBlock : LayoutBlock
{
	public bool rightToLeft;

	private int m_count;
	private float m_end;

	public void Add(LayoutBlock child)
	{
		float x = (m_count == 0) ? paddingLeft : m_end + spacing;
		float left = rightToLeft ? -(x + child.Width) : x;
		Place(child, new Vector2(left, paddingTop));

		m_count++;
		m_end = x + child.Width;

		width = Mathf.Max(width, m_end + paddingRight);
		height = Mathf.Max(height, paddingTop + child.Height + paddingBottom);
	}
}
