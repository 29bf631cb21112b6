// Stand-in for the app's own server (RalrezoAPI backend), which can't be had here.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Backend
{
	/// <summary>
	/// One parent account as the server keeps it, in memory. Everything here comes from what the
	/// app sent (sign-up, login, session renewal, child creation) or from a test's own call.
	/// </summary>
	internal sealed class Account
	{
		public string Id;
		public string Email;
		public string FullName;
		/// <summary>Empty when the app signed up without one (it never sends one for email sign-up).</summary>
		public string Password = string.Empty;
		public string AnonymousId = string.Empty;
		public string SignupProvider = "email";
		public DateTime CreatedAt;

		// What getUserInfoToSend sends, kept and echoed back.
		public string Os = string.Empty;
		public string Device = string.Empty;
		public string Game = string.Empty;
		public string LastAppVersion = string.Empty;
		public string Cohort = string.Empty;
		public string Language = string.Empty;
		public string Eid = string.Empty;
		public string AppStore = string.Empty;
		public string OneSignalId = string.Empty;
		public string TrackerToken = string.Empty;
		public string TrackerName = string.Empty;
		public string Network = string.Empty;
		public string AdGroup = string.Empty;
		public string Creative = string.Empty;
		public string Campaign = string.Empty;
		public string ReferralUserId = string.Empty;
		public JsonObject Educator;

		/// <summary>Advertising and vendor ids of the devices that signed up or logged in.</summary>
		public readonly HashSet<string> DeviceIds = new HashSet<string>();

		public int SignInCount;
		public bool TutorialPassed;
		public int AppState = -1;
		public long ChangeAppStateDate;

		// Subscription: only a test's call (Server.SetCustomer) makes an account a customer.
		public bool Customer;
		public string SubscriptionPlatform = string.Empty;
		public DateTime SubscriptionDate;
		public DateTime SubscriptionExpiration;
		public bool TrialEnjoyed;

		public string PromotionCampaign = string.Empty;
		public readonly List<Reward> Rewards = new List<Reward>();
		public readonly List<ChildProfile> Children = new List<ChildProfile>();
	}

	internal sealed class ChildProfile
	{
		public int Id;
		public string Name;
		public int Age;
		public string Gender;
		public int Level;
	}

	internal sealed class Reward
	{
		public string Id;
		public string PromotionId;
		public DateTime ExpirationAt;
	}
}
