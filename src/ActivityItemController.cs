/*
 * Controls one activity tile on the educators home screen. In Awake it binds itself to the
 * ActivityItemView, ActivityItemComponents and ActivityItemActions scripts on its GameObject, and
 * it turns taps into opening a gift, reward or paywall prompts, a download, or entering the
 * activity. A tile is set up either by Init, which subscribes the view to the activity's download
 * event, or by the pool through Activate and Deactivate, which rebind the activity and show or
 * hide the tile. Favourite taps toggle the activity ID in EducatorsModeController's list. The
 * visibility callbacks refresh the download state and icon loading, or hide the tile's canvas
 * group.
 */
using Ionic.Zip;
using System.Collections.Generic;
using UnityEngine;
using Belsadex.Bravetor.Analytics;

public class ActivityItemController : IPooleableObject, ScrollNotifyVisible.ScrollChild
{
	// INSPECTOR VARS
	[HideInInspector]
	public ActivityItemView view;
	[HideInInspector]
	public ActivityItemComponents components;
	[HideInInspector]
	public ActivityItemActions actions;
	// PUBLIC VARS
	[HideInInspector]
	public CategoryItemController categoryItem;
	/// <summary>
	/// Set by Init or Activate, and null until one of them runs, which Enable checks before using
	/// it.
	/// </summary>
	public ActivityInterface activity;
	/// <summary>
	/// True from Activate or Enable until Deactivate or Disable.
	/// </summary>
	[HideInInspector]
	public bool visible;
	// PRIVATE VARS
	// INIT
	private void Awake()
	{
		this.Setup();
	}

	/// <summary>
	/// The three scripts must sit on the same GameObject, and the back-references let the view and
	/// the button callbacks reach this controller.
	/// </summary>
	private void Setup()
	{
		this.view = base.GetComponent<ActivityItemView>();
		this.components = base.GetComponent<ActivityItemComponents>();
		this.actions = base.GetComponent<ActivityItemActions>();

		this.view.controller = this;
		this.actions.controller = this;
	}

	// LIFE STYLE
	private void OnDestroy()
	{
		// Init subscribed the view to this activity's download event, and removing it here stops
		// the activity from calling a destroyed view.
		if (this.activity != null)
		{
			activity.OnDownload -= view.OnDownload;
		}
	}

	public override void Activate(PoolMgr.ParamsObject paramsObj)
	{
		visible = true;

		// Cleans the previous icon before rebinding, so a reused tile does not show the old
		// activity's image.
		components.lazyIcon.Clean();

		// The pool parameters must carry an ActivityInterface under "Activity"; any other type
		// throws InvalidCastException at this cast.
		ActivityInterface activityInterface = (ActivityInterface)paramsObj.GetParam("Activity");
		this.activity = activityInterface;

		components.lazyIcon.Setup (activity.IconURL, components.icon);
		components.lazyIcon.Load();

		// Undoes the hidden, non-interactable state that Deactivate left on the pooled tile.
		components.canvasGroup.interactable = true;
		components.canvasGroup.alpha = 1;

		this.RefreshUI();
	}

	public override void Deactivate()
	{
		visible = false;
		base.Deactivate();		

		components.canvasGroup.interactable = false;
		components.canvasGroup.alpha = 0;

		components.lazyIcon.Clean();

		this.view.Deactivate();
	}

	// PUBLIC METHODS

	public void Init(ActivityInterface activity, CategoryItemController categoryItem)
	{
		this.activity = activity;
		this.categoryItem = categoryItem;

		// Subscribe
		activity.OnDownload += view.OnDownload;

		components.lazyIcon.Setup(activity.IconURL, components.icon);

        // Download status is brought up to date before the first view refresh.
        activity.UpdateDownloadStatus();

		view.RefreshUI();
	}

	public void OnFavoriteClick()
	{
        EducatorsModeController controller = UIMgr.GetInstance().GetController<EducatorsModeController>();

		// Favourite state lives only in EducatorsModeController, so the tile asks it each time
		// instead of keeping its own flag.
		bool isFavorite = controller.IsFavorite(activity.ID);
		if (isFavorite)
		{
                controller.RemoveFavorite(activity.ID);
                Events.Favorites.SendFavoriteActivityRemoved(activity.ID, activity.Partner);
                // On removal the whole home screen is refreshed through the IHome controller.
                UIMgr.GetInstance().GetController<IHome>().RefreshUI();
		}
		else
		{
                // Passing this tile lets the controller animate the tile's icon toward the
                // favourites button.
                controller.AddFavorite(this);
			view.AddFavorite();

                Events.Favorites.SendFavoriteActivityAdded(activity.ID, activity.Partner);
		}

		view.RefreshFavoriteButton ();
	}

	public void Run()
	{
		// The checks below run in order and the first match wins.
		bool activityPlayable = UIMgr.GetInstance().GetController<IHome>().IsActivityPlayable(activity);

		bool activityGift = (this.activity.timeStatus == ActivityInterface.TimeStatus.NEW && !activity.GiftGiven);
		// True when there is no internet connection, so each !networkConnection test below means
		// the device is online.
		bool networkConnection = !NetworkMgr.GetInstance().HasInternetConnection();

		// Example: a NEW activity whose gift was not given only opens the gift, and since OpenGift
		// sets GiftGiven, the next tap reaches the later branches.
		if (activityGift)
		{
            this.OpenGift();
		}
		else if (!activityPlayable && !networkConnection)
		{
                // Not playable and online: a rate-us reward is tried first, then a referral, and
                // the paywall opens only if both fail.
                Events.SetContextParam(Events.Context.Rate_Us_Reward, Events.Parameter.Feature, 
				"activity");

			bool rateUsSuccess = false;
			bool referralSuccess = false;

			rateUsSuccess = RateUsRewardController.TryCreate();

			if (!rateUsSuccess)
			{
				referralSuccess = ReferralController.TryCreate("launcher", "activity");
			}

			if (!referralSuccess && !rateUsSuccess)
			{
					PaywallManager.ShowPaywall("launcher", "activity", activity.ID, true, activity.Partner);
			}
		}
		else if (this.activity.downloadStatus == ActivityInterface.DownloadStatus.TO_DOWNLOAD)
		{
			// Está por descargar
			if(!networkConnection)
			{
				// When online, the download starts and the activity is entered at once; when
				// offline, the tap does nothing.
				this.activity.Download();
				this.activity.EnterActivity(false);
				this.view.RefreshUI();
			}
		}
		else if (this.activity.downloadStatus == ActivityInterface.DownloadStatus.READY)
		{
			// A downloaded activity opens whatever the connection state.
			this.activity.EnterActivity(false);
		}
		else if (this.activity.downloadStatus == ActivityInterface.DownloadStatus.READY_FOR_STREAMING)
		{
			// Está listo para descargar y para ver
			if (!networkConnection)
			{
				this.activity.EnterActivity(false);
			}
		}
	}

	public void Download()
	{
        // The analytics call reads the activity's category and that category's topic, so both must
        // be set.
        Events.Home.SendActivityDownload(activity.ID,activity.Type,activity._categoryManager.Name,activity._categoryManager._topicManager.ID, false, activity.Partner);
        activity.Download();
        view.RefreshUI();
   }
		
	public void Enable()
	{
		visible = true;

		if (activity != null)
		{
			// Skipped while no activity is bound; the icon loader is enabled either way.
			activity.UpdateDownloadStatus();
			view.RefreshUI();
		}

		components.lazyIcon.Enable();
	}

	public void Disable()
	{
		visible = false;
		// Hides the download spinner and pauses icon loading while the tile is off screen.
		components.spinnerDownloading.SetActive(false);

		components.lazyIcon.Disable();
	}
		
	public void RefreshUI()
	{
		activity.UpdateDownloadStatus();
		components.lazyIcon.RefreshUI();
		view.RefreshUI();
	}

	public bool IsOldPurchaseGift()
	{
		// True only when the old-purchase key exists and the activity ID is listed in the
		// "activities" array of the oldPurchaseLessons feature; with the key present but the ID
		// missing, the result is false.
		bool oldPurchase = PlayerPrefs.HasKey(RalrezoIAP.PLAYERPREFS_KEY_OLD_PURCHASE);
		if (oldPurchase)
		{
			string[] activities = ConfigJSONReader.getFeature("oldPurchaseLessons").ToArray<string>("activities");
			List <string> listActivities = new List<string> (activities);
			oldPurchase &= listActivities.Contains (activity.ID);
		}
		return oldPurchase;
	}

	public void OnInvisible ()
	{
		// Only alpha and raycast blocking change here; interactable stays as Activate or
		// Deactivate left it.
		components.canvasGroup.alpha = 0;
		components.canvasGroup.blocksRaycasts = false;
	}

	public void OnVisible ()
	{
		components.canvasGroup.alpha = 1;
		components.canvasGroup.blocksRaycasts = true;
	}
    public RectTransform GetRectTransform()
    {
        return components.itemRect;
    }
    private void OpenGift()
    {
        // Marked as given before the view animates, so Run's gift branch fires once per activity.
        this.activity.GiftGiven = true;
        this.view.OpenGift();
    }
}
