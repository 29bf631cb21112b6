// Stand-in for the project's native remote-notifications bridge (the Android/iOS plug-in code is not available here).

/// <summary>
/// Tells whether the user allowed push notifications on the device. No native side here, so they
/// are never enabled and the app may ask for them.
/// </summary>
public static class NativeRemoteNotifications
{
	public static bool AreEnabled()
	{
		return false;
	}
}
