using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// ScrollListener for vertical scrolls: the vertical drag, in canvas units, is the movement.
/// </summary>
public class VerticalScrollListener : ScrollListener
{
	protected override void OnDragMovement(PointerEventData data)
	{
		if (m_fScaleFactor == 0)
		{
			Canvas canvas = GetComponentInParent<Canvas>();
			m_fScaleFactor = (canvas != null && canvas.scaleFactor > 0) ? canvas.scaleFactor : 1f;
		}

		m_movement = data.delta.y / m_fScaleFactor;
	}
}
