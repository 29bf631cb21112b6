/*
 * Forwards the activity tile's button callbacks to the ActivityItemController that assigns itself
 * here in its Setup.
 */
using UnityEngine;

public class ActivityItemActions : MonoBehaviour
{
    [HideInInspector]
    public ActivityItemController controller;

    public void ON_ACTIVITY_CLICK()
    {
        controller.Run();
    }

    public void ON_FAVORITE_CLICK()
    {
        controller.OnFavoriteClick();
    }

    public void ON_DOWNLOAD_CLICK()
    {
        controller.Download();
    }
}
