using UnityEngine;

/// <summary>
/// A rectangle of a scroll layout. Sizes and spacings come from a data asset in Resources; a
/// container (VerticalLayoutBlock, HorizontalLayoutBlock) places its children and grows to hold
/// them. Positions are in content units from the root's top-left corner, with y growing downward.
/// </summary>
public class LayoutBlock : ScriptableObject
{
	public float width;
	public float height;

	[Header("Container")]
	public float paddingLeft;
	public float paddingTop;
	public float paddingRight;
	public float paddingBottom;
	public float spacing;

	private LayoutBlock m_parent;
	private Vector2 m_localPosition;

	public Rect Rect
	{
		get { return new Rect(GetPosition(), new Vector2(width, height)); }
	}

	public float Width
	{
		get { return width; }
	}

	public float Height
	{
		get { return height; }
	}

	/// <summary>
	/// Every call gives a new block, a copy of the asset at path.
	/// </summary>
	public static T GetFromResources<T>(string path) where T : LayoutBlock
	{
		return Object.Instantiate<T>(Resources.Load<T>(path));
	}

	protected void Place(LayoutBlock child, Vector2 localPosition)
	{
		child.m_parent = this;
		child.m_localPosition = localPosition;
	}

	private Vector2 GetPosition()
	{
		if (m_parent == null)
		{
			return m_localPosition;
		}
		return m_parent.GetPosition() + m_localPosition;
	}
}
