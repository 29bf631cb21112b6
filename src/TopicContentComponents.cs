/*
 * Holds the scene references that a topic content panel's controller reads in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopicContentComponents : MonoBehaviour
{
	public Image background;
	public Image backgroundTile;
	public CanvasGroup canvasGroup;
	public LazyloadingComponent lazyTile;
    public ScrollRect scroll;
    public ScrollNotifyVisible scrollNotifyVisible;
    public Transform categoriesParent;
}
