/*
 * Inspector references for one downloaded-content row: background, layout and fade group, icon
 * with its lazy loader, the progress fill, and the file-size label shown for finished downloads.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiskItemComponents : MonoBehaviour {
	[Header ("item")]
	public Image background;
   public LayoutElement itemLayoutElement;
   public RectTransform itemRect;
   public CanvasGroup itemCanvasGroup;

   [Header ("Icon")]
   public Image icon;
   public RectTransform iconRect;

   [Header ("Loading bar")]
   public Image loadingBar;

   [Header ("File size")]
   public GameObject fileSizeContainer;
   public Text fileSizeText;

   [Header ("Lazy loading")]
	public LazyloadingComponent lazyIcon;
}
