/*
 * Drives a disk management screen, loaded as an additive scene, that lists downloaded or
 * downloading activities as items grouped into games, videos and playlists. The static Open and
 * Close load and unload the scene, register the back handler and report enter and exit with the
 * stored event source. On Start, Init collects every activity from the app's topics, refreshes
 * their download status, creates an item for each one that may be shown, and then RefreshUI
 * toggles the category containers. Deleting goes through OpenDialog, which stores the selected
 * item and a callback that CloseDialog later uses. Delete-all cancels or deletes each downloaded
 * activity and then clears the items in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using static Belsadex.Bravetor.Analytics.Events;
using Belsadex.Bravetor.Core.Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DiskMgrController : MonoBehaviour {
    [Header("Scripts")]
    public DiskMgrComponents components;
    public DiskMgrActions actions;
    
    public delegate void OnCreateDelegate();
    /// <summary>
    /// Raised at the end of Open, right after the scene load is requested; Unity finishes a
    /// LoadScene call in the next frame, so listeners run before the scene's objects exist.
    /// </summary>
    public static event OnCreateDelegate OnCreate;
    
    public delegate void OnDestroyDelegate();
    /// <summary>
    /// Raised at the end of Close, after the scene unload call.
    /// </summary>
    public static event OnDestroyDelegate OnDestroy;
    
    /// <summary>
    /// Every activity from all topics, rebuilt by Reset plus GetAllActivities in both Init and
    /// Refresh.
    /// </summary>
    private List<ActivityInterface> activities = new List<ActivityInterface>();
    /// <summary>
    /// Activities that got an item in CreateItem; DeleteAllContent walks this list to cancel or
    /// delete their downloads, and UpdateItems uses it to tell which activities already have an
    /// item.
    /// </summary>
    private List<ActivityInterface> downloadedActivities = new List<ActivityInterface>();
    /// <summary>
    /// All live item controllers; an item also sits in one category list when its activity matched
    /// one of the three category types.
    /// </summary>
    private List<DiskItemController> items = new List<DiskItemController>();
    /// <summary>
    /// Kept so that a second delete-all stops the running transition before it starts a new one.
    /// </summary>
    private Coroutine deleteAllContent_transition;
    /// <summary>
    /// Set by OpenDialog and read by CloseDialog; it stays null for DELETE_ALL, and DeleteItem
    /// ignores a null item.
    /// </summary>
    private DiskItemController selectedItem;
    private System.Action<bool> dialogCallback;
    /// <summary>
    /// Static because Close is static; it lets the exit event carry the same source as the enter
    /// event.
    /// </summary>
    private static string eventSource;
    
    public static void Open(string eventSource)
    {
        // Close is registered as the back handler, so the back action unloads this screen.
        AppController.AddBack(Close);
        DiskMgrController.eventSource = eventSource;
        SceneManager.LoadScene("DiskManagement", LoadSceneMode.Additive);
        DiskManagement.SendDiskManagementEnter(eventSource);
      

        if(OnCreate != null)
            OnCreate();
    }

    public static void Close()
    {
        AppController.RemoveBack(Close);
        // Turns back on the For Parents rendering that Init switched off.
        ForParentsController forParentsController = UIMgr.GetInstance().GetController<ForParentsController>();
        if (forParentsController != null)
        {
            forParentsController.view.EnableRender();
        }
        AudioEngine.Sound("ForParents/Button", "Button").SetFormat(AudioFormat.aif).Play();
        AppController.RemoveBack(Close);
        DiskManagement.SendDiskManagementExit(eventSource);
        SceneManager.UnloadScene("DiskManagement");
        if (OnDestroy != null)
            OnDestroy();
    }

    public enum DialogType
    {
        DELETE_ITEM,
        CANCEL_ITEM,
        DELETE_ALL
    }

    public void DeleteAllContent()
    {
        // The deletion runs only when the dialog result is true; a false result does nothing.
        OpenDialog(DialogType.DELETE_ALL, (result) =>
        {
            if (result == true)
            {
                for (int i = 0; i < downloadedActivities.Count; i++)
                {
                    // A download still in progress is cancelled and its status is set back to
                    // TO_DOWNLOAD. A finished one is deleted only if both CanDelete and
                    // IsDownloadable hold; any other activity is left alone.
                    if (downloadedActivities[i].IsDownloading())
                    {
                        downloadedActivities[i].GetBatchAll().Cancel();
                        downloadedActivities[i].downloadStatus = ActivityInterface.DownloadStatus.TO_DOWNLOAD;
                    }
                    else if (downloadedActivities[i].CanDelete() && downloadedActivities[i].IsDownloadable())
                        downloadedActivities[i].GetBatchAll().Delete();
                }
                if (deleteAllContent_transition != null)
                    StopCoroutine(deleteAllContent_transition);
                deleteAllContent_transition = StartCoroutine(DeleteAllContent_Transition());
            }
        });
    }

    private IEnumerator DeleteAllContent_Transition()
    {
        // Walking backwards keeps the indices valid, because DeleteItem removes each entry from
        // items as the loop goes.
        for (int i = items.Count - 1; i >= 0; i--)
        {
            items[i].Kill(true);
            DeleteItem(items[i]);
        }

        // These clears empty the lists whatever the loop left, so RefreshUI below sees zero items
        // and shows the empty state.
        items.Clear();
        components.itemCategories.games.items.Clear();
        components.itemCategories.videos.items.Clear();
        components.itemCategories.playlists.items.Clear();

        // RefreshUI waits one second of scaled time after the items are killed.
        yield return new WaitForSeconds(1);
        RefreshUI();
    }

    public void OpenDialog(DialogType type, System.Action<bool> callback, DiskItemController item = null)
    {
        // A null item is allowed, as DELETE_ALL passes none; the dialog icons then keep whatever
        // sprite they already had.
        selectedItem = item;
        dialogCallback = callback;
        if (item != null)
        {
            components.dialog.iconForDelete.sprite = item.components.icon.sprite;
            components.dialog.iconForCancel.sprite = item.components.icon.sprite;
        }
        
        // Exactly one of the three dialog cases is active, chosen by type.
        components.dialog.caseDeleteItem.SetActive(type == DialogType.DELETE_ITEM);
        components.dialog.caseDeleteAll.SetActive(type == DialogType.DELETE_ALL);
        components.dialog.caseCancelItem.SetActive(type == DialogType.CANCEL_ITEM);
        
        CanvasGroup canvasGroup = components.dialog.canvasGroup;
        canvasGroup.gameObject.SetActive(true);
        // Alpha starts at 0 and fades to 1 over 0.25 s; CloseDialog fades it back out.
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1.0f, 0.25f);
    }

    public void CloseDialog(bool result)
    {
        
        // The dialog is deactivated only when the 0.25 s fade-out completes, while the deletion
        // and the callback below run at once.
        components.dialog.canvasGroup.DOFade(0, 0.25f).OnComplete(delegate
        {
            components.dialog.canvasGroup.gameObject.SetActive(false);
        });

        // With a true result the selected item leaves the lists before the callback runs; for
        // DELETE_ALL selectedItem is null and DeleteItem skips it.
        if (result == true)
            DeleteItem(selectedItem);

        if (dialogCallback != null)
            dialogCallback(result);
    }



    /// <summary>
    /// Awake runs before any Start, so actions has its controller before Init runs or any button is
    /// clicked.
    /// </summary>
    private void Awake()
    {
        // Setup
        Setup();
    }

    private void Start()
    {
        // Init
        Init();
    }

    private void Setup()
    {
        actions.controller = this;
    }

    private void Init()
    {
        // Rendering of the For Parents view is turned off while this screen is open; Close turns
        // it back on.
        ForParentsController forParentsController =
            UIMgr.GetInstance().GetController<ForParentsController>();
        if (forParentsController != null)
        {
            forParentsController.view.DisableRender();
        }

        components.dialog.canvasGroup.gameObject.SetActive(false);

        // Reset runs first so that the activity lists are empty before they are filled again.
        Reset();

        activities.AddRange(GetAllActivities());
        UpdateActivitiesDownloadStatus(activities);

        for (int i = 0; i < activities.Count; i++) // Create items
        {
            CreateItem(activities[i]);
        }

        RefreshUI();
    }

    /// <summary>
    /// Rebuilds the activity lists, then UpdateItems compares them with the existing items instead
    /// of creating every item again.
    /// </summary>
    private void Refresh()
    {
        Reset();

        activities.AddRange(GetAllActivities());
        UpdateActivitiesDownloadStatus(activities);

        UpdateItems();

        RefreshUI();
    }

    private void CreateItem(ActivityInterface activity)
    {
        // An activity is shown if it is downloading, or if it is downloadable and already
        // downloaded, and it is not Hidden; for example, a downloaded but Hidden activity gets no
        // item.
        bool canShow =
            (activity.IsDownloading() || (activity.IsDownloadable() && activity.IsDownloaded(false))) &&
            !activity.Hidden;
        if (canShow)
        {
            GameObject newGO = Instantiate(components.itemPrefab);
            DiskItemController newItem = newGO.GetComponent<DiskItemController>();
            newGO.name = activity.Name;

            // An activity of none of the three types keeps parent null, so SetParent puts the item
            // at the scene root and no category counts it.
            Transform parent = null;

            if (activity is ActivityWithBundle)
            {
                parent = components.itemCategories.games.list;
                components.itemCategories.games.items.Add(newItem);
            }
            else if (activity is ActivityVideoRaw)
            {
                parent = components.itemCategories.videos.list;
                components.itemCategories.videos.items.Add(newItem);
            }
            else if (activity is ActivityPlaylist)
            {
                parent = components.itemCategories.playlists.list;
                components.itemCategories.playlists.items.Add(newItem);
            }

            newGO.transform.SetParent(parent, false);
            newItem.Init(activity, this);
            items.Add(newItem);
            // Recording the activity here lets UpdateItems skip it next time and lets
            // DeleteAllContent act on it.
            downloadedActivities.Add(activity);
            components.scrollNotifyVisible.AddChild(newItem);
        }
    }

    private void DeleteItem(ActivityInterface activity)
    {
        // Matches by ID rather than by reference, and only the first match is removed.
        DiskItemController foundItem = items.Find(delegate(DiskItemController item)
        {
            return item.activity.ID == activity.ID;
        });
        if (foundItem != null)
            DeleteItem(foundItem);
    }

    private void DeleteItem(DiskItemController item)
    {
        if (item != null)
        {
            // The item is removed from the first category that holds it; its GameObject is not
            // destroyed here.
            if (components.itemCategories.games.items.Contains(item))
            {
                components.itemCategories.games.items.Remove(item);
            }
            else if (components.itemCategories.videos.items.Contains(item))
            {
                components.itemCategories.videos.items.Remove(item);
            }
            else if (components.itemCategories.playlists.items.Contains(item))
            {
                components.itemCategories.playlists.items.Remove(item);
            }

            items.Remove(item);
            components.scrollNotifyVisible.RemoveChild(item);
        }
    }

    private void UpdateItems()
    {
        // Creates an item for each activity that is not yet in downloadedActivities.
        for (int i = 0; i < activities.Count; i++) // Creating items
        {
            if (!downloadedActivities.Contains(activities[i]))
            {
                CreateItem(activities[i]);
            }
        }

        // Removes the item of each downloaded activity that is no longer among all activities.
        for (int i = 0; i < downloadedActivities.Count; i++) // Deleting items
        {
            if (!activities.Contains(downloadedActivities[i]))
            {
                DeleteItem(downloadedActivities[i]);
            }
        }
    }

    /// <summary>
    /// Empties both activity lists but keeps items; each item gets Kill(false).
    /// </summary>
    private void Reset()
    {
        activities.Clear();
        downloadedActivities.Clear();

        for (int i = 0; i < items.Count; i++)
        {
            items[i].Kill(false);
        }
    }

    private List<ActivityInterface> GetAllActivities()
    {
        List<ActivityInterface> activities = new List<ActivityInterface>();
        // Activities are joined topic by topic, in the order of _topics.
        List<TopicMgr> topics = AppController.GetInstance()._topics;

        for (int i = 0; i < topics.Count; i++)
        {
            activities.AddRange(topics[i].GetAllActivities());
        }

        return activities;
    }

    private void UpdateActivitiesDownloadStatus(List<ActivityInterface> activities)
    {
        for (int i = 0; i < activities.Count; i++)
        {
            activities[i].UpdateDownloadStatus();
        }
    }

    /// <summary>
    /// Each category container shows only when its list is not empty; noItems and the delete-all
    /// button are opposites, both keyed on the total item count.
    /// </summary>
    public void RefreshUI()
    {
        DiskMgrComponents.ItemCategories itemCategories = components.itemCategories;

        itemCategories.games.container.SetActive(itemCategories.games.items.Count > 0);
        itemCategories.videos.container.SetActive(itemCategories.videos.items.Count > 0);
        itemCategories.playlists.container.SetActive(itemCategories.playlists.items.Count > 0);

        components.noItems.SetActive(items.Count == 0);
        components.deleteAllButton.SetActive(items.Count > 0);
    }
}
