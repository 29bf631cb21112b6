/*
 * Holds a category tile's title text and canvas group for its controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryItemComponents : MonoBehaviour
{
    public Text title;
    public CanvasGroup canvasGroup;
}
