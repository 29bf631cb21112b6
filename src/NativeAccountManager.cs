// Stand-in for the project's native account bridge (the Android/iOS plug-in code is not available here).

/// <summary>
/// Reads the account email registered on the device. No native side here, so there is never an
/// email: callers get null and leave the field for the user to fill in.
/// </summary>
public static class NativeAccountManager
{
	public static string GetCurrentEmail()
	{
		return null;
	}
}
