/*
 * Holds a topic list item's icon, rects and canvas group.
 */
using UnityEngine;

public class TopicItemComponents : MonoBehaviour
{
    public UnityEngine.UI.Image icon;
    public RectTransform itemRect;
    public RectTransform iconRect;
    public CanvasGroup canvasGroup;

}
