/*
 * Lays out the child RectTransforms in rows from left to right and wraps to a new row when a child
 * would pass the parent's width. It runs on every LateUpdate, in edit mode too. On each pass it
 * reloads sizeOfGrid from the parent's sizeDelta and places each child relative to the sibling
 * before it. numberOfChildColumn tracks the first child of the current row, so the order of the
 * children decides the layout.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GridSizeBased : MonoBehaviour 
{
	public enum GridPivot
	{
		/// <summary>
		/// MiddleLeft is the only layout mode; it anchors every child at the parent's left edge,
		/// halfway up.
		/// </summary>
		MiddleLeft,
	}

	public GridPivot pivot;
	public Vector2 padding;
	public Vector2 sizeOfGrid;
	public Vector2 offset;
	public float column;
	public bool updateGrid;
	/// <summary>
	/// Index of the child that starts the current row; a wrapped child is placed relative to this
	/// one.
	/// </summary>
	private int numberOfChildColumn = 0;

	RectTransform parentRect;
	RectTransform previousRectTransform;
	RectTransform actualRectTransform;
	RectTransform tempRectTransform;
	Vector3 tempPosition;

	void Awake () 
	{
		parentRect = GetComponent<RectTransform>();
        sizeOfGrid = parentRect.sizeDelta;
	}

	void UpdateGrid()
	{
        // Calling Awake again reloads sizeOfGrid from the parent, so the layout follows parent
        // resizes and any inspector edit to sizeOfGrid is overwritten.
        Awake();
		numberOfChildColumn = 0;
		for(int x=0; x<transform.childCount; x++)
		{
			if (x==0)
			{
				previousRectTransform = transform.GetChild(x).GetComponent<RectTransform>();

				switch (pivot)
				{
				case GridPivot.MiddleLeft:
					transform.GetChild(x).GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
					transform.GetChild(x).GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
					// The first child's x is half its width plus padding.x, which puts its left
					// edge at padding.x when it has a centered pivot. Its y is the parent's
					// pivot.y plus padding.y.
					tempPosition = new Vector3(previousRectTransform.sizeDelta.x / 2 + padding.x, parentRect.pivot.y + padding.y, transform.GetChild(x).localPosition.z);
					transform.transform.GetChild(x).GetComponent<RectTransform>().anchoredPosition3D = tempPosition;
					break;
				}
			}
			else
			{
				switch (pivot)
				{
				case GridPivot.MiddleLeft:
					transform.GetChild(x).GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
					transform.GetChild(x).GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
					break;
				}

				previousRectTransform = transform.GetChild(x-1).GetComponent<RectTransform>();
				actualRectTransform = transform.GetChild(x).GetComponent<RectTransform>();
				// A child wraps when the previous child's right edge, plus this child's full
				// width, plus offset.x would pass the grid width. Example: width 300, previous
				// child at x 200 with width 100, so its right edge is at 250; 250 + 60 + 10 = 320
				// > 300, so it wraps.
				if(previousRectTransform.anchoredPosition3D.x + previousRectTransform.sizeDelta.x / 2 + actualRectTransform.sizeDelta.x + offset.x > sizeOfGrid.x)
				{
					tempRectTransform = transform.GetChild(numberOfChildColumn).GetComponent<RectTransform>();
					// A wrapped child takes its x from the row-start child's width (not its own)
					// plus padding.x. Its y is the row-start child's y plus offset.y, so a
					// negative offset.y stacks the rows downward.
					tempPosition = new Vector3(tempRectTransform.sizeDelta.x / 2 + padding.x, tempRectTransform.anchoredPosition3D.y + offset.y, tempRectTransform.anchoredPosition3D.z);
					numberOfChildColumn = x;
				}
				else
				{
					
					// Places the child offset.x to the right of the previous child's edge.
					// Example: previous child at x 50 with width 100, this child 60 wide, offset
					// 10: 50 + 50 + 30 + 10 = 140.
					tempPosition = new Vector3(previousRectTransform.anchoredPosition3D.x + previousRectTransform.sizeDelta.x / 2 + actualRectTransform.sizeDelta.x / 2 + offset.x, 
												previousRectTransform.anchoredPosition3D.y,
												transform.GetChild(x).localPosition.z);
				}
				transform.GetChild(x).GetComponent<RectTransform>().anchoredPosition3D = tempPosition;
			}
		}
	}

	void LateUpdate()
	{
		UpdateGrid();
	}
}
