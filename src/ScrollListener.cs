/*
 * Turns Unity pointer drag events into a stream of horizontal movement values with momentum.
 * During a drag, OnDrag has the subclass hook OnDragMovement set m_movement, then raises
 * OnScrollMoved with it. At drag end, the last movement, clamped to ±m_fMaxMomentum, becomes
 * momentum that Update keeps raising each frame while decaying it. OnScrollStop fires once when
 * momentum reaches zero or StopScroll runs, and clicks, presses and new drags cancel momentum.
 * Start can override the friction and cap from the scroll configuration JSON.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollListener : MonoBehaviour,
	 IDragHandler, IPointerClickHandler,
	 IPointerDownHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Momentum removed per second: at the default 100, a capped momentum of 40 decays to zero in
    /// 0.4 s.
    /// </summary>
    protected float m_fMomentumFriction = 100.0f;
    protected float m_fScrollFriction = 1.0f;
	
	protected float m_fMaxMomentum = 40.0f;
	protected float m_fMomentum = 0f;
	
	/// <summary>
	/// Set only by subclass overrides of OnDragMovement; the empty base hook leaves it 0.
	/// </summary>
	protected float m_movement = 0;
	
	protected float m_fLastPos = 0f;
    protected float m_fScaleFactor;

	public event System.Action<float> OnScrollMoved;
	public event System.Action OnScrollStop;
	public event System.Action OnDragStart;
	public event System.Action OnDragStop;
	    
    protected bool m_isDragging = false;
    
    protected bool sendStop = false;
    
    private void Start()
    {
    	JSON conf = ConfigJSONReader.getScrollConfig();
    	
		if( conf != null )
		{
			object objectFound;
			
			if( conf.fields.TryGetValue( "momentumFriction", out objectFound ) )
			{
				// float.Parse follows the current culture and throws FormatException on text it
				// cannot parse.
				m_fMomentumFriction = float.Parse(objectFound.ToString());
			}
			
			if( conf.fields.TryGetValue( "scrollFriction", out objectFound ) )
			{
				m_fScrollFriction = float.Parse( objectFound.ToString() );
			}
			
			if( conf.fields.TryGetValue( "maxMomentum", out objectFound ) )
			{
				m_fMaxMomentum = float.Parse( objectFound.ToString() );
			}
		}
    }

    void Update()
    {
        if( m_fMomentum != 0 )
        {
			// Marks that movement was sent, so the first frame that finds momentum at zero raises
			// OnScrollStop exactly once.
			sendStop = true;
			OnScrollMoved( m_fMomentum );
        }
        else if( sendStop )
        {
        	if( OnScrollStop != null )
        	{
	        	OnScrollStop();
			}
	        sendStop = false;
        }

        if( m_fMomentum > 0 )
        {
        	// Movement is sent before decay, and the decay stops at zero: e.g. 40 with friction
        	// 100 and deltaTime 0.016 becomes 38.4.
        	m_fMomentum = Mathf.Max(0, m_fMomentum - Time.deltaTime * m_fMomentumFriction);
        }
        else if( m_fMomentum < 0 )
        {
        	m_fMomentum = Mathf.Min(0, m_fMomentum + Time.deltaTime * m_fMomentumFriction);
        }
    }

    public void OnPointerClick( PointerEventData eventData )
    {
        m_fMomentum = 0;
    }

    public void OnPointerDown( PointerEventData eventData )
    {
        m_fMomentum = 0;
    }

	public void OnDrag( PointerEventData data )
	{
		OnDragMovement (data);
		
		OnScrollMoved( m_movement );
    }
    
    public void OnBeginDrag( PointerEventData eventData )
    {
        m_fMomentum = 0;
        
        m_isDragging = true;
        
        if( OnDragStart != null )
        {
	        OnDragStart();
		}
    }

    public void OnEndDrag( PointerEventData eventData )
    {
        // The final drag delta becomes momentum: 55 with the default cap gives 40, and −12 stays
        // −12. Clearing m_movement makes GetVelocity report momentum from now on.
        m_fMomentum = Mathf.Clamp( m_movement, - m_fMaxMomentum, m_fMaxMomentum );
        
		m_movement = 0;
		m_fLastPos = 0;
		m_isDragging = false;
		
		if( OnDragStop != null )
		{
			OnDragStop();
		}
    }
    
    /// <summary>
    /// Returns the live drag movement while it is non-zero, otherwise the decaying momentum.
    /// </summary>
    public float GetVelocity()
    {
    	if( m_movement != 0 )
    	{
    		return m_movement;
		}
		else
		{
			return m_fMomentum;
		}
    }
    
    public void Stop()
	{
		m_fMomentum = 0;
	}
	
	public bool IsDragging()
	{
		return m_isDragging;
	}
	
	/// <summary>
	/// Raises OnScrollStop immediately and clears sendStop, so Update does not raise it a second
	/// time.
	/// </summary>
	protected void StopScroll()
	{
		m_fMomentum = 0;
		
		if( OnScrollStop != null )
		{
			OnScrollStop();
		}
		
		sendStop = false;
    }
    
    protected virtual void OnDragMovement( PointerEventData data )
	{
	}
	
}
