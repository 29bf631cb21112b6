using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
{
    public enum ScrollDirection
    {
        Horizontal,
        Vertical
    };

    public enum ScrollMode
    {
        Normal,
        Large
    }

    public enum ScrollPadding
    {
        None,
        Top,
        Bottom,
        Both
    }

    /// <summary>
    /// Below this normalized distance the snap counts as arrived and stops lerping.
    /// </summary>
    private const float MIN_DISTANCE_TO_STOP = 0.0001f;

    public float snapSensibility = 0.1f;
    public float snapSpeed = 7.5f;

    public RectTransform containerRectTransform;

    public ScrollDirection direction;
    public ScrollMode mode;
    public ScrollPadding padding;

    public bool infiniteScroll;

    private Transform containerTransform;
    private ScrollRect scrollRect;

    private bool endDrag;
    private bool snapping;

    private float pageTarget;

    // Paging
    private int pages;
    private int currentPage;

    // Paddings
    private int paddingTop;
    private int paddingBottom;

    // Normalized Paddings
    private float paddingTopNormalized;
    private float paddingBottomNormalized;

    // Component on the content for Instantiate support.
    private OnRectDimensionsChange onContentChange;

    // LayoutGroup component on the content.
    private LayoutGroup contentLayoutGroup;

    public event System.Action onPageChange;
    public event System.Action onScrollStop;

    #region Unity Events
    void Awake()
    {
        endDrag = false;
        snapping = false;

        scrollRect = gameObject.GetComponent<ScrollRect>();
        containerTransform = containerRectTransform.transform;

        // The content gets its own watcher so pages and padding are recomputed whenever its size
        // changes, for example after items are instantiated.
        onContentChange = containerRectTransform.gameObject.AddComponent<OnRectDimensionsChange>();
        onContentChange.onChange += Rebuild;

        Init();
    }

    private void OnDestroy()
    {
        onContentChange.onChange -= Rebuild;
    }
    #endregion

    public void Init()
    {
        currentPage = 0;
        Rebuild(containerRectTransform);
    }

    public void CalculatePadding()
    {
        // Skipped without a layout group or with empty content, which keeps padding from dividing
        // by a zero size.
        if (contentLayoutGroup != null && GetContentSize() > 0)
        {
            var top = 0;
            var bottom = 0;

            switch (padding)
            {
                case ScrollPadding.Top:
                    // Top padding is the viewport minus one item, so the first item can scroll to
                    // the far edge; e.g. viewport 800 and item 200 give 600.
                    top = Mathf.RoundToInt(GetViewportSize() - GetItemSize(true));
                    break;
                case ScrollPadding.Bottom:
                    bottom = Mathf.RoundToInt(GetViewportSize() - GetItemSize(true));
                    break;
                case ScrollPadding.Both:
                    // Centres items: viewport 800 and item 200 give 300 on each side.
                    top = Mathf.RoundToInt((GetViewportSize() / 2.0f) - (GetItemSize(true) / 2.0f));
                    bottom = top;
                    break;
            }

            // Content size is taken without the current padding, so normalizing does not count the
            // padding itself.
            var contentSize = GetContentSize(true);
            // Decided before the fields change, so a layout rebuild happens only when a padding
            // actually differs.
            var rebuild = top != paddingTop || bottom != paddingBottom;

            if (top != paddingTop)
            {
                paddingTop = top;
                paddingTopNormalized = paddingTop / contentSize;

                if (direction == ScrollDirection.Vertical)
                    contentLayoutGroup.padding.top = paddingTop;
                else
                    contentLayoutGroup.padding.left = paddingTop;
            }

            if (bottom != paddingBottom)
            {
                paddingBottom = bottom;
                paddingBottomNormalized = paddingBottom / contentSize;

                if (direction == ScrollDirection.Vertical)
                    contentLayoutGroup.padding.bottom = paddingBottom;
                else
                    contentLayoutGroup.padding.right = paddingBottom;
            }

            if (rebuild)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(containerRectTransform);
            }
        }
    }

    public void Rebuild(RectTransform origin)
    {
        // One page per direct child of the content.
        pages = origin.transform.childCount;

        if (contentLayoutGroup == null)
        {
            contentLayoutGroup = origin.GetComponent<LayoutGroup>();
        }

        if (mode == ScrollMode.Large)
            CalculatePadding();
    }

    // ========================================================================
    // Getters
    // ========================================================================

    public int GetTotalPages()
    {
        return pages;
    }

    public int GetCurrentPage()
    {
        return currentPage;
    }

    /// <summary>
    ///   <para>Gets the nearest page that corresponds to a normalized value.</para>
    /// <param name="normalizedValue">The normalized value to convert.</param>
    /// </summary>
    public int GetNearestPage(float normalizedValue)
    {
        return Mathf.RoundToInt(GetPageValue(normalizedValue));
    }

    /// <summary>
    ///   <para>Returns the fractional page value for a normalized scroll position.</para>
    /// </summary>
    public float GetPageValue(float normalizedValue)
    {
        // Maps 0..1 onto 0..pages-1; with 5 pages, 0.6 gives 2.4. A single page divides zero by
        // one and yields 0.
        return Mathf.Clamp(normalizedValue, 0.0f, GetNormalizedSize()) / GetNormalizedSize() * (pages - 1);
    }

    /// <summary>
    ///   <para>Gets the normalized value of a specific page.</para>
    /// </summary>
    /// <param name="page">The page index.</param>
    public float GetNormalizedValueFromPage(int page)
    {
        // With 5 pages each page is 0.25 apart, so page 3 lies at 0.75; a single page lies at 0.
        return GetItemNormalizedSize() * page;
    }

    /// <summary>
    ///   <para>Gets the delta from the nearest page of the current normalized value.</para>
    /// </summary>
    public float GetDistanceToPage(float normalizedValue)
    {
        return Mathf.Abs(GetNormalizedValueFromPage(GetNearestPage(normalizedValue)) - normalizedValue);
    }

    /// <summary>
    ///   <para>Returns a Transform of the element referenced in the "page" variable.</para>
    /// </summary>
    public Transform GetItem(int page)
    {
        return containerTransform.GetChild(page);
    }

    // ========================================================================
    // Data Getters
    // ========================================================================

    /// <summary>
    ///   <para>Gets the height/width of the viewport.</para>
    /// </summary>
    public float GetViewportSize()
    {
        if (direction == ScrollDirection.Vertical)
            return scrollRect.viewport.rect.height;

        return scrollRect.viewport.rect.width;
    }

    /// <summary>
    ///   <para>Gets the height/width of the content.</para>
    /// </summary>
    /// <param name="includePadding">Include the padding of first and last elements</param>
    public float GetContentSize(bool includePadding = false)
    {
        var content = 0.0f;

        if (direction == ScrollDirection.Vertical)
            content = containerRectTransform.rect.height;
        else
            content = containerRectTransform.rect.width;

        if (includePadding)
            content -= paddingTop + paddingBottom;

        return content;
    }

    /// <summary>
    ///   <para>The normalized size of the content, optionally without the extra padding.</para>
    /// </summary>
    public float GetNormalizedSize(bool includingExtra = false)
    {
        if (includingExtra)
            return 1 - paddingTopNormalized - paddingBottomNormalized;

        return 1;
    }

    /// <summary>
    ///   <para>The size of each element inside of the content rectTransform.</para>
    /// </summary>
    public float GetItemSize(bool includePadding = false)
    {
        // Divides by zero when there are no children.
        return GetContentSize(includePadding) / pages;
    }

    /// <summary>
    ///   <para>The normalized size of each element.</para>
    /// </summary>
    public float GetItemNormalizedSize()
    {
        if (pages == 1)
            return 0;

        return GetNormalizedSize() / (pages - 1);
    }

    ////////////////////////////////////////////////////////////////////////////
    // Snapping
    ////////////////////////////////////////////////////////////////////////////

    #region Snap
    void LateUpdate()
    {
        // A snap starts only after release, once the scroll velocity has dropped below
        // snapSensibility.
        if (endDrag && Mathf.Abs(GetScrollVelocity()) < snapSensibility && scrollRect.enabled)
            CalculateSnap();

        if (snapping && scrollRect.enabled)
        {
            // Framerate-scaled lerp, so the approach slows as the target nears until it falls
            // under the stop distance.
            SetScrollNormalizedPosition(Mathf.Lerp(GetScrollNormalizedPosition(), pageTarget, snapSpeed * Time.deltaTime));
            if (Mathf.Abs(GetScrollNormalizedPosition() - pageTarget) < MIN_DISTANCE_TO_STOP)
            {
                // The position is fixed on the target so the next checks see no distance left.
                pageTarget = GetScrollNormalizedPosition();
                if (onScrollStop != null) onScrollStop();
                snapping = false;
                endDrag = false;
            }
        }

        if (infiniteScroll)
        {
            // Recomputes pages and forces a layout every frame, because children may be added or
            // removed while scrolling.
            Rebuild(scrollRect.content);
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
        }
    }

    private float GetScrollVelocity()
    {
        if (direction == ScrollDirection.Vertical)
            return (scrollRect.velocity.y);
        return (scrollRect.velocity.x);
    }
    /// <summary>
    ///   <para>Gets the current scroll value (based on horizontal or vertical direction).</para>
    /// </summary>
    public float GetScrollNormalizedPosition()
    {
        if (direction == ScrollDirection.Vertical)
            return 1f - scrollRect.verticalNormalizedPosition;

        return scrollRect.horizontalNormalizedPosition;
    }

    /// <summary>
    ///   <para>Sets the normalized position of the current scroll.</para>
    /// </summary>
    /// <param name="value">If direction is vertical the current scroll value will be Vertical, otherwise is be Horizontal.</param>
    public void SetScrollNormalizedPosition(float value)
    {
        if (direction == ScrollDirection.Vertical)
            scrollRect.verticalNormalizedPosition = 1 - value;
        else
            scrollRect.horizontalNormalizedPosition = value;

        // Update current page
        currentPage = GetNearestPage(GetScrollNormalizedPosition());
    }

    /// <summary>
    ///   <para>Tween the current scroll to the right page, also update current page.</para>
    /// </summary>
    private void CalculateSnap()
    {
        currentPage = GetNearestPage(GetScrollNormalizedPosition());
        // The target is clamped to 0..1 so it stays within the scroll range.
        pageTarget = Mathf.Clamp01(GetNormalizedValueFromPage(currentPage));

        endDrag = false;
        snapping = true;

        // Raised when a snap starts, even if the page is unchanged.
        if (onPageChange != null)
            onPageChange();
    }
    #endregion

    // ========================================================================
    // Interfaces - ScrollRect; Begin, End
    // ========================================================================

    #region Interfaces
    public void OnBeginDrag(PointerEventData eventData)
    {
        endDrag = false;
        snapping = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        endDrag = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Any drag movement cancels a pending or running snap.
        endDrag = false;
        snapping = false;
    }

    public void OnScroll(PointerEventData eventData)
    {
        // Mouse wheel input is treated like a release, so snapping starts once it slows down.
        endDrag = true;
    }

    public ScrollRect GetScroll()
    {
        return scrollRect;
    }

    public void Enable()
    {
        enabled = true;
        snapping = false;
        endDrag = false;
    }

    public void Disable()
    {
        // Disabling the component also stops LateUpdate, so no snap continues.
        enabled = false;
        snapping = false;
        endDrag = false;
    }
    #endregion
}
