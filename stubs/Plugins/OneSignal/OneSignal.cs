// Stand-in for the legacy OneSignal Unity SDK's OneSignal class (SDK not available here).
// Init keeps the notification handler, SendTags keeps the tags; no ids are ever reported and no
// notification arrives unless a test sends one (TestReceiveNotification).
using System.Collections.Generic;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public delegate void IdsAvailable(string playerID, string pushToken);

	private static NotificationReceived notificationHandler;
	private static readonly Dictionary<string, string> tags = new Dictionary<string, string>();

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate, bool autoRegister)
	{
		notificationHandler = inNotificationDelegate;
	}

	/// <summary>There is no push service here, so the handler is never called.</summary>
	public static void GetIdsAvailable(IdsAvailable inIdsAvailableDelegate)
	{
	}

	public static void RegisterForPushNotifications()
	{
	}

	public static void SendTags(Dictionary<string, string> tagsToSend)
	{
		if (tagsToSend == null) return;
		foreach (KeyValuePair<string, string> pair in tagsToSend)
		{
			tags[pair.Key] = pair.Value;
		}
	}

	/// <summary>Test-only: the tags sent so far (a copy).</summary>
	public static Dictionary<string, string> TestGetTags()
	{
		return new Dictionary<string, string>(tags);
	}

	/// <summary>
	/// Test-only: delivers a notification to the handler given to Init. Returns false when Init
	/// was not called with a handler.
	/// </summary>
	public static bool TestReceiveNotification(string message, Dictionary<string, object> additionalData, bool isActive)
	{
		if (notificationHandler == null) return false;
		notificationHandler(message, additionalData ?? new Dictionary<string, object>(), isActive);
		return true;
	}

	/// <summary>Test-only: forgets the handler and the tags (between tests).</summary>
	public static void TestReset()
	{
		notificationHandler = null;
		tags.Clear();
	}
}
