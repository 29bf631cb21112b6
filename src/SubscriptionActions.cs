/*
 * Receives the subscription screen's button clicks and forwards them to the interface manager or
 * the share component held in components. None of these handlers work until
 * SubscriptionComponents.Awake has set components; the field is hidden from the inspector and
 * filled in code.
 */
using UnityEngine;

public class SubscriptionActions : MonoBehaviour
{
    [HideInInspector]
    public SubscriptionComponents components;

    public void OnBuyClick()
    {
        components.controller.BuyProduct();
    }
    public void OnBackMainClick()
    {
        components.controller.OnBackMain();
    }
    public void OnRetryBuyClick()
    {
        components.controller.RetryBuy();
    }

    /// <summary>
    /// Users in the shareContacts experiment get the share-contacts step instead of the plain
    /// cancel. OnSkipShareContacts later hides that step and then cancels.
    /// </summary>
    public void OnCancelBuyClick()
    {
        if (RalrezoManager.GetInstance().experimentController.inExperiment("shareContacts"))
        {
            components.controller.OnShareContactsClicked();
        }
        else
        {
            components.controller.OnCancelBuy();
        }
    }

    public void OnSkipShareContacts()
    {
        components.ShareContactsScr.SetActive(false);
        components.controller.OnCancelBuy();
    }

    public void OnFeedbackOptionClick(int option)
    {
        components.controller.OnFeedbackOption(option);
    }

    public void OnFinishSubscription()
    {
        components.controller.OnFinishSubscription();
    }

    public void OnOtherClick()
    {
        components.share.ShareOnOther();
    }

    public void OnLaterClick()
    {
        components.share.OnShareLater(false);
    }

    /// <summary>
    /// Opens a fixed terms page through Application.OpenURL.
    /// </summary>
    public void OnTermsAndConditionsShareContacts()
    {
        Application.OpenURL("https://www.terms-site.example/referal_terms");
    }

    public void OnWelcomeScreenClick()
    {
        components.controller.OnWelcomeScreenFinish();
    }

    public void OnThanksClick()
    {
        components.controller.OnThanks();
    }

    public void OnOfferExitClick()
    {
        components.controller.OnCloseOffer();
    }

    public void ShowTeaserContent()
    {
        components.controller.ShowTeaserContent();
    }

    public void ShowTeaserOffline()
    {
        components.controller.ShowTeaserOffline();
    }

    public void ShowTeaserMultiProfile()
    {
        components.controller.ShowTeaserMultiProfile();
    }

    public void ShowTeaserReports()
    {
        components.controller.ShowTeaserReports();
    }

    public void OnGalrotroClick()
    {
        components.controller.GoToGalrotro();
    }
}
