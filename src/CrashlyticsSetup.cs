using Fabric.Crashlytics;

public class CrashlyticsSetup
{

    /// <summary>
    /// With no user given, the current RalrezoManager user is used, and that user must not be
    /// null.
    /// </summary>
    public static void Configure(User u = null)
    {
        if (u == null)
        {
            u = RalrezoManager.GetInstance().user;
        }
        Crashlytics.SetUserIdentifier(u.id);
        Crashlytics.SetUserEmail(u.email);
    }
}
