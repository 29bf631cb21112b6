/*
 * Drives the app's networking classes against the one backend server shared by the whole test run.
 * Each test builds the first scene's managers, points them at that server and can load its config.
 * It then makes API calls whose callbacks arrive during engine updates, polling for them with
 * Until. Because the server is shared, the constructor and Dispose reset its config override and
 * restart it. Tests check both the app's side (user, PlayerPrefs, files under the persistent data
 * path) and what the server recorded (sessions, events, receipts, tickets, rewards).
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Bravetor.Player;
using Xunit;
using AppEvents = Belsadex.Bravetor.Analytics.Events;

namespace Bravetor.Tests
{
	/// <summary>
	/// The app's server API through RalrezoAPI, RalrezoManager, RalrezoEventMgr and the JSON
	/// readers, against the backend stand-in (one server for the run: BackendFixture).
	/// </summary>
	[Collection("engine")]
	public class NetworkTests : EngineTest
	{
		/// <summary>
		/// The same object for every test: anything a test changes on it carries over unless reset
		/// here or in Dispose.
		/// </summary>
		private readonly Backend.Server server;

		public NetworkTests()
		{
			server = BackendFixture.Server;
			// Drops an override a previous test may have left, so the backend serves its default
			// config.
			server.ConfigOverride = null;
		}

		public override void Dispose()
		{
			server.ConfigOverride = null;
			server.Start(); // in case a test stopped it (same port)
			base.Dispose();
		}

		// ---------------------------------------------------------------- the app's part

		private sealed class Reply
		{
			/// <summary>
			/// The three arguments of an onResultRequest callback, kept as they were delivered.
			/// </summary>
			public bool Ok;
			public string Text;
			public int[] Codes;
		}

		/// <summary>The first scene's objects (as player/FirstScene builds them) and, with config, the config from the backend.</summary>
		private static User StartApp(bool config = true)
		{
			FirstScene.BuildManagers();
			BackendFixture.Point();
			// One frame passes so the newly built managers are updated once before a reader or an
			// API call uses them.
			EngineLoop.Frame();
			// Tests pass false when they load the config themselves, after setting an override, or
			// when they do not need it.
			if (config) Assert.True(Load(ConfigJSONReader.getInstance()));
			return RalrezoManager.User();
		}

		private static bool Load(JSONReader reader)
		{
			// Stays null until reloadFile calls back, so a reader that never answers fails the
			// Until instead of blocking.
			bool? result = null;
			reader.Start(RalrezoManager.GetInstance());
			reader.reloadFile(ok => result = ok);
			Assert.True(Until(() => result.HasValue));
			// The reader is stopped after each load, so Load can start the same singleton reader
			// again later in a test.
			reader.Stop();
			return result.Value;
		}


		/// <summary>One RalrezoAPI call, its callback reached through RalrezoManager's update.</summary>
		private static Reply Call(Action<onResultRequest> request)
		{
			Reply reply = null;
			request((ok, txt, codes) => reply = new Reply { Ok = ok, Text = txt, Codes = codes });
			// The callback is only reached through engine updates, which Until runs while it
			// polls.
			Assert.True(Until(() => reply != null), "no callback");
			return reply;
		}

		private static RalrezoAPI Api
		{
			get { return RalrezoAPI.getInstance(); }
		}

		private static string NewEmail()
		{
			// Format "N" gives 32 hex digits without dashes, so each sign-up uses an address the
			// shared server has not seen.
			return Guid.NewGuid().ToString("N") + "@example.com";
		}

		/// <summary>An email sign-up without children, as the onboarding's plain sign-up makes it.</summary>
		private static User SignUp(string email)
		{
			// The empty password is the plain sign-up; the device's current anonymous id goes with
			// it.
			Assert.True(Call(cb => Api.CreateAndLoginUser(email, "", "Parent", RalrezoManager.User().anonymousID, cb)).Ok);
			return RalrezoManager.User();
		}

		private static string Persistent(string name)
		{
			return Path.Combine(AppController.GetPersistentDataPath(), name);
		}

		private JsonObject[] ServerEvents(string anonymousId)
		{
			lock (server.Events)
			{
				// Filtered and copied while the lock is held, so later events do not change the
				// returned array.
				return server.Events.Where(e => (string)e["anonymous_id"] == anonymousId).ToArray();
			}
		}

		// ---------------------------------------------------------------- 1. connection check, offline login

		[Fact]
		public void ConnectionCheckAndOfflineLoginOfSubscribedUser()
		{
			StartApp();
			Assert.True(Call(cb => Api.CheckStartConnection(cb)).Ok);

			string email = NewEmail();
			SignUp(email);
			server.SetCustomer(email, true);
			// Refreshes the cached user so it holds the subscription just set on the server;
			// offline login below depends on it.
			Assert.True(Call(cb => Api.GetCurrentUser(cb)).Ok);

			server.Stop();
			Reply check = Call(cb => Api.CheckStartConnection(cb));
			Assert.False(check.Ok);
			// With the server down the check fails with the single code 998, and no request can
			// reach it.
			Assert.Equal(new[] { 998 }, check.Codes);
			Assert.True(Until(() => !NetworkMgr.GetInstance().HasInternetConnection()));

			// Succeeds only because the user cached before the server stopped is subscribed; the
			// next test shows the refusals.
			Assert.True(Api.LoginOffline());
			Assert.Equal(email, RalrezoManager.User().email);
			Assert.True(RalrezoManager.User().Subscribed);
		}

		[Fact]
		public void OfflineLoginRefusedWithoutSubscribedCachedUser()
		{
			StartApp();
			Assert.False(Api.LoginOffline());

			User user = SignUp(NewEmail());
			// A cached user that is not subscribed is refused too, and the current user object is
			// left as it was.
			Assert.False(Api.LoginOffline());
			Assert.Same(user, RalrezoManager.User());
		}

		// ---------------------------------------------------------------- 2. email sign-up, login, logout, exists, reset

		[Fact]
		public void EmailSignUpWithChildLogoutLoginExistsAndReset()
		{
			User anonymous = StartApp();
			string email = NewEmail();
			Child child = new Child { name = "Ana", age = 4, gender = Child.GenderApi.female, level = 2 };
			Assert.True(Call(cb => Api.CreateAndLoginUserWithChildren(email, "secret1", "Parent", anonymous.anonymousID, child, cb)).Ok);

			User user = RalrezoManager.User();
			Assert.Equal(email, user.email);
			// A window of five minutes on each side of now, so the check does not depend on clock
			// detail or time zones.
			Assert.InRange(user.createDate, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));
			Assert.Equal("Ana", user.getCurrentChild().name);
			Assert.Equal(Child.GenderApi.female, user.getCurrentChild().gender);
			Assert.Equal(2, user.getCurrentChild().GetLevelForTopic("letters"));
			Assert.True(User.IsUserInPlayerprefs());
			Assert.Equal(user.id, PlayerPrefs.GetString(User.PLAYERPREF_KEY_CURRENT_USER_ID));
			Assert.Equal(user.getCurrentChild().id, PlayerPrefs.GetInt(User.PLAYERPREF_KEY_CURRENT_CHILD_ID));

			int sessions = server.SessionCount;
			Assert.True(Call(cb => Api.Logout(cb)).Ok);
			// The logout ends exactly one server session.
			Assert.Equal(sessions - 1, server.SessionCount);
			// The password chosen at sign-up logs in.
			Assert.True(Call(cb => Api.Login(email, "secret1", cb)).Ok);
			Assert.True(Call(cb => Api.Logout(cb)).Ok);

			Assert.True(Call(cb => Api.EmailExist(email, cb)).Ok);
			Assert.False(Call(cb => Api.EmailExist(NewEmail(), cb)).Ok);
			Assert.True(Call(cb => Api.rememberPassword(email, cb)).Ok);
			// The "email exists" login: no password, the device that signed up.
			Assert.True(Call(cb => Api.Login(email, "", cb)).Ok);
			Assert.Equal(user.id, RalrezoManager.User().id);
			Assert.Equal("Ana", RalrezoManager.User().getCurrentChild().name);
		}

		[Fact]
		public void LoginWithWrongPasswordOrUnknownEmailGivesErrorCode()
		{
			StartApp();
			string email = NewEmail();
			User user = SignUp(email);

			Reply wrong = Call(cb => Api.Login(email, "wrong", cb));
			Assert.False(wrong.Ok);
			Assert.Equal(new[] { Backend.Server.InvalidUser }, wrong.Codes);
			Assert.Equal(new[] { Backend.Server.InvalidUser }, Call(cb => Api.Login(NewEmail(), "x", cb)).Codes);
			Assert.Same(user, RalrezoManager.User());
		}

		// ---------------------------------------------------------------- 3. child, session from the cookie, refresh

		[Fact]
		public void CreateChildRenovateSessionFromCookieAndRefreshUser()
		{
			StartApp();
			string email = NewEmail();
			User user = SignUp(email);
			Child child = new Child { name = "Leo", age = 5, gender = Child.GenderApi.male, level = 3 };
			Assert.True(Call(cb => Api.CreateChild(user, child, cb)).Ok);
			Assert.Equal("Leo", user.getChild(0).name);
			Assert.False(user.anonym);
			Assert.True(File.Exists(Persistent("cookie")));

			// A new start: the API object is made again, without the cookies it held.
			RalrezoAPI.Initialize();
			// The session comes back from the cookie file written at sign-up, since the new API
			// object holds no cookies.
			Assert.True(Call(cb => Api.RenovateSession(cb)).Ok);
			Assert.Equal(user.id, RalrezoManager.User().id);
			Assert.Equal("Leo", RalrezoManager.User().getCurrentChild().name);

			server.SetCustomer(email, true);
			// The cached user does not see the server's change until GetCurrentUser fetches it.
			Assert.False(RalrezoManager.User().Subscribed);
			Assert.True(Call(cb => Api.GetCurrentUser(cb)).Ok);
			Assert.True(RalrezoManager.User().Subscribed);
		}

		[Fact]
		public void RenovateSessionWithoutCookieFailsWithoutRequest()
		{
			StartApp();
			Reply reply = Call(cb => Api.RenovateSession(cb));
			Assert.False(reply.Ok);
			// No cookie file exists after a fresh start, so the call fails with an empty code
			// array.
			Assert.Empty(reply.Codes);
		}

		// ---------------------------------------------------------------- 4. analytics

		[Fact]
		public void EventsAreSentInBatchesByRalrezoManager()
		{
			User user = StartApp(false);
			// Sending starts after the session does, so the events carry user.sessionID as checked
			// below.
			RalrezoManager.GetInstance().startSession();
			AppEvents.GeneralEvents.SendActiveUser();
			AppEvents.GeneralEvents.SendLogout("test");
			// Waits for the later of the two events; the order of the array below shows they
			// arrived in the order sent.
			Assert.True(Until(() => ServerEvents(user.anonymousID).Any(e => (string)e["name"] == "logout_start")));

			JsonObject[] sent = ServerEvents(user.anonymousID).Where(e => (string)e["name"] == "active_user" || (string)e["name"] == "logout_start").ToArray();
			Assert.Equal(new[] { "active_user", "logout_start" }, sent.Select(e => (string)e["name"]));
			Assert.Equal(ContextAPI.game, (string)sent[0]["game"]);
			Assert.Equal(user.sessionID, (string)sent[0]["session"]);
			Assert.Contains("\"source\":\"test\"", (string)sent[1]["data"]);
		}

		[Fact]
		public void EventsOfflineGoToLogFileAndAreSentFirstWhenOnline()
		{
			User user = StartApp(false);
			NetworkMgr.GetInstance().SetInternetConnection(false);
			AppEvents.GeneralEvents.SendActiveUser();
			// With no connection, 1.2 seconds of engine time let the batch go to files in the
			// events folder instead of to the server.
			EngineLoop.RunFor(1.2f);

			string log = string.Concat(Directory.GetFiles(Persistent("events")).Select(File.ReadAllText));
			Assert.Contains("\"active_user\"", log);
			Assert.Empty(ServerEvents(user.anonymousID));

			NetworkMgr.GetInstance().SetInternetConnection(true);
			AppEvents.GeneralEvents.SendLogout("test");
			Assert.True(Until(() => ServerEvents(user.anonymousID).Any(e => (string)e["name"] == "logout_start")));

			string[] names = ServerEvents(user.anonymousID).Select(e => (string)e["name"]).ToArray();
			// The saved active_user must reach the server before logout_start, which was sent
			// after the connection came back.
			Assert.True(Array.IndexOf(names, "active_user") >= 0 && Array.IndexOf(names, "active_user") < Array.IndexOf(names, "logout_start"));
			// The log files are removed once their events are sent.
			Assert.Empty(Directory.GetFiles(Persistent("events")));
		}

		// ---------------------------------------------------------------- 5. config and translations

		[Fact]
		public void ConfigAndTranslationsDownloadCacheAndReload()
		{
			User user = StartApp(false);
			server.ConfigOverride = c =>
			{
				// Putting the user's own cohort in the ActivityStatus experiment assigns the user
				// to it, which the ExperimentID and ExperimentName checks below rely on.
				c["experiments"]["ActivityStatus"]["cohorts"] = new JsonArray(user.cohort);
				// Two promotions of campaign 2 are added, one rewarded for rating (id 3) and one
				// for referral (id 4); only the referral one is expected in the referral list
				// after the reward.
				c["promotions"].AsArray().Add(new JsonObject { ["id"] = "3", ["campaign"] = "2", ["condition_type"] = "rate", ["offer_type"] = "Week", ["offer_value"] = 1 });
				c["promotions"].AsArray().Add(new JsonObject { ["id"] = "4", ["campaign"] = "2", ["condition_type"] = "referral", ["offer_type"] = "Month", ["offer_value"] = 1 });
			};
			Assert.True(Load(ConfigJSONReader.getInstance()));
			Assert.True(Load(LocalizationJSONReader.getInstance()));

			Assert.Equal("1", user.ExperimentID);
			Assert.Equal("ActivityStatus", user.ExperimentName);
			Assert.Equal("1", ConfigJSONReader.Version);
			Assert.Equal("Letters", Localization.GetText("topics.letters"));
			Assert.True(ReferralMgr.GetInstance().ButtonEnabled("whatsapp"));
			SignUp(NewEmail());
			// Before any reward the referral list holds just the promotion with id 2.
			Assert.Equal("2", Assert.Single(ReferralMgr.GetInstance().GetReferralPromotions()).id);
			// A first reward moves the user to its campaign, whose referral promotions are listed from then on,
			// and a config read again lists its own.
			Assert.True(Call(cb => Api.RateRewards("2", cb)).Ok);
			Assert.True(Call(cb => Api.GetCurrentUser(cb)).Ok);
			Assert.Equal("4", Assert.Single(ReferralMgr.GetInstance().GetReferralPromotions()).id);
			// An empty promotions array, read again, empties the referral list even though the
			// user now belongs to campaign 2.
			server.ConfigOverride = c => c["promotions"] = new JsonArray();
			Assert.True(Load(ConfigJSONReader.getInstance()));
			Assert.Empty(ReferralMgr.GetInstance().GetReferralPromotions());

			// The next start reads both from the disk cache.
			Assert.True(File.Exists(Persistent("Config/config")));
			// New readers find the files cached by the loads above, so they report a local load.
			Assert.True(new ConfigJSONReader().LoadLocal);
			Assert.True(new LocalizationJSONReader().LoadLocal);
		}

		// ---------------------------------------------------------------- 6. receipts, rewards, reports, Galrotro

		[Fact]
		public void ReceiptRefusedRateRewardReportsAndGalrotroCalls()
		{
			StartApp();
			User user = SignUp(NewEmail());
			PaywallManager.CreatePaywall();

			// A Google receipt for the monthly product; the server refuses it with its
			// ReceiptRefused code.
			JSON receipt = Api.createReceipt(1, "token", "GPA.1", "monthly", 4.99, "google");
			Reply refused = Call(cb => Api.sendReceipt(receipt, cb));
			Assert.False(refused.Ok);
			Assert.Equal(new[] { Backend.Server.ReceiptRefused }, refused.Codes);
			// The refused receipt is still recorded on the server, under the signed-up user's id.
			Assert.Equal(user.id, (string)server.Receipts.Last()["receipt"]["user_id"]);

			Assert.True(Call(cb => Api.RateRewards("1", cb)).Ok);
			Assert.True(Call(cb => Api.GetCurrentUser(cb)).Ok);
			// The rate reward shows up on the user only after GetCurrentUser fetches it.
			Assert.Single(RalrezoManager.User().Rewards);

			Reply reports = Call(cb => Api.getReportsData(cb));
			Assert.True(reports.Ok);
			Assert.Contains("\"user_id\":\"" + user.id + "\"", reports.Text);

			Reply buy = Call(cb => Api.GalrotroBuy("galrotro_monthly", cb));
			Assert.True(buy.Ok);
			JSON answer = new JSON();
			// The reply text is read as JSON to take its url field, which must point at the
			// server's Galrotro pay page.
			answer.serialized = buy.Text;
			Assert.StartsWith(server.BaseUrl + "/galrotro/pay", answer.ToString("url"));

			Assert.True(Call(cb => Api.GalrotroCancelSubscription(cb)).Ok);
			// Cancelling files a ticket on the server that carries the user's id.
			Assert.Equal(user.id, (string)server.Tickets.Last()["user_id"]);
		}
	}
}
