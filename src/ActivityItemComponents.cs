/*
 * Holds the inspector-assigned parts of one activity tile, which ActivityItemController and its
 * view read and toggle: images, layout, canvas group, button, lazy icon loader, and the gift,
 * favourite, download, spinner and offline nodes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ActivityItemComponents : MonoBehaviour
{
    public Image background;
    public Image icon;
    public LayoutElement itemLayoutElement;
    public RectTransform itemRect;
    /// <summary>
    /// Alpha, interactable and blocksRaycasts are set by the controller's pool and visibility
    /// callbacks.
    /// </summary>
    public CanvasGroup canvasGroup;
    public Button button;
    public LazyloadingComponent lazyIcon;
    public Image loadingBar;

    [Header("Gift")]
    public CanvasGroup giftGroup;

    [Header("Type")]
    public Image statusImage;

    [Header("Favorite")]
    public Image favoriteFullIcon;
    public CanvasGroup favoriteNode;
    public GameObject favoriteParticlesNode;

    [Header("Icons")]
    public Sprite interactableIcon;
    public Sprite videoIcon;

    [Header("Spinner download")]
    public GameObject spinnerDownloading;

    [Header("Download")]
    public CanvasGroup downloadButton;

    [Header("Offline")]
    public Image offlineOverlay;
}
