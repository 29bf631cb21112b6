/*
 * Forwards the old referral screen's button clicks to the ReferralControllerOld in manager, which
 * must be assigned in the inspector.
 */
using UnityEngine;

public class ReferralActionsOld : MonoBehaviour
{
    public ReferralControllerOld manager;

    public void OnShareFacebook()
    {
        manager.OnShareFacebook();
    }

    public void OnShareWhatsapp()
    {
        manager.OnShareWhatsapp();
    }

    public void OnOtherShare()
    {
        manager.OnOtherShare();
    }

    public void OnDone()
    {
        manager.OnDone();
    }
}
