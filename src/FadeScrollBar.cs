/*
 * Reads the scrollbar handle's Image colour at Start, then fades the handle to clear over 0.2 s
 * when a drag ends and back to that colour over 0.2 s when a drag begins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class FadeScrollBar : MonoBehaviour, IEndDragHandler, IBeginDragHandler
{
    public Scrollbar scrollbarToFade;
    private Color originalColor;
    private Image handleSprite;

    void Start()
    {
        handleSprite = scrollbarToFade.handleRect.GetComponent<Image>();
        originalColor = handleSprite.color;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        handleSprite.DOColor(originalColor, 0.2f);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        handleSprite.DOColor(Color.clear, 0.2f);
    }
}
