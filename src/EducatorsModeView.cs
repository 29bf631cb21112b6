/*
 * Draws and animates the educators home screen for EducatorsModeController, reaching every scene
 * object through controller.components, so the controller must be assigned before any call. It
 * creates one topic item per app topic, moves the topic scroll snap with DOTween tweens under the
 * id "scrollTransition", sets the top bar title, switches between the content and favourites
 * panels, and forwards favourite adds and removes to the favourites scroll. Animated topic moves
 * disable the snap while tweening, and OnScrollTransitionComplete enables it again and shows the
 * selection marker.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EducatorsModeView : MonoBehaviour
{
    // PUBLIC VARS
    [HideInInspector]
    public EducatorsModeController controller;

    // PRIVATE VARS
    private Dictionary<string, GameObject> m_favoritesActivities;
    private Dictionary<CategoryMgr, GameObject> m_favoritesCategories;
    private Dictionary<CategoryMgr, List<string>> m_favoritesPerCategories;

    // OVERRIDE METHODS
    public void EnableRender()
    {
        // Called from ForParentsController's close event, with DisableRender called from its show
        // event, so the home canvas stops rendering while the parents screen is open.
        controller.components.homeCanvas.enabled = true;
    }

    public void DisableRender()
    {
        controller.components.homeCanvas.enabled = false;
    }

    // PUBLIC METHODS
    public void DoScrollAnimation()
    {
    }

    public void DrawTopics()
    {
        // The offline image shows when NetworkMgr reports no internet connection, and RefreshUI
        // repeats this check.
        controller.components.offlineImage.SetActive(!NetworkMgr.GetInstance().HasInternetConnection());

        List<TopicMgr> topics = AppController.GetInstance()._topics;

        for (int i = 0; i < topics.Count; i++)
        {
            GameObject topicItem = GameObject.Instantiate(controller.components.topicPrefab);
            // worldPositionStays false keeps the prefab's local layout under topicsParent.
            topicItem.transform.SetParent(controller.components.topicsParent, false);

            TopicItemController topicItemController = topicItem.GetComponent<TopicItemController>();
            topicItemController.Init(topics[i]);

            // Items are added in topic order, so topicItems index i matches AppController topic i.
            controller.AddTopicItem(topicItemController);

            topicItem.name = "Topic - " + topicItemController.topic.Name;
        }
    }

    public void MoveTopicScroll(int index, bool animated = true, bool force = false)
    {
        ScrollSnap snap = controller.components.topicScrollSnap;
        int currentPage = snap.GetCurrentPage();

        // Does nothing when the snap already shows that page, unless force is set.
        if (currentPage != index || force)
        {
            float valueToGo = snap.GetNormalizedValueFromPage(index);
            float scrollValue = snap.GetScrollNormalizedPosition();

            // Killing any running transition by its id stops two tweens from writing the scroll
            // position at once.
            DOTween.Kill("scrollTransition");
            if (animated)
            {
                // The snap stays disabled for the 0.5 s tween and is enabled again in
                // OnScrollTransitionComplete.
                snap.Disable();

                DOTween.To(() => scrollValue, x => snap.SetScrollNormalizedPosition(x), valueToGo, 0.5f)
                .SetId("scrollTransition")
                .SetEase(Ease.OutExpo)
                .OnComplete(OnScrollTransitionComplete);
            }
            else
            {
                // The instant path leaves the snap enabled and does not show the selection marker.
                snap.SetScrollNormalizedPosition(valueToGo);
            }
        }
    }

    public void MoveContentScroll(TopicMgr topic)
    {
        controller.components.contentScroll.MoveScrollToTopic(topic);
    }

    public void InitialScrollAnimation(int index)
    {
        ScrollSnap snap = controller.components.topicScrollSnap;
        // Jumps to the top first, then tweens from there to the target page.
        snap.SetScrollNormalizedPosition(1);

        float valueToGo = snap.GetNormalizedValueFromPage(index);
        float scrollValue = snap.GetScrollNormalizedPosition();
        // Duration grows with the distance from the top: a target of 0.25 gives 0.4 + 0.75 = 1.15
        // s, and a target of 1 gives 0.4 s.
        float timeValue = 0.4f + Mathf.Abs(valueToGo - 1);

        DOTween.Kill("scrollTransition");
        snap.Disable();

        DOTween.To(() => scrollValue, x => snap.SetScrollNormalizedPosition(x), valueToGo, timeValue)
            .SetId("scrollTransition")
            .SetEase(Ease.Linear)
            .OnComplete(OnScrollTransitionComplete);
    }

    public void RefreshUI(bool force = false)
    {
        TopicItemController currentTopicItem = controller.GetCurrentTopicItem();
        // Without force, nothing happens until a topic has been selected.
        if (currentTopicItem == null && !force)
        {
            return;
        }

        int currentTopicIndex = controller.GetTopicItemIndex(currentTopicItem);

        RefreshTopbar(currentTopicItem);
        // Forced, so the topic scroll is tweened to the current page even when the snap already
        // reports that page.
        MoveTopicScroll(currentTopicIndex, true, true);
        controller.components.topicScrollSnap.Enable();
        controller.components.contentScroll.RefreshUI();

        controller.components.offlineImage.SetActive(!NetworkMgr.GetInstance().HasInternetConnection());
    }

    public void RefreshTopbar(TopicItemController topicItem)
    {
        // The title text comes from the topic's translation key through Localization.
        controller.components.topBarTitle.text = Localization.GetText(topicItem.topic.KeyTranslate);
    }

    public void ResetTopicsSelected()
    {
        List<TopicItemController> topicItems = controller.topicItems;
        for (int i = 0; i < topicItems.Count; i++)
        {
            topicItems[i].SetSelected(false);
        }
    }

    public void SetTopicSelected(TopicItemController topicItem)
    {
        // Clears every topic first, so only this item stays selected.
        ResetTopicsSelected();

        topicItem.SetSelected(true);
    }

    public void ShowFavorites()
    {
        controller.components.topBarTitle.text = Localization.GetText("favorites.title");

        Color tintButtonColor = Color.white;
        ColorUtility.TryParseHtmlString("#1ad3fd", out tintButtonColor);

        // Only one of favourites and topic content is shown at a time, and HideFavorites switches
        // both back.
        controller.components.favoritesNode.SetActive(true);
        controller.components.contentNode.SetActive(false);
    }

    public void HideFavorites()
    {
        controller.components.favoritesNode.SetActive(false);
        controller.components.contentNode.SetActive(true);
    }

    public void CreateFavorites(List<string> favoritesList)
    {
        controller.components.favoritesScroll.Init(favoritesList);
    }

    public void AddFavorite(string activityId)
    {
        controller.components.favoritesScroll.AddFavorite(activityId);
    }

    public void RemoveFavorite(string activityId)
    {
        controller.components.favoritesScroll.RemoveFavorite(activityId);
    }

    public void AnimateFavorite(ActivityItemController activity)
    {
        // There is nothing to animate without a source tile.
        if (activity == null) return;

        GameObject imageGO = new GameObject();
        Image image = imageGO.AddComponent<Image>();
        // A temporary Image copies the tile's icon sprite and is parented under favoritesParent.
        image.sprite = activity.components.icon.sprite;

        imageGO.transform.SetParent(controller.components.favoritesParent.transform, false);

        RectTransform activityRect = activity.GetComponent<RectTransform>();
        // Placed at the centre of the tile's rect in world space and given the tile's width and
        // height, so the copy starts right over the tile.
        imageGO.transform.position = activityRect.TransformPoint(activityRect.rect.center);
        imageGO.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(activityRect.rect.width, activityRect.rect.height);

        Vector3 favIconPosition = controller.components.favoritesIconNode.transform.position;
        // Moves to the favourites icon and shrinks to zero over 1 s, and the object is destroyed
        // when the scale tween completes.
        imageGO.transform.DOMove(favIconPosition, 1, false);
        imageGO.GetComponent<Image>().DOFade(0, 1.5f);
        imageGO.transform.DOScale(0, 1f).OnComplete(()=> 
        {
            GameObject.Destroy(imageGO);
        });
    }

    // PRIVATE METHODS
    private void OnScrollTransitionComplete()
    {
        // Runs after either scroll tween finishes: it enables the snap that was disabled for the
        // animation and shows the marker.
        controller.components.topicScrollSnap.Enable();
        controller.components.selectedMarker.SetActive(true);
    }
}
