// Stand-in for the legacy OneSignal Unity SDK's OneSignal class (SDK not available here).
// Init keeps the notification handler, SendTags keeps the tags; no ids are ever reported and no
// notification arrives unless a test hands one in (TestReceive), as the device would.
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

	/// <summary>Test-only: a notification arrives, handed to the handler Init was given.</summary>
	public static void TestReceive(string message, Dictionary<string, object> additionalData, bool isActive)
	{
		if (notificationHandler != null) notificationHandler(message, additionalData, isActive);
	}

	public static void SendTags(Dictionary<string, string> tagsToSend)
	{
		if (tagsToSend == null) return;
		foreach (KeyValuePair<string, string> pair in tagsToSend)
		{
			tags[pair.Key] = pair.Value;
		}
	}
}
