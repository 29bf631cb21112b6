/// <summary>
/// Names the app's screens and, in the second enum, its popups, with None as the default popup.
/// </summary>
public enum UIScreenName
{
    App_Open,
    OnBoarding,
    Home,
    ForParents,
    LoadingScreen,
    Activity,
    Other,
}

public enum UIPopupName
{
    None,
    Notification,
    ParentalControl,
    Offline,
    RateUs,
    Referral,
    Premium,
    RateUsReward,
    NewContent,
}
