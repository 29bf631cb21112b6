/*
 * Handles a tap on a topic in the side list. A topic select event is sent only when a different
 * topic is current, then EducatorsModeController switches to the tapped topic.
 */
using UnityEngine;
using DG.Tweening;

public class TopicItemActions : MonoBehaviour
{
    [HideInInspector]
    public TopicItemController controller;

    public void ON_TOPIC_CLICK()
    {
        EducatorsModeController educatorsModeController = UIMgr.GetInstance().GetController<EducatorsModeController>();
        TopicItemController currentItem = educatorsModeController.GetCurrentTopicItem();

        if (currentItem != null && controller.topic.ID != currentItem.topic.ID)
        {
            Belsadex.Bravetor.Analytics.Events.Home.SendTopicSelect(controller.topic.ID, "lateral bar");
        }

        educatorsModeController.ChangeTopic(controller.topic, true, false, true);
    }
}
