/*
 * Draws one activity tile from the state of its controller's activity: background color, type
 * icon, favorite and download buttons, gift cover, progress bar and offline overlay. RefreshUI is
 * the entry point and does nothing while the controller is not visible. Download progress runs as
 * a coroutine that polls the activity's resource batch each frame, then fades the bar out and
 * calls RefreshUI again. Deactivate stops that coroutine and finishes the gift fade tween, which
 * it finds by the id "Gift" plus the activity ID.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using Belsadex.Bravetor.Core.Audio;

public class ActivityItemView : MonoBehaviour
{
    #region CONSTANTS
    public const float WIDTH_SMALL = 267f;
    public const float WIDTH_MEDIUM = 413f;
    public const float WIDTH_BIG = 860f;
    #endregion

    [HideInInspector]
    public ActivityItemController controller;

    private Coroutine CO_ShowProgress;

    public void RefreshUI()
    {
        if (!controller.visible)
        {
            return;
        }

        bool hasInternetConnection = NetworkMgr.GetInstance().HasInternetConnection();
        controller.components.background.color = controller.activity.ColorBackground;

        RefreshStatusIcon();
        RefreshFavoriteButton();
        RefreshDownloadButton();
        RefreshGift();
        RefreshLoading();
        RefreshOfflineOverlay();
    }

    private void RefreshLoading()
    {
        ActivityInterface.DownloadStatus downloadStatus = controller.activity.downloadStatus;
        bool hasInternetConnection = NetworkMgr.GetInstance().HasInternetConnection();

        // Bar and spinner are hidden first, so only the DOWNLOADING case shows them again. The bar
        // itself reappears once the ShowProgress coroutine finds a batch.
        controller.components.loadingBar.gameObject.SetActive(false);
        controller.components.spinnerDownloading.SetActive(false);

        switch (downloadStatus) 
        {
            case ActivityInterface.DownloadStatus.READY:
                RemoveProgress();
                break;
            case ActivityInterface.DownloadStatus.DOWNLOADING:
                ShowProgress();
                controller.components.spinnerDownloading.SetActive(true);
                break;
        }
    }

    private void RefreshStatusIcon()
    {
        controller.components.statusImage.enabled = true;

        // ActivityVideoRaw activities get the video icon; every other activity gets the
        // interactable icon.
        if (controller.activity is ActivityVideoRaw)
        {
            controller.components.statusImage.sprite = controller.components.videoIcon;
        }
        else
        {
            controller.components.statusImage.sprite = controller.components.interactableIcon;
        }       
    }

    private void RefreshDownloadButton()
    {
        ActivityInterface.DownloadStatus downloadStatus = controller.activity.downloadStatus;
        bool hasInternetConnection = NetworkMgr.GetInstance().HasInternetConnection();

        // The button starts hidden. It becomes visible only for READY_FOR_STREAMING or TO_DOWNLOAD
        // while there is an internet connection.
        SetEnabled(controller.components.downloadButton, false);

        switch (downloadStatus)
        {
            case ActivityInterface.DownloadStatus.READY_FOR_STREAMING:
                SetEnabled(controller.components.downloadButton, hasInternetConnection);
                break;
            case ActivityInterface.DownloadStatus.TO_DOWNLOAD:
                SetEnabled(controller.components.downloadButton, hasInternetConnection);
                break;
        }
    }

    public void RefreshFavoriteButton()
    {
        // The favorite control is hidden while the tile is a gift. The filled icon shows whether
        // EducatorsModeController lists this activity ID as a favorite.
        SetEnabled(controller.components.favoriteNode, !IsGift());
        controller.components.favoriteFullIcon.enabled = UIMgr.GetInstance().GetController<EducatorsModeController>().IsFavorite(controller.activity.ID);
    }

    private void RefreshGift()
    {
        // The gift group is optional on the tile, hence the null check.
        if (controller.components.giftGroup != null)
        {
            SetEnabled(controller.components.giftGroup, IsGift());
        }
    }

    private void RefreshOfflineOverlay()
    {
        ActivityInterface.DownloadStatus downloadStatus = controller.activity.downloadStatus;
        bool hasInternetConnection = NetworkMgr.GetInstance().HasInternetConnection();

        // The overlay shows only when the activity is not downloaded and there is no connection,
        // so a downloaded activity never shows it.
        controller.components.offlineOverlay.enabled = !controller.activity.IsDownloaded() && !hasInternetConnection;
    }

    public void RemoveProgress(bool animated = false)
    {
        var bar = this.controller.components.loadingBar;
        // Does nothing when the bar is already hidden. The animated path tweens the fill to 0 over
        // 0.25 seconds and hides the bar at the end.
        if (bar.gameObject.activeInHierarchy)
        {
            if (animated)
            {
                DOTween.To(() => bar.fillAmount, x => bar.fillAmount = x, 0, 0.25f).OnComplete(() => bar.gameObject.SetActive(false));
            }
            else
            {
                bar.gameObject.SetActive(false);
            }
        }
    }

    public void ShowProgress()
    {
        // Unity cannot start a coroutine on an inactive object, so the method returns early. A
        // running progress coroutine is stopped first, so only one loop drives the bar.
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        } 

        if (this.CO_ShowProgress != null) 
        {
            this.StopCoroutine(this.CO_ShowProgress);
        }

        this.CO_ShowProgress = StartCoroutine(this.IE_ShowProgress());
    }

    private IEnumerator IE_ShowProgress()
    {
        ResourcesMgr.BatchObject batch = this.controller.activity.GetBatch();

        if (batch != null) 
        {
            var bar = this.controller.components.loadingBar;
            bar.gameObject.SetActive(true);
            // The fill shows the part still to load: progress 0.3 gives a fill of 0.7, so the bar
            // empties as the download advances.
            bar.fillAmount = 1f - batch.GetProgress();

            float velocity = 0f;
            while (!batch.IsDone()) 
            {
                // SmoothDamp with a one second smooth time eases the bar toward the target instead
                // of jumping on each update. The velocity value carries over between frames.
                bar.fillAmount = Mathf.SmoothDamp(bar.fillAmount, 1f - batch.GetProgress(), ref velocity, 1f);
                yield return null;
            }

            // A canceled batch refreshes the tile at once. A finished one first tweens the fill to
            // 0 over 0.25 seconds, then hides the bar and refreshes.
            if (batch.IsCanceled())
            {
                this.RefreshUI();
            }
            else
            {
                DOTween.To(() => bar.fillAmount, x => bar.fillAmount = x, 0, 0.25f).OnComplete(() =>
                {
                    bar.gameObject.SetActive(false);                    
                    this.RefreshUI();
                });
            }            
        }        
    }

    public void Deactivate()
    {
        if (this.CO_ShowProgress != null)
        {
            this.StopCoroutine(this.CO_ShowProgress);
        }

        if (controller.activity != null)
        {
            // Kill with complete set to true finishes the gift fade instead of leaving it halfway.
            DOTween.Kill("Gift" + controller.activity.ID, true);
        }
    }

    public void AddFavorite()
    {
        //VFX
        ActivityInterface model = controller.activity;
        GameObject particlePivot = controller.components.favoriteParticlesNode;
        GameObject favoritesParticles = Instantiate(Resources.Load<GameObject>("Interface/Home/Activities/Favorites Particles"));

        // The particles are placed at the pivot's x and y at z 90 and destroyed after two seconds.
        favoritesParticles.transform.position = new Vector3(particlePivot.transform.position.x, particlePivot.transform.position.y, 90f);
        StartCoroutine(DestroyWithDelay(favoritesParticles, 2f));

        //Audio
        AudioSetup sound = AudioEngine.Sound("Home/Gift", "Gift");
        sound.Play(true);
    }

    public void OpenGift()
    {
        //Analytics
        ActivityInterface model = controller.activity;
        Belsadex.Bravetor.Analytics.Events.Home.SendActivityOpenGift(model.ID, model.Type, model._categoryManager.Name, model._categoryManager._topicManager.ID, model.Partner);

        CanvasGroup giftGroup = controller.components.giftGroup;

        //VFX 
        GameObject giftParticles = Instantiate(Resources.Load<GameObject>("Interface/Home/Activities/Gift Particles"));

        giftParticles.transform.position = new Vector3(giftGroup.transform.position.x, giftGroup.transform.position.y, 90f);

        //Start
        DOTween.To(() => giftGroup.alpha, x => giftGroup.alpha = x, 0, 1f).SetId("Gift" + controller.activity.ID).OnComplete(() =>
        {
            giftGroup.gameObject.SetActive(false);
            controller.view.RefreshUI();

            StartCoroutine(DestroyWithDelay(giftParticles, 5f));
        });

        //Audio
        AudioSetup sound = AudioEngine.Sound("Home/Gift", "Gift");
        sound.Play(true);
        RefreshUI();
    }

    public void OnDownload()
    {

    }

    private IEnumerator DestroyWithDelay(GameObject particleObject, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(particleObject);
    }

    private void SetEnabled(CanvasGroup target, bool enabled)
    {
        // Sets alpha and interactable together, so the group vanishes without deactivating its
        // GameObject. blocksRaycasts is left unchanged.
        if (enabled)
        {
            target.alpha = 1;
            target.interactable = true;
        }
        else
        {
            target.alpha = 0;
            target.interactable = false;
        }
    }

    private bool IsGift()
    {
        // A tile counts as a gift only for activities flagged NEW whose gift has not been
        // given yet.
        return controller.activity.timeStatus == ActivityInterface.TimeStatus.NEW
               && !controller.activity.GiftGiven;
    }
}
