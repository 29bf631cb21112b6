/*
 * Tracks children registered through AddChild and, each LateUpdate, compares each child's world
 * rect with the ScrollRect viewport, calling OnVisible or OnInvisible only when its visibility
 * flips. New children start marked visible, so a child added out of view gets OnInvisible on the
 * next LateUpdate, while one added in view gets no call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollNotifyVisible : MonoBehaviour
{
    /// <summary>
    /// Contract a scroll item implements to be notified and to expose the rect used for the overlap
    /// test.
    /// </summary>
    public interface ScrollChild
    {
        void OnVisible();
        void OnInvisible();
        RectTransform GetRectTransform();
    }

    private List<ScrollChild> childs;
    private Dictionary<ScrollChild, bool> visible;

    private ScrollRect scroll;
    private RectTransform parent;

    public void AddChild(ScrollChild child)
    {
        childs.Add(child);
        // The list and dictionary are created in Awake, so AddChild must come after it; adding the
        // same child twice throws from Dictionary.Add.
        visible.Add(child, true);
    }

    public void RemoveChild(ScrollChild child)
    {
        childs.Remove(child);
        visible.Remove(child);
    }
    #region Mono
    private void Awake()
    {
        scroll = GetComponent<ScrollRect>();
        parent = scroll.viewport;

        childs = new List<ScrollChild>();
        visible = new Dictionary<ScrollChild, bool>();
    }

    private void LateUpdate()
    {
        CheckChildrenVisible();
    }
    #endregion

    private void CheckChildrenVisible()
    {
        ScrollChild child = null;

        // Both corner arrays are reused for every child in the loop.
        var parentCorners = new Vector3[4];
        var itemCorners = new Vector3[4];

        parent.GetWorldCorners(parentCorners);

        for (int i = 0; i < childs.Count; i++)
        {
            child = childs[i];
            RectTransform rect = child.GetRectTransform();
            rect.GetWorldCorners(itemCorners);

            if (Overlap(parentCorners, itemCorners) && !visible[child])
            {
                visible[child] = true;
                child.OnVisible();
            }
            else if (!Overlap(parentCorners, itemCorners) && visible[child])
            {
                visible[child] = false;
                child.OnInvisible();
            }
        }
    }

    private bool Overlap(Vector3[] parentCorners, Vector3[] itemCorners)
    {
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so width is corner
        // 3 minus corner 0 in x and height is corner 2 minus corner 3 in y; corners
        // (0,0),(0,100),(50,100),(50,0) give Rect(0, 0, 50, 100).
        var parentRect = new Rect(parentCorners[0].x, parentCorners[0].y, parentCorners[3].x - parentCorners[0].x, parentCorners[2].y - parentCorners[3].y);
        var itemRect = new Rect(itemCorners[0].x, itemCorners[0].y, itemCorners[3].x - itemCorners[0].x, itemCorners[2].y - itemCorners[3].y);
        // Rect.Overlaps uses strict comparisons, so rects that only share an edge count as
        // invisible.
        return itemRect.Overlaps(parentRect);
    }
}
