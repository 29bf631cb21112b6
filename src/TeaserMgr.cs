/*
 * Teaser popup that registers a back handler on Start. Either way out destroys the popup and
 * raises the static OnDestroy event. Back sends a teaser-exit analytics event, while the main
 * button may lead to a reward, a referral offer or the paywall.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;


public class TeaserMgr : MonoBehaviour
{
    [HideInInspector] public string source;
    [HideInInspector] public string feature;
    [HideInInspector] public string activity;
    [HideInInspector] public string partner;
    [HideInInspector] public bool ShowPayWall = true;

    public delegate void OnDestroyDelegate();
    static public event OnDestroyDelegate OnDestroy;

    void Start ()
	{
        Setup();
	}

    private void Setup()
    {
		AppController.AddBack (OnBackPressed);
    }

    public void OnBackPressed () {
        Teaser.SendTeaserExit(source, feature, activity, partner);
        
        AppController.RemoveBack (OnBackPressed);

        Destroy(gameObject);

        if(OnDestroy != null) OnDestroy();
	}

    public void OnButtonPressed()
    {
		AppController.RemoveBack (OnBackPressed);
		if (ShowPayWall) {
			bool createRateUsReward = false;
			bool createOfferReferral = false;
			// Only one follow-up shows: a rate-us reward first, otherwise a referral offer,
			// otherwise the paywall.
			createRateUsReward = RateUsRewardController.TryCreate ();
			if (!createRateUsReward) {
				createOfferReferral = ReferralController.TryCreate (source, feature);
			}
			if (!createOfferReferral && !createRateUsReward) {
				PaywallManager.ShowPaywall (source, feature, activity, false, partner);
			}
		}
		Destroy(gameObject);
        if(OnDestroy != null) OnDestroy();
    }
}
