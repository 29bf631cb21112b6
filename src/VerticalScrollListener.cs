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
			m_fScaleFactor = GetComponentInParent<Canvas>().scaleFactor;
		}

		m_movement = data.delta.y / m_fScaleFactor;
	}
}
