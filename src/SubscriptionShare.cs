/*
 * Share step of the subscription flow. Sharing sends analytics, builds a link, opens the share
 * sheet and relabels the later button as continue. Leaving reports whether a share happened and
 * finishes the flow as bought.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

public class SubscriptionShare : MonoBehaviour
{
    public SubscriptionComponents components;

    public void ShareOnOther()
    {
        Share.SendShareSent("other");
        // Link is the localized prefix, then the share.payment.shareOtherLink config value, then
        // the current user's id.
        string shareOtherLink = Localization.GetText("subscription.sharelove.shareOtherLink") + ConfigJSONReader.getFeature("share").ToJSON("payment").ToString("shareOtherLink") + RalrezoManager.GetInstance().user.id;
        SocialShare.ShareOnOther(shareOtherLink);
        components.laterText.text = Localization.GetText("subscription.sharelove.continue");
    }

    public void OnShareLater(bool shared = false)
    {
        // The relabelled button text is what marks that a share took place.
        if (components.laterText.text == Localization.GetText("subscription.sharelove.continue") || shared) {
            Share.SendShareExit ("yes");
        } else {
            Share.SendShareExit ("no");
        }
        components.controller.HasBought = true;
        components.controller.OnFinishSubscription ();
    }
}
