/*
 * Gives ScrollSnap pages a depth effect: each LateUpdate the horizontal scroll position becomes a
 * fractional page, the two pages around it get a z between zSelected and zDefault based on their
 * distance, and all other pages are set to zDefault.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollSnap))]
public class ScrollZEffect : MonoBehaviour
{
    public float zSelected;
    public float zDefault = 600;

    private ScrollRect scroll;
    private ScrollSnap snap;
    private float currentPage;
    private Transform _item;
    private Transform itemA;
    private Transform itemB;
    private int pageA;
    private int pageB;
    private float distanceA;
    private float distanceB;

    void Start()
    {
        snap = GetComponent<ScrollSnap>();
        scroll = GetComponent<ScrollRect>();
    }

    void LateUpdate()
    {
        // Overscroll below 0 is clamped here; GetPageValue clamps the top end.
        currentPage = snap.GetPageValue(Mathf.Max(scroll.horizontalNormalizedPosition, 0));

        pageA = Mathf.FloorToInt(currentPage);
        pageB = Mathf.CeilToInt(currentPage);

        // On an exact page floor equals ceil; moving pageB to the next page keeps distanceA 0 and
        // distanceB 1. Otherwise, e.g. page value 2.3 gives pages 2 and 3 with distances 0.3 and
        // 0.7.
        if (pageA == pageB)
        {
            pageB += 1;
        }

        distanceA = (currentPage - pageA);
        distanceB = (pageB - currentPage);

        // Guards both ends, since pageB can be one past the last page.
        if (pageA >= 0 && pageA < snap.GetTotalPages())
        {
            itemA = snap.GetItem(pageA);
            itemA.localPosition = new Vector3(itemA.localPosition.x, itemA.localPosition.y, Mathf.Lerp(zSelected, zDefault, distanceA));
        }

        if (pageB >= 0 && pageB < snap.GetTotalPages())
        {
            itemB = snap.GetItem(pageB);
            itemB.localPosition = new Vector3(itemB.localPosition.x, itemB.localPosition.y, Mathf.Lerp(zSelected, zDefault, distanceB));
        }

        for (int i = 0; i < pageA; i++)
        {
            _item = snap.GetItem((i));
            _item.localPosition = new Vector3(_item.localPosition.x, _item.localPosition.y, zDefault);
        }

        // Pages after pageB; together with the loop above, this covers every page except A and B.
        for (int i = (pageB + 1); i < snap.GetTotalPages(); i++)
        {
            _item = snap.GetItem((i));
            _item.localPosition = new Vector3(_item.localPosition.x, _item.localPosition.y, zDefault);
        }
    }
}
