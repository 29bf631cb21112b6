// Stand-in for the UniAndroidPermission plug-in (Android runtime permissions; not available here).
using System;
using System.Collections.Generic;

/// <summary>
/// Asks Android for runtime permissions. There is no Android here, so no permission is granted
/// and a request calls its deny callback.
/// </summary>
public static class UniAndroidPermission
{
	static readonly HashSet<AndroidPermission> s_granted = new HashSet<AndroidPermission>();

	public static bool IsPermitted(AndroidPermission permission)
	{
		lock (s_granted)
			return s_granted.Contains(permission);
	}

	/// <summary>Calls onAllow when the permission is granted, else onDeny.</summary>
	public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action onDeny = null)
	{
		if (IsPermitted(permission))
		{
			if (onAllow != null)
				onAllow();
		}
		else if (onDeny != null)
		{
			onDeny();
		}
	}
}
