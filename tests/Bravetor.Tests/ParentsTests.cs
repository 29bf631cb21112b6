using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The parents area, the disk manager, the popups it opens, referral, push and deep
	/// links. The app is started as the player starts it, a user signs up and the app is relaunched to its
	/// kids mode, passes the gate to the educators home, and opens the parents area (or the disk manager)
	/// with its button; the player's builders make the scenes and the user taps through them with typed commands.
	/// </summary>
	[Collection("engine")]
	public class ParentsTests : EngineTest
	{
		private readonly Backend.Server server;
		private readonly StringWriter typed = new StringWriter();
		private readonly Commands commands;

		public ParentsTests()
		{
			server = BackendFixture.Server;
			commands = new Commands(typed);
			ParentalControl.TestMode = false;
			Prime31.GoogleIAB.TestReset();
			// UIMgr keeps its controllers in a static table; a new process starts with none.
			((Dictionary<Type, object>)typeof(UIMgr).GetField("controllers", BindingFlags.NonPublic | BindingFlags.Static)
				.GetValue(null)).Clear();
		}

		public override void Dispose()
		{
			server.ConfigOverride = null;
			base.Dispose();
		}

		// ---------------------------------------------------------------- helpers

		/// <summary>The server has no file for the video "Alphabet song" (video-1): its download never ends.</summary>
		private void VideoMissing()
		{
			server.ConfigOverride = config =>
			{
				JsonObject video = config["topics"].AsArray().SelectMany(t => t["categories"].AsArray())
					.SelectMany(c => c["activities"].AsArray()).Cast<JsonObject>().First(a => (string)a["id"] == "video-1");
				video["videoUrls"] = new JsonObject { ["url16_9"] = "{base}/assets/missing.mp4", ["url4_3"] = "{base}/assets/missing.mp4" };
			};
		}

		/// <summary>
		/// Launches, signs up (subscribed on platform, or not), relaunches to kids mode and goes to the
		/// educators home through the parents button and the gate (tapping the fruit it names).
		/// </summary>
		private void Home(string platform = null)
		{
			FreshProcess();
			FirstScene.Build();
			Assert.True(Until(() => SceneManager.GetActiveScene().name == "OnBoarding"), "onboarding");
			string email = Guid.NewGuid().ToString("N") + "@example.com";
			bool? ok = null;
			RalrezoAPI.getInstance().CreateAndLoginUser(email, string.Empty, "Parent", RalrezoManager.User().anonymousID,
				(success, txt, codes) => ok = success);
			Assert.True(Until(() => ok.HasValue) && ok.Value, "sign-up");
			if (platform != null)
				Assert.True(server.SetCustomer(email, true, platform));

			FreshProcess();
			FirstScene.Build();
			Assert.True(Until(() => SceneManager.GetActiveScene().name == "Kids Mode"), "home");
			Type("tap Parents Button");
			ParentalControl gate = null;
			Assert.True(Until(() => (gate = UnityEngine.Object.FindObjectOfType<ParentalControl>()) != null
				&& !string.IsNullOrEmpty(gate.description.text)));
			ParentalControl.OptionImage asked = gate.optionImages.Single(o =>
				gate.description.text.Contains(Localization.GetText("parentalControl.imageOption.option." + o.name.ToLower())));
			Type("tap " + gate.buttonOptions.First(b => b.GetComponent<Image>().sprite == asked.image_normal).name);
			Assert.True(Until(() => SceneManager.GetActiveScene().name == "EducatorsMode"
				&& UIMgr.GetInstance().GetController<EducatorsModeController>() != null), "educators home");
		}

		/// <summary>Home() and the parents area opened with its button.</summary>
		private ForParentsController OpenParents(string platform = null)
		{
			Home(platform);
			Type("tap For Parents Button");
			Assert.True(Until(() => GameObject.Find("ForParents") != null));
			EngineLoop.Frame();
			return GameObject.Find("ForParents").GetComponent<ForParentsController>();
		}

		private void Type(params string[] lines)
		{
			foreach (string line in lines)
				commands.Enqueue(line);
			Assert.True(Until(() => { commands.Step(); return commands.Idle; }), typed + string.Join("\n", EngineLoop.LogEntries));
		}

		// ---------------------------------------------------------------- 1. the parents area

		[Fact]
		public void ParentsAreaOpensAndClosesItsSubScreens()
		{
			ForParentsController parents = OpenParents();
			Assert.Equal(AppScreen.ForParents, AppController.GetInstance().appScreen);
			Assert.Equal("v" + ContextAPI.versionCode, parents.components.versionLabel.text);
			Assert.True(parents.components.premium.activeSelf);
			Assert.True(parents.components.printables.activeSelf);
			Assert.False(parents.components.galrotroManagement.activeSelf);

			Type("tap ForParents/Learning Gears");
			Assert.Equal(ForParentsController.SubScreen.LearningGears, parents.subscreen);
			Assert.Equal("1", GameObject.Find("UI - Learning Gear(Clone)/Level").GetComponent<Text>().text);
			Type("tap UI - Learning Gear(Clone)/Back");
			Assert.Equal(ForParentsController.SubScreen.None, parents.subscreen);
			Assert.Null(GameObject.Find("UI - Learning Gear(Clone)"));

			Type("tap ForParents/Rate Us", "tap UI - Rate Us(Clone)/Main/Good Button", "tap UI - Rate Us(Clone)/Good/No Button");
			Assert.Equal(ForParentsController.SubScreen.None, parents.subscreen);
			Assert.Equal("False", PlayerPrefs.GetString("showRateUs"));

			Type("tap ForParents/Our Method");
			Assert.Equal(server.BaseUrl + "/method", Application.lastOpenedURL);
			parents.SendMessage("OnApplicationFocus", true);
			Assert.Equal(ForParentsController.SubScreen.None, parents.subscreen);

			Type("tap ForParents/Help");
			Assert.Equal(ForParentsController.SubScreen.HelpSupport, parents.subscreen);
			Assert.Equal(server.BaseUrl + "/help/en", UnityEngine.Object.FindObjectOfType<UniWebView>().url);
			Type("tap ZendeskWebView(Clone)/Button Panel/Close Button");
			Assert.Null(GameObject.Find("ZendeskWebView(Clone)"));

			Type("tap ForParents/Student Profile");
			Assert.Equal(ForParentsController.SubScreen.Teaser, parents.subscreen);
			Type("tap UI - Teaser MultiProfile(Clone)/Close Button", "tap ForParents/Offline Mode");
			Assert.Equal(ForParentsController.SubScreen.Teaser, parents.subscreen);
			Type("tap UI - Teaser Offline(Clone)/Close Button");
			Assert.Equal(ForParentsController.SubScreen.None, parents.subscreen);

			Type("tap ForParents/Live");
			Assert.Equal(server.BaseUrl + "/live?email=" + RalrezoManager.User().email, Application.lastOpenedURL);

			// Premium opens the paywall with the store's products; Back closes it.
			int closed = 0;
			Action onClose = () => closed++;
			SubscriptionInterfaceMgr.OnClose += onClose;
			Type("tap ForParents/Premium", "tap Subscription(Clone)/Main/Back");
			SubscriptionInterfaceMgr.OnClose -= onClose;
			Assert.Equal(1, closed);
			Assert.False(SubscriptionInterfaceMgr.getInstance().Canvas.enabled);
			Assert.Equal(ForParentsController.SubScreen.None, parents.subscreen);
		}

		/// <summary>The screen "Invite a friend" opens (the Referral scene) is the one CloseSubscreen closes.</summary>
		[Fact]
		public void InviteAFriendOpensAndClosesTheReferralScreen()
		{
			ForParentsController parents = OpenParents();
			Type("tap ForParents/Invite");
			Assert.True(Until(() => GameObject.Find("Referral") != null));
			Assert.Equal(ForParentsController.SubScreen.InviteFriend, parents.subscreen);
			parents.CloseSubscreen();
			EngineLoop.Frame();
			Assert.Null(GameObject.Find("Referral"));
			Assert.Equal(ForParentsController.SubScreen.None, parents.subscreen);

			Type("tap ForParents/Invite", "tap Referral/Back");
			Assert.Null(GameObject.Find("Referral"));
			Assert.Equal(ForParentsController.SubScreen.None, parents.subscreen);
		}

		/// <summary>A subscriber has no premium or invite button and sees the reports page with the server's data.</summary>
		[Fact]
		public void SubscriberSeesReportsWithServerData()
		{
			ForParentsController parents = OpenParents("google");
			Assert.False(parents.components.premium.activeSelf);
			Assert.False(parents.components.invite.activeSelf);

			Type("tap ForParents/Progress Reports");
			UniWebView web = null;
			List<string> scripts = null;
			Assert.True(Until(() => (web = UnityEngine.Object.FindObjectOfType<UniWebView>()) != null
				&& (scripts = (List<string>)typeof(UniWebView).GetField("evaluatedScripts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(web)).Count > 0));
			Assert.Equal(ForParentsController.SubScreen.ProgressReports, parents.subscreen);
			Assert.StartsWith("replacer({", scripts[0]);
			Assert.EndsWith("," + RalrezoManager.User().getCurrentChild().id + ")", scripts[0]);
			web.SimulateMessage("uniwebview://close");
			Assert.True(Until(() => parents.subscreen == ForParentsController.SubScreen.None));

			Type("tap ForParents/Student Profile");
			Assert.Equal(ForParentsController.SubScreen.StudentProfile, parents.subscreen);
			web = MultiprofileWebview.GetInstance().GetComponent<UniWebView>();
			Assert.Equal(server.BaseUrl + "/profiles", web.url);
			web.SimulateMessage("uniwebview://close");
			Assert.True(Until(() => parents.subscreen == ForParentsController.SubScreen.None));

			// A subscriber has offline mode already: the button opens nothing.
			Type("tap ForParents/Offline Mode");
			Assert.Null(GameObject.Find("UI - Teaser Offline(Clone)"));
		}

		/// <summary>A Galrotro subscriber cancels: confirm screen, the ticket on the server, the result text.</summary>
		[Fact]
		public void GalrotroSubscriberCancelsThroughConfirmAndTicket()
		{
			ForParentsController parents = OpenParents("galrotro");
			Assert.True(parents.components.galrotroManagement.activeSelf);
			int tickets = server.Tickets.Count;

			Type("tap ForParents/Galrotro Management/Cancel Subscription", "tap UI - Confirm Screen(Clone)/No Button");
			Assert.Null(GameObject.Find("UI - Confirm Screen(Clone)"));
			Assert.Equal(tickets, server.Tickets.Count);

			Type("tap ForParents/Galrotro Management/Cancel Subscription", "tap UI - Confirm Screen(Clone)/Yes Button");
			Assert.True(Until(() => GameObject.Find("UI - Text Screen(Clone)") != null));
			Assert.Equal(tickets + 1, server.Tickets.Count);
			Assert.Equal(Localization.GetText("APIResponse.success"),
				GameObject.Find("UI - Text Screen(Clone)/Description").GetComponent<Text>().text);
			Type("tap UI - Text Screen(Clone)/Ok Button");
			Assert.Null(GameObject.Find("UI - Text Screen(Clone)"));
		}

		// ---------------------------------------------------------------- push notifications and deep links

		/// <summary>
		/// A push from a referral, handed in as OneSignal would, opens the referral screen from the educators
		/// home, and "Invite a friend" in the parents area (one screen each time).
		/// </summary>
		[Fact]
		public void ReferralPushOpensTheReferralScreenFromHomeOrParents()
		{
			Home();
			Dictionary<string, object> push = new Dictionary<string, object> { { "fromReferral", "true" }, { "pushID", "p-1" } };
			OneSignal.TestReceive("Your friend joined", push, true);
			Assert.Equal("Push Notification", PushNotificationsMgr.GetInstance().sourcePushNotification);
			Assert.Equal("p-1", OneSignalManager.pushID);
			Assert.True(Until(() => GameObject.Find("Referral") != null));
			EngineLoop.Frame();
			Assert.Single(UnityEngine.Object.FindObjectsOfType<ReferralController>());
			Type("tap Referral/Back", "tap For Parents Button");

			Assert.True(Until(() => GameObject.Find("ForParents") != null));
			ForParentsController parents = GameObject.Find("ForParents").GetComponent<ForParentsController>();
			OneSignal.TestReceive("Your friend joined", push, true);
			Assert.True(Until(() => GameObject.Find("Referral") != null));
			EngineLoop.Frame();
			Assert.Equal(ForParentsController.SubScreen.InviteFriend, parents.subscreen);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<ReferralController>());
		}

		/// <summary>
		/// Deep links, handed to DeepLinkMgr as the device's query string when the app regains focus:
		/// select_topic changes the educators home's topic; show_forparents opens the parents area and its
		/// screen; each fires once.
		/// </summary>
		[Fact]
		public void DeepLinksReachTheEducatorsHomeAndTheParentsArea()
		{
			Home();
			MethodInfo parse = typeof(DeepLinkMgr).GetMethod("Parse", BindingFlags.NonPublic | BindingFlags.Instance);
			GameObject app = GameObject.Find("AppMgr");
			EducatorsModeController educators = UIMgr.GetInstance().GetController<EducatorsModeController>();

			parse.Invoke(DeepLinkMgr.GetInstance(), new object[] { "action=select_topic&topic_id=videos" });
			app.SendMessage("OnApplicationFocus", true);
			Assert.Equal("videos", educators.GetCurrentTopicItem().topic.ID);
			Assert.False(DeepLinkMgr.GetInstance().HasDeeplink());

			parse.Invoke(DeepLinkMgr.GetInstance(), new object[] { "action=show_forparents&screen_name=learning_gears&deeplink_id=7" });
			app.SendMessage("OnApplicationFocus", true);
			Assert.True(Until(() => GameObject.Find("UI - Learning Gear(Clone)") != null));
			ForParentsController parents = GameObject.Find("ForParents").GetComponent<ForParentsController>();
			Assert.Equal(ForParentsController.SubScreen.LearningGears, parents.subscreen);
			Assert.False(DeepLinkMgr.GetInstance().HasDeeplink());

			Type("tap UI - Learning Gear(Clone)/Back");
			parse.Invoke(DeepLinkMgr.GetInstance(), new object[] { "action=show_forparents&screen_name=nowhere" });
			app.SendMessage("OnApplicationFocus", true);
			Assert.False(DeepLinkMgr.GetInstance().HasDeeplink());
			Assert.Equal(ForParentsController.SubScreen.None, parents.subscreen);
		}

		// ---------------------------------------------------------------- popups and referral

		/// <summary>
		/// A teaser's premium button offers, in turn, the rate-us reward (every third time, config
		/// rateUsReward.timesToShow), else the paywall. Five stars and OK open the store, the reward is
		/// redeemed on the server and the popup never shows again.
		/// </summary>
		[Fact]
		public void TeaserOffersTheRateUsRewardEveryThirdTime()
		{
			ForParentsController parents = OpenParents();
			int rewards = server.RateRewards.Count;
			for (int i = 0; i < 2; i++)
			{
				Type("tap ForParents/Student Profile", "tap UI - Teaser MultiProfile(Clone)/Premium Button", "tap Subscription(Clone)/Main/Back");
				Assert.Null(GameObject.Find("RateUsReward"));
			}
			Type("tap ForParents/Student Profile", "tap UI - Teaser MultiProfile(Clone)/Premium Button",
				"tap FirstPage/Star5", "type FirstPage/Review Lovely", "tap FirstPage/Send", "tap StorePage/OK");
			Assert.Equal("market://details?id=com.learnplay.example", Application.lastOpenedURL);
			Assert.True(Until(() => WaitScreen.gameObject == null && RalrezoManager.User().Rewards.Count == 1));
			Assert.Equal(rewards + 1, server.RateRewards.Count);
			Assert.Equal(1, PlayerPrefs.GetInt("RATE_US_REWARD_RATED"));
			Assert.Null(GameObject.Find("RateUsReward"));
			Assert.False(RateUsRewardController.TryCreate());
		}

		/// <summary>
		/// The inviter's id comes from the attribution's base64 click label (creative "invitation") and is
		/// kept against later attributions; the referral screen shares links from config with the user's id.
		/// </summary>
		[Fact]
		public void InvitedByFromAttributionAndShareLinks()
		{
			ForParentsController parents = OpenParents();
			com.adjust.sdk.Adjust.TestReportAttribution(new com.adjust.sdk.AdjustAttribution { creative = "invitation",
				clickLabel = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("{\"type\":\"invitation\",\"user_id\":\"u-42\"}")) });
			com.adjust.sdk.Adjust.TestReportAttribution(new com.adjust.sdk.AdjustAttribution { creative = "invitation",
				clickLabel = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("{\"type\":\"invitation\",\"user_id\":\"u-43\"}")) });
			// The SDK calls back off the main thread; AdjustMgr hands the work to the next frame.
			Assert.True(Until(() => ReferralMgr.GetInstance().GetInvitedByUserId() != string.Empty));
			EngineLoop.Frame();
			Assert.Equal("u-42", ReferralMgr.GetInstance().GetInvitedByUserId());
			Assert.True(ReferralMgr.GetInstance().IsUserFromInvitation());

			Type("tap ForParents/Invite");
			Assert.Null(GameObject.Find("Referral/No Reward/Email"));
			Assert.Equal(1f, GameObject.Find("Referral/No Reward").GetComponent<CanvasGroup>().alpha);
			Type("tap Referral/No Reward/WhatsApp");
			Assert.StartsWith("whatsapp://send?text=", Application.lastOpenedURL);
			Assert.Contains(Uri.EscapeDataString("/invite?user=" + RalrezoManager.User().id), Application.lastOpenedURL);
		}

		// ---------------------------------------------------------------- disk manager

		/// <summary>A downloaded activity is listed under its category; deleting it asks first, then removes its files and its row.</summary>
		[Fact]
		public void DiskManagerListsAndDeletesADownload()
		{
			Home();
			ActivityInterface game = AppController.GetInstance()._topics[0].GetAllActivities()[0];
			game.Download();
			Assert.True(Until(() => game.downloadStatus == ActivityInterface.DownloadStatus.READY));

			Type("tap Disk Manager Button");
			Assert.True(Until(() => GameObject.Find("Games/List/" + game.Name) != null));
			Assert.False(GameObject.Find("DiskManagement/No Items") != null);
			Assert.NotEqual("", GameObject.Find(game.Name + "/File Size/Text").GetComponent<Text>().text);

			Type("tap " + game.Name + "/Delete", "tap Dialog/No", "wait 0.5");
			Assert.True(game.IsDownloaded());
			Type("tap " + game.Name + "/Delete", "tap Dialog/Yes", "wait 1");
			Assert.False(game.IsDownloaded());
			Assert.Null(GameObject.Find(game.Name));

			Type("tap DiskManagement/Back");
			Assert.Null(GameObject.Find("DiskManagement"));
		}

		/// <summary>
		/// A download still running (the video the server does not have) is listed; its delete button asks to
		/// cancel it, and Yes cancels it: the row goes and the activity is back to "to download", so its
		/// educators tile stops showing progress.
		/// </summary>
		[Fact]
		public void DiskManagerCancelsARunningDownload()
		{
			VideoMissing();
			Home();
			Type("tap Topic - videos", "tap Activity Alphabet song - video-1/Download", "tap Disk Manager Button");
			ActivityInterface video = AppController.GetInstance()._topics[1].GetAllActivities()[0];
			Assert.True(video.IsDownloading());
			Assert.NotNull(GameObject.Find("Videos/List/Alphabet song"));

			Type("tap Alphabet song/Delete");
			Assert.NotNull(GameObject.Find("Dialog/Cancel Item"));
			Assert.Null(GameObject.Find("Dialog/Delete Item"));
			Type("tap Dialog/Yes", "wait 1");
			Assert.Null(GameObject.Find("Alphabet song"));
			Assert.False(video.IsDownloading());
			Assert.Equal(ActivityInterface.DownloadStatus.TO_DOWNLOAD, video.downloadStatus);
			Type("tap DiskManagement/Back", "wait 1");
		}
	}
}
