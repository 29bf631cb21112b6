/*
 * Swaps the first feature image to the controller's qualityContent sprite when the standalone app
 * code is "LK_ZH"; other codes keep the existing sprite.
 */
using UnityEngine;

public class SubscriptionView : MonoBehaviour
{
    public SubscriptionInterfaceMgr controller;

    [Header("Objects")]
    public UnityEngine.UI.Image feature1Image;

    public void ChangeFeature1Image()
    {
        switch (Config.StandaloneData.GetStandaloneData().appCode)
        {
            case "LK_ZH":
                feature1Image.sprite = controller.components.qualityContent;
                break;
        }
    }
}
