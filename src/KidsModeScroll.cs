/*
 * Coordinates two horizontal carousels, a history list and an activities list, placed side by side
 * in one container. It decides whether a horizontal drag scrolls items inside the current carousel
 * or slides the container over to the neighbouring carousel. Drag input comes from the
 * ScrollListener base through the OnScrollMoved, OnDragStart and OnDragStop events that Init
 * subscribes, and MoveScroll routes each movement by m_scrollMode: Single passes it to the current
 * carousel, Multiple moves the container itself. On release, DragStopped either commits to the
 * neighbour or snaps back through GotoScroll, which animates the container and ignores movement
 * until the tween ends. Init must run before any other member, since it builds the carousel and
 * lock lists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Analytics = Belsadex.Bravetor.Analytics;

public class KidsModeScroll : ScrollListener
{
	
	public enum ScrollMode
	{
		Multiple,
		Single
	}

	public enum ScrollDirection
	{
		/// <summary>
		/// The ±1 values are used arithmetically as index steps in ShouldMoveMultiple and
		/// GetNextScrollIndex, and None adds 0.
		/// </summary>
		Left = -1,
		Right = 1,
		None = 0
	}
	
	private const float SCROLL_CHANGE_TRANSITION_DURATION_FAST = 0.5f;
	private const float SCROLL_CHANGE_TRANSITION_DURATION_SLOW = 1f;
    	
	[Header( "Scrolls Container" )]
	public RectTransform scrollsContainer;
	
	[Header( "KidsMode Scrolls" )]
	public KidsModeHistoryScroll historyScroll;
	public KidsModeActivitiesScroll activitiesScroll;

	/// <summary>
	/// Index 0 is the history carousel and index 1 the activities carousel, in the order Init adds
	/// them; GotoScroll indices and the lock list refer to this order.
	/// </summary>
	private List<KidsModeActivitiesScroll> scrolls;
	
	public event System.Action<int> OnScrollChanged;
	public event System.Action<ActivityInterface> OnActivitySelected;
	
	private int firstScrollIndex;
	private int m_currentScrollIndex;
	
	/// <summary>
	/// Reset to Single at the end of every drag, so each drag begins by scrolling inside the
	/// current carousel.
	/// </summary>
	private ScrollMode m_scrollMode = ScrollMode.Single;
	/// <summary>
	/// Set to the opposite sign of the drag that entered Multiple mode; CalculateMoveMultiple
	/// compares it with m_scrollMoved to detect the drag being pulled back.
	/// </summary>
	private ScrollDirection m_scrollDirection = ScrollDirection.Left;
	/// <summary>
	/// Container displacement accumulated in Multiple mode, after clamping; its size is compared
	/// with the threshold to decide a carousel change.
	/// </summary>
	private float m_scrollMoved = 0;
	
	/// <summary>
	/// False while a container tween runs, and MoveScroll ignores all movement then;
	/// OnTransitionComplete sets it back.
	/// </summary>
	private bool m_moveScroll = true;
	/// <summary>
	/// Captured when a drag begins, so only a drag that started at the carousel's limit can switch
	/// to Multiple mode.
	/// </summary>
	private bool m_isAtScrollLimit = false;
	
	private List<int> m_lockedScrolls;
	
	public void Init(List<ActivityInterface> activities, ActivityInterface firstSelected = null)
	{
		// The view starts on the activities carousel at index 1, not on history.
		firstScrollIndex = 1;
		
		scrolls = new List<KidsModeActivitiesScroll>();
		
		List<ActivityInterface> historyActivities = ActivityHistoryMgr.GetInstance().GetItems();
		historyScroll.InitWithActivities(historyActivities);
		
		historyScroll.OnItemSelected += OnItemSelected;
		
		scrolls.Add(historyScroll);
		
		activitiesScroll.InitWithActivities(activities);
		activitiesScroll.OnItemSelected += OnItemSelected;
		
		scrolls.Add(activitiesScroll);
		
		m_currentScrollIndex = firstScrollIndex;
		
		m_lockedScrolls = new List<int>();
		
		OnScrollMoved += MoveScroll;
		OnDragStart += DragStarted;
		OnDragStop += DragStopped;
		
		if (firstSelected != null)
		{
			activitiesScroll.GoTo(firstSelected, false);
		}
		else
		{
			activitiesScroll.GoToStart(false);
		}
	}

	public void RemoveNotDownloadedActivities ()
	{
		historyScroll.RemoveNotDownloadedActivities();
		activitiesScroll.RemoveNotDownloadedActivities();
	}

	public void RestoreAllActivities ()
	{
		List<ActivityInterface> historyActivities = ActivityHistoryMgr.GetInstance().GetItems();
		historyScroll.RestoreAllActivities(historyActivities);
		activitiesScroll.RestoreAllActivities(null);
	}
	
	public void GoNext(bool animated = true)
	{
		GetCurrentScroll().GoNext(animated);
	}
	
	public void GoPrevious(bool animated = true)
	{
		GetCurrentScroll().GoPrevious(animated);
	}
	
	public void GoTo(int index, bool animated = true)
	{
		GetCurrentScroll().GoTo(index, animated);
	}
	
	public void GoTo(ActivityInterface activity, bool animated = true)
	{
		GetCurrentScroll().GoTo(activity, animated);
	}
	
	/// <summary>
	/// index must be 0 or 1, or the list indexer throws; the target carousel is refreshed before it
	/// slides into view.
	/// </summary>
	public void GotoScroll(int index, bool fast = false, bool fromButton = false)
	{
		KidsModeActivitiesScroll scroll = scrolls[ index ];
		scroll.RefreshScroll();
		scroll.RefreshMarker();

		var scrollRect = scroll.GetRectTransform();
		
		// Kills any running container tween so two tweens don't fight over anchoredPosition; the
		// new tween's OnComplete re-enables movement.
		scrollsContainer.DOKill();

        m_moveScroll = false;

        float animationDuration = fast ? KidsModeScroll.SCROLL_CHANGE_TRANSITION_DURATION_FAST : KidsModeScroll.SCROLL_CHANGE_TRANSITION_DURATION_SLOW;

        // Negating the target carousel's anchored x brings that carousel into view inside the
        // container.
        scrollsContainer.DOAnchorPosX(-scrollRect.anchoredPosition.x, animationDuration).OnComplete(OnTransitionComplete);
				
		// m_currentScrollIndex still holds the old index here, so this resets the carousel being
		// left, not the target.
		GetCurrentScroll().MoveScrollTo(0);
		
		// OnScrollChanged fires only on a real change, so a snap back to the same carousel raises
		// nothing, though the analytics source is still set.
		bool needLogScroll = m_currentScrollIndex != index;
		m_currentScrollIndex = index;
		
		// fromButton defaults to false, so the drag-driven calls from TestScrollChange and
		// CalculateMoveMultiple record Horizontal_Scroll.
		if (fromButton) {
			Analytics.Events.SetContextParam( Analytics.Events.Context.History, Analytics.Events.Parameter.Source, Analytics.Events.Value.Button );
		} else {
			Analytics.Events.SetContextParam( Analytics.Events.Context.History, Analytics.Events.Parameter.Source, Analytics.Events.Value.Horizontal_Scroll );
		}
		
		if( needLogScroll && OnScrollChanged != null )
		{
			OnScrollChanged( m_currentScrollIndex );
		}
		
	}
	
	public ActivityInterface GetCurrentActivity()
	{
		return GetCurrentScroll().GetSelectedItem();
	}
	
	public int GetCurrentIndex()
	{
		return m_currentScrollIndex;
	}
	
	public bool IsAtStart()
	{
		return GetCurrentScroll().IsAtStart();
	}
	
	public bool IsAtEnd()
	{
		return GetCurrentScroll().IsAtEnd();
	}
	
	public bool IsFirstSelected()
	{
		return GetCurrentScroll().IsFirstSelected();
	}
	
	public bool IsLastSelected()
	{
		return GetCurrentScroll().IsLastSelected();
	}
	
	public void RefreshUI()
	{
		GetCurrentScroll().RefreshUI();
	}
			
	/// <summary>
	/// Converts the pointer delta from screen pixels to canvas units; e.g. a 30-pixel drag at scale
	/// factor 1.5 becomes 20. A factor of 0 counts as unset, so the lookup repeats until it is
	/// non-zero.
	/// </summary>
	protected override void OnDragMovement(PointerEventData data)
	{
		if( m_fScaleFactor == 0 )
		{
			m_fScaleFactor = GetComponentInParent<Canvas>().scaleFactor;
		}
		
		m_movement = data.delta.x / m_fScaleFactor;
	}
	
	/// <summary>
	/// Receives both live drag deltas and momentum values sent each frame by the base Update.
	/// </summary>
	private void MoveScroll(float movement)
	{
		if( m_moveScroll )
		{
			if( m_scrollMode == ScrollMode.Multiple )
			{
				CalculateMoveMultiple(movement);
			}
			else if( m_scrollMode == ScrollMode.Single )
			{
				CalculateMoveSingle(movement);
			}
		}
	}
	
	private void DragStarted()
	{
		m_isAtScrollLimit = GetCurrentScroll().IsAtLimit();
	}
	
	/// <summary>
	/// OnEndDrag sets momentum before raising OnDragStop, so in Multiple mode the StopScroll inside
	/// TestScrollChange cancels that momentum before the carousel is chosen.
	/// </summary>
	private void DragStopped()
	{
		if( m_scrollMode == ScrollMode.Multiple )
		{
			TestScrollChange();
		}
		
		m_scrollMoved = 0;
		m_scrollMode = ScrollMode.Single;
		m_isAtScrollLimit = false;
	}
	
	private void OnItemSelected(ActivityInterface activity)
	{
		if( OnActivitySelected != null )
		{
			OnActivitySelected(activity);
		}
	}
	
	private void OnTransitionComplete()
	{
		m_moveScroll = true;
	}
	
	/// <summary>
	/// Duplicate indices are ignored, so one RemoveLockedScroll call unlocks an index.
	/// </summary>
	public void AddLockedScroll(int index)
	{
		if( !m_lockedScrolls.Contains(index) )
		{
			m_lockedScrolls.Add(index);
		}
	}

	public void RemoveLockedScroll(int index)
	{
		if( m_lockedScrolls.Contains(index) )
		{
			m_lockedScrolls.Remove(index);
		}
	}

	public bool HasLockedScroll(int index)
	{
		return m_lockedScrolls.Contains(index);
	}

	/// <summary>
	/// True only during an active drag that sits at the current carousel's start or end and heads
	/// outward toward an existing, unlocked neighbour; momentum alone never switches carousels.
	/// </summary>
	private bool ShouldMoveMultiple(float movement)
	{
		KidsModeActivitiesScroll scroll = GetCurrentScroll();
				
		ScrollDirection direction = GetMovementDirection(movement);
				
		int nextIndex = 0;
		bool move = false;
		
		if( IsDragging() )
		{
			if( scroll.IsAtStart() )
			{
				if(scroll.inverse)
				{
					// For inverse carousels the allowed directions at start and end are swapped,
					// but nextIndex below is computed the same way either way.
					move = direction == ScrollDirection.Left && m_currentScrollIndex < scrolls.Count - 1;
				}
				else
				{
					move = direction == ScrollDirection.Right && m_currentScrollIndex > 0;
				}
				
				// Right (+1) gives the previous index and Left (−1) the next. E.g. index 1, not
				// inverse, at start, movement +5: Right, move is true, and nextIndex is 0.
				nextIndex = Mathf.Clamp( m_currentScrollIndex - (int)direction, 0, scrolls.Count - 1 );
			}
			else if( scroll.IsAtEnd() )
			{
				if(scroll.inverse)
				{
					move = direction == ScrollDirection.Right && m_currentScrollIndex > 0;
				}
				else
				{
					move = direction == ScrollDirection.Left && m_currentScrollIndex < scrolls.Count - 1;
				}
				
				nextIndex = Mathf.Clamp( m_currentScrollIndex - (int)direction, 0, scrolls.Count - 1 );
			}
		}
		
		return move && !IsScrollLocked(nextIndex);
	}
	
	/// <summary>
	/// Steps opposite to the movement's sign, clamped to the list: e.g. index 0 with movement −12
	/// gives 0 + 1 = 1, and zero movement returns the current index.
	/// </summary>
	private int GetNextScrollIndex(float movement)
	{
		return Mathf.Clamp( m_currentScrollIndex + (int)GetMovementDirection(-movement), 0, scrolls.Count - 1 );
	}

	private ScrollDirection GetMovementDirection(float movement)
	{
		ScrollDirection direction = ScrollDirection.None;
		
		if( movement > 0 )
		{
			direction = ScrollDirection.Right;
		}
		else if( movement < 0 )
		{
			direction = ScrollDirection.Left;
		}
		return direction;
	}

	private KidsModeActivitiesScroll GetCurrentScroll()
	{
		return scrolls[m_currentScrollIndex];
	}
	
	/// <summary>
	/// Strictly greater than the shared threshold; exactly the threshold counts as not enough.
	/// </summary>
	private bool ShouldChangeScroll()
	{
		return Mathf.Abs(m_scrollMoved) > KidsModeController.SCROLL_THRESHOLD;
	}
	
	private bool IsScrollLocked(int index)
	{
		return m_lockedScrolls.Contains(index);
	}
	
	/// <summary>
	/// Past the threshold the neighbour is shown with the slow 1 s transition; otherwise the
	/// current carousel is restored with the fast 0.5 s one.
	/// </summary>
	void TestScrollChange()
	{
		int nextIndex = GetNextScrollIndex(m_scrollMoved);
		
		bool fast = true;
		
		if( ShouldChangeScroll() )
		{
			fast = false;
		}
		else
		{
			nextIndex = m_currentScrollIndex;
		}

		StopScroll();
		
		GotoScroll(nextIndex, fast);
	}

	private void CalculateMoveMultiple(float movement)
	{
		// m_scrollMoved having the sign stored in m_scrollDirection means the container was pulled
		// back past its starting point, so the drag returns to scrolling inside the carousel.
		if( (m_scrollDirection == ScrollDirection.Left && m_scrollMoved < 0) || 
		    (m_scrollDirection == ScrollDirection.Right && m_scrollMoved > 0) )
		{
			m_scrollMode = ScrollMode.Single;
			m_scrollMoved = 0;
			m_scrollDirection = ScrollDirection.None;
		}
		else if(ShouldChangeScroll())
		{
			// Switches as soon as the threshold is crossed mid-drag; the mode stays Multiple, so
			// DragStopped later runs TestScrollChange again from the new index.
			int index = GetNextScrollIndex(m_scrollMoved);
			GotoScroll(index);
		}
		else
		{
			Vector2 anchoredPos = scrollsContainer.anchoredPosition;
			float from = anchoredPos.x;
			// Clamped to 0 through the current viewport width, and only the clamped change is
			// added: e.g. from 10 with movement −25 gives 0 and adds −10.
			float to = Mathf.Clamp(from + movement, 0, GetCurrentScroll().GetViewportWidth());
			anchoredPos.x = to;
			m_scrollMoved += to - from;
			scrollsContainer.anchoredPosition = anchoredPos;
		}
	}

	private void CalculateMoveSingle(float movement)
	{	
		if( m_isAtScrollLimit && ShouldMoveMultiple(movement))
		{
			m_scrollMode = ScrollMode.Multiple;
			
			// Stored with the opposite sign of the drag for the pull-back test in
			// CalculateMoveMultiple.
			m_scrollDirection = GetMovementDirection(-movement);
			
			// GetNextScrollIndex(movement) picks the neighbour on the side the drag is revealing,
			// which is refreshed before the container starts moving.
			KidsModeActivitiesScroll scroll = scrolls[GetNextScrollIndex(movement)];
			
			scroll.RefreshScroll();
			scroll.RefreshMarker();
		}
		else
		{
			GetCurrentScroll().MoveScroll(movement);
		}
	}
	
}
