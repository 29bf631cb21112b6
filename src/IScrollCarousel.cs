/*
 * Horizontal carousel of items of type T laid out by an ILayoutBase. Selection is an index into a
 * private copy of the item list. GoTo clamps the index, moves the marker to the item's layout
 * block, and scrolls so the block is centred in the viewport. Each scroll step moves the content,
 * updates the visible rectangle and asks the layout to refresh the visible items. OnItemSelected
 * is raised when the movement ends. Subclasses supply the layout block for the selected item and
 * the hooks that add, remove, insert, activate and deactivate items.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core;

public abstract class IScrollCarousel<T> : MonoBehaviour {
    [Header("Scroll Setup")]
    public KidsModeScroll scroll;
    public RectTransform viewport;
    public RectTransform content;
    public RectTransform scrollContainer;
    public bool inverse = false;

    [Header("Items Container")]
    public Transform container;

    [Header("Selected Marker")]
    public RectTransform marker;

    /// <summary>
    /// Raised on arrival: right away for an instant move, or when the scroll tween completes for an
    /// animated one.
    /// </summary>
    public event Action<T> OnItemSelected = null;

    protected const float MARKER_TRANSITION_DURATION = 0.25f;
    protected const float SCROLL_TRANSITION_DURATION = 0.25f;
    protected const string SCROLL_TRANSITION_ID = "ScrollTransition";

    protected ILayoutBase m_layout = null;

    /// <summary>
    /// Area of the content currently inside the viewport, in content coordinates; RefreshScroll
    /// passes it to the layout to decide which items are visible.
    /// </summary>
    protected Rect m_visibleRect;

    protected Image m_markerImage;

    /// <summary>
    /// Holds the negated content x position, so it runs from 0 to the maximum when not inverse, and
    /// from the negative maximum to 0 when inverse.
    /// </summary>
    protected float m_currentScrollValue;

    protected List<T> m_items = null;

    protected int m_itemSelectedIndex;

    protected float m_viewportWidth;

    #region Public methods
    /// <summary>
    /// Must be called before any other member, because navigation and scrolling use the layout,
    /// list and marker image set here. The list is copied, so later changes to the caller's list do
    /// not affect the carousel. It ends by selecting index 0 without animation.
    /// </summary>
    public void Init(ILayoutBase layout, List<T> items)
    {
        if (m_items == null)
        {
            m_items = new List<T>(items);
        }
        else
        {
            m_items.Clear();
            m_items.AddRange(items);
        }
        m_layout = layout;

        m_visibleRect = new Rect(viewport.anchoredPosition, viewport.rect.size);
        if (this.inverse)
            m_visibleRect.position = new Vector2(m_visibleRect.position.x - this.GetViewportWidth(), m_visibleRect.position.y);

        m_itemSelectedIndex = 0;
        // Content width follows the layout width so the scroll range matches the laid-out items.
        content.sizeDelta = new Vector2(m_layout.Layout.Width, content.sizeDelta.y);
        m_viewportWidth = viewport.rect.size.x;
        scrollContainer.sizeDelta = new Vector2(viewport.rect.size.x, scrollContainer.sizeDelta.y);
        m_markerImage = marker.GetComponent<Image>();

        HideMarker();
        GoTo(0);
    }

    public virtual void GoNext(bool animated = false)
    {
        GoTo(m_itemSelectedIndex + 1, animated);
    }

    public virtual void GoPrevious(bool animated = false)
    {
        GoTo(m_itemSelectedIndex - 1, animated);
    }

    /// <summary>
    /// The index is clamped, so GoNext on the last item reselects it rather than wrapping; an empty
    /// list makes this a no-op. If the selected index has no layout block, that item is removed
    /// from the list and nothing moves.
    /// </summary>
    public void GoTo(int index, bool animated = false)
    {
        if (m_items.Count > 0)
        {
            m_itemSelectedIndex = Mathf.Clamp(index, 0, m_items.Count - 1);
            LayoutBlock layoutBlockToGo = this.GetSelectedItemLayout();
            if (layoutBlockToGo != null)
            {
                this.GoToByLayout(layoutBlockToGo, animated);
            }
            else
            {
                m_items.Remove(this.GetSelectedItem());
            }
        }
    }

    public void GoTo(T item, bool animated = false)
    {
        int index = m_items.IndexOf(item);
        if (index != -1)
        {
            GoTo(index, animated);
        }
    }

    public void GoToStart(bool animated = false)
    {
        GoTo(0, animated);
    }

    public void GoToEnd(bool animated = false)
    {
        GoTo(GetItemsCount() - 1, animated);
    }

    public RectTransform GetRectTransform()
    {
        return scrollContainer;
    }

    public float GetWidth()
    {
        return content.sizeDelta.x;
    }

    /// <summary>
    /// Example: a layout 3000 wide in a 1000 viewport gives 2000; a layout narrower than the
    /// viewport gives 0, so it cannot scroll.
    /// </summary>
    public float GetScrollMaxValue()
    {
        return (m_layout.Layout.Width > viewport.rect.size.x) ? m_layout.Layout.Width - viewport.rect.size.x : 0;
    }

    public float GetViewportWidth()
    {
        return m_viewportWidth;
    }

    public int GetCurrentItemIndex()
    {
        return m_itemSelectedIndex;
    }

    /// <summary>
    /// Indexes at or past the end return default(T) instead of an item.
    /// </summary>
    public T GetItem(int index)
    {
        return index < m_items.Count ? m_items[index] : default(T);
    }

    public T GetSelectedItem()
    {
        return this.GetItem(this.GetCurrentItemIndex());
    }

    public int GetItemsCount()
    {
        return m_items.Count;
    }

    public float GetScrollValue()
    {
        return m_currentScrollValue;
    }

    public bool IsAtStart()
    {
        return m_currentScrollValue == 0;
    }

    public bool IsAtEnd()
    {
        // The end is the negative maximum in inverse mode because the scroll value there is
        // negative.
        return m_currentScrollValue == (this.inverse ? -GetScrollMaxValue() : GetScrollMaxValue());
    }

    public bool IsAtLimit()
    {
        return IsAtStart() || IsAtEnd();
    }

    public bool IsFirstSelected()
    {
        return m_itemSelectedIndex == 0;
    }

    public bool IsLastSelected()
    {
        return m_itemSelectedIndex == m_items.Count - 1;
    }

    /// <summary>
    /// The movement is added to the content position and clamped to the valid scroll range, then
    /// the visible rectangle and scroll value are updated from that position and the visible items
    /// are refreshed.
    /// </summary>
    public void MoveScroll(float movement)
    {
        Vector3 targetPosition = content.anchoredPosition;
        float oldPos = targetPosition.x;

        if (this.inverse)
            targetPosition.x = Mathf.Clamp(movement + oldPos, 0, GetScrollMaxValue());
        else
            targetPosition.x = Mathf.Clamp(movement + oldPos, -GetScrollMaxValue(), 0);

        content.anchoredPosition = targetPosition;
        if (this.inverse)
            m_visibleRect.position = new Vector2(-targetPosition.x - this.GetViewportWidth(), targetPosition.y);
        else
            m_visibleRect.position = new Vector2(-targetPosition.x, targetPosition.y);
        m_currentScrollValue = -targetPosition.x;

        RefreshScroll();
    }

    /// <summary>
    /// Stops any drag momentum, then converts the absolute target into a delta for MoveScroll. In
    /// the non-inverse case the content x position ends up as minus the target position (clamped);
    /// for example, a target of 800 moves the content x to -800.
    /// </summary>
    public void MoveScrollTo(float position)
    {
        scroll.Stop();
        float currentPosition = -content.anchoredPosition.x;
        this.MoveScroll(currentPosition - position);
    }

    public void RefreshScroll()
    {
        List<Rect> visibleRects = new List<Rect>();
        visibleRects.Add(m_visibleRect);
        m_layout.RefreshVisibleItems(visibleRects);
    }

    public void RefreshMarker()
    {
        if (m_items.Count > 0)
        {
            LayoutBlock layoutBlockToGo = this.GetSelectedItemLayout();
            if (layoutBlockToGo != null)
            {
                this.MoveMarker(layoutBlockToGo.Rect);
                this.DeactivateItems();
                this.ActivateItem(this.GetItem(this.GetCurrentItemIndex()));
            }
        }
    }

    public void RefreshUI()
    {
        m_layout.RefreshUI();
    }

    /// <summary>
    /// The list changes only when the layout hook reports success; the base hooks return false, so
    /// without an override these calls leave the list unchanged.
    /// </summary>
    public virtual void AddItem(T item)
    {
        if (AddItemToLayout(item)) {
            m_items.Add(item);
        }
    }

    public virtual void RemoveItem(T item)
    {
        if(RemoveItemFromLayout(item))
        {
            m_items.Remove(item);
        }
    }

    public virtual void InsertItem(int index, T item){
        if(InsertItemToLayout(index, item))
        {
            m_items.Insert(index, item);
        }
    }
    #endregion
    #region Private Methods
    private void HideMarker() {
        if (marker != null) {
            marker.gameObject.SetActive(false);
        }
    }

    public void ShowMarker()
    {
        if (marker != null)
        {
            marker.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The scroll target places the block's centre at the viewport's centre. Example: with a
    /// 1000-wide viewport and a block at x 1200 that is 200 wide, moveX is 1200 - 500 + 100 = 800,
    /// so the content shifts to -800 and the block spans 400 to 600 on screen.
    /// </summary>
    private void GoToByLayout(LayoutBlock targetLayout, bool animated = false)
    {
        Rect targetRect = targetLayout.Rect;

        MoveMarker(targetRect, animated);

        float newX = targetRect.position.x;
        if (this.inverse)
            newX = -newX;

        float moveX = newX - m_viewportWidth / 2 + targetRect.size.x / 2;
        if (this.inverse)
            moveX = -newX + m_viewportWidth / 2 + targetRect.size.x / 2;
        targetRect.position = new Vector2(moveX, targetRect.position.y);

        DeactivateItems();

        T currentItem = GetItem(m_itemSelectedIndex);
        ActivateItem(currentItem);

        if (animated) {
            // Any running scroll tween is killed before a new one starts or before an instant
            // move, so two transitions never drive the content at once.
            DOTween.Kill (SCROLL_TRANSITION_ID, false);
            // The tween animates the scroll value and calls MoveScrollTo each step, so the content
            // moves through the same clamped path as a manual scroll.
            DOTween.To(()=>m_currentScrollValue, x=> MoveScrollTo(x), targetRect.position.x , SCROLL_TRANSITION_DURATION).SetId(SCROLL_TRANSITION_ID).OnComplete(()=>OnCompleteMovement(currentItem));
        } 
        else {
            DOTween.Kill (SCROLL_TRANSITION_ID, false);
            // Restores the marker's full opacity in case an earlier animated move left it
            // transparent.
            m_markerImage.color = Color.white;
            MoveScrollTo (targetRect.position.x);
            if(OnItemSelected != null)
                OnItemSelected(currentItem);
        }
    }

    /// <summary>
    /// Earlier marker tweens are killed first. An animated move also sets the marker transparent,
    /// and OnCompleteMovement makes it opaque again. The y value is negated when converting the
    /// rectangle's centre to the marker's anchored position.
    /// </summary>
    private void MoveMarker(Rect rectTarget, bool animated = false) {
      ShowMarker();
      marker.DOKill (false);
      m_markerImage.DOKill (false);

      Vector2 targetPosition = new Vector2(rectTarget.center.x, -rectTarget.center.y);

      if (animated) {
          marker.DOAnchorPos(targetPosition, MARKER_TRANSITION_DURATION, false);
          m_markerImage.color = new Color (1, 1, 1, 0);
      } else {
          marker.anchoredPosition = targetPosition;
      }
    }

    private void OnCompleteMovement(T currentItem)
    {
        m_markerImage.DOKill (false);
        m_markerImage.color = Color.white;
        if (OnItemSelected != null)
            OnItemSelected (currentItem);
    }
    #endregion

    #region Template Methods
    protected abstract LayoutBlock GetSelectedItemLayout();

    protected virtual bool AddItemToLayout(T item){
        return false;
    }

    protected virtual bool RemoveItemFromLayout(T item){
        return false;
    }

    protected virtual bool InsertItemToLayout(int index, T item){
        return false;
    }

    protected virtual void DeactivateItems() { }

    protected virtual void ActivateItem(T item) { }

    protected abstract GameObject GetItemGameObject(T item);
    #endregion
}
