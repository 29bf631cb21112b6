// Stand-in for the Fabric Crashlytics Unity SDK's Fabric.Crashlytics.Crashlytics (SDK not
// available here). It keeps the values it is given and sends nothing.
using System.Collections.Generic;

namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
		private const int MaxLogLines = 64;
		private static readonly object gate = new object();
		private static readonly Queue<string> logLines = new Queue<string>();
		private static bool debugMode;
		private static string userIdentifier;
		private static string userEmail;

		/// <summary>Keeps the line in a small in-memory crash log (the last 64 lines).</summary>
		public static void Log(string message)
		{
			lock (gate)
			{
				logLines.Enqueue(message);
				while (logLines.Count > MaxLogLines)
				{
					logLines.Dequeue();
				}
			}
		}

		public static void SetDebugMode(bool debugMode)
		{
			Crashlytics.debugMode = debugMode;
		}

		public static void SetUserIdentifier(string identifier)
		{
			userIdentifier = identifier;
		}

		public static void SetUserEmail(string email)
		{
			userEmail = email;
		}
	}
}
