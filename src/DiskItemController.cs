/*
 * One row in the storage manager for an activity's downloaded or downloading content. Init takes
 * the activity and the manager, colours the row, starts the lazy icon and sets the progress fill,
 * then either shows the size or starts tracking progress. Delete taps open the manager's dialog,
 * asking to cancel while downloading and to delete otherwise. Either confirmation fades the row
 * out, destroys it and asks the manager to refresh. The scroll view hides rows that are off screen
 * through the ScrollChild methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DiskItemController : MonoBehaviour, ScrollNotifyVisible.ScrollChild {
   [HideInInspector]
   public DiskItemComponents components;

   [HideInInspector]
   public DiskItemActions actions;

   [HideInInspector]
   public ActivityInterface activity;

   [HideInInspector]
   public DiskMgrController diskMgr;

   private Coroutine m_co_progress;
   /// <summary>
   /// Set once deletion starts, so a second tap during the 0.5 s fade opens no new dialog.
   /// </summary>
   private bool m_isDeleting;

   private void Awake () {
      Setup ();
   }

   private void Setup () {
      components = GetComponent<DiskItemComponents> ();
      actions = GetComponent<DiskItemActions> ();
      actions.controller = this;

      m_isDeleting = false;
   }

   public void Init (ActivityInterface activity, DiskMgrController diskMgr) {
      this.activity = activity;
      this.diskMgr = diskMgr;

      components.background.color = activity.ColorBackground;
      // The icon stays clear until the lazy loader sets it.
      components.icon.color = Color.clear;

      components.lazyIcon.Setup (activity.IconURL, components.icon);
      components.lazyIcon.Enable ();

      SetupLoadingBar();
      RefreshUI();
   }

   public void Kill (bool animated = false) {
      if (animated) {
         components.itemCanvasGroup.DOFade (0.0f, 0.5f).OnComplete (() => {
            _Kill ();
         });
      } else {
         _Kill ();
      }
   }

   private void _Kill () {
      Destroy (gameObject);
      diskMgr.RefreshUI ();
   }

   public void DeleteItem () {
      if (activity.IsDownloading ()) {
         diskMgr.OpenDialog (DiskMgrController.DialogType.CANCEL_ITEM, (success) => {
            if (success) {
               // Checked again because the download may finish while the dialog is open.
               if (activity.IsDownloading ()) {
                  CancelDownload ();
               }
            }
         }, this);
      } else if (!m_isDeleting) {
         diskMgr.OpenDialog (DiskMgrController.DialogType.DELETE_ITEM, (success) => {
            if (success) {
               DeleteDiskContent ();
            }
         }, this);
      }
   }

   public void DeleteDiskContent () {
      m_isDeleting = true;
      activity.GetBatchAll ().Delete ();
	  Kill (true);
   }

   public void CancelDownload () {
		activity.GetBatch ().Cancel ();
		activity.downloadStatus = ActivityInterface.DownloadStatus.TO_DOWNLOAD;
		Kill (true);
   }

	private void RefreshUI () {
      UpdateIconWidth ();

      if (activity.IsDownloaded (false)) {
         var batch = activity.GetBatch ();
         components.fileSizeText.text = string.Format ("{0} MB", batch.GetSizeInMB ());
         components.fileSizeContainer.SetActive (true);
      } else {
         components.fileSizeContainer.SetActive (false);
      }

      if (activity.IsDownloading ()) {
         ShowProgressBar ();
      }
   }

   private void UpdateIconWidth () {
      // Other ButtonSize values leave the icon size unchanged.
      switch (activity.ButtonSize) {
         case "small":
            components.iconRect.sizeDelta = new Vector2 (267.0f, 0.0f);
            break;
         case "medium":
            components.iconRect.sizeDelta = new Vector2 (413.0f, 0.0f);
            break;
         case "big":
            components.iconRect.sizeDelta = new Vector2 (860.0f, 0.0f);
            break;
      }
   }

   private void SetupLoadingBar () {
      if (activity.IsDownloading ()) {
         // The fill shows what remains: a progress of 0.3 gives 0.7.
         components.loadingBar.fillAmount = 1.0f - activity.GetProgress ();
      } else {
         components.loadingBar.fillAmount = 0.0f;
      }
   }

   private void ShowProgressBar () {
      // Stopping the previous coroutine keeps two of them from writing the fill at once.
      if (m_co_progress != null) {
         StopCoroutine (m_co_progress);
      }
      m_co_progress = StartCoroutine (UpdateLoadingBar ());
   }

   private IEnumerator UpdateLoadingBar () {
      var t = 0.0f;
      while (activity.IsDownloading ()) {
         // SmoothDamp eases toward the remaining fraction with about one second of lag, and t
         // carries its velocity between frames.
         components.loadingBar.fillAmount = Mathf.SmoothDamp (components.loadingBar.fillAmount, 1.0f - activity.GetProgress (), ref t, 1.0f);
         yield return null;
      }

      // Once the download ends, the bar tweens to empty over 0.25 s and RefreshUI then shows the
      // file size.
      DOTween.To (() => components.loadingBar.fillAmount, x => components.loadingBar.fillAmount = x, 0.0f, 0.25f);

		RefreshUI();
   }

   #region ScrollNotifyVisible.ScrollChild implementation

   public void OnInvisible () {
      // Hidden rows are transparent and ignore taps.
      components.itemCanvasGroup.alpha = 0.0f;
      components.itemCanvasGroup.blocksRaycasts = false;
   }

   public void OnVisible () {
      components.itemCanvasGroup.alpha = 1.0f;
      components.itemCanvasGroup.blocksRaycasts = true;
   }

   public RectTransform GetRectTransform () {
      return components.itemRect;
   }

   #endregion
}
