/*
 * Starts the app from its first scene against the shared backend server and waits until the
 * onboarding shows a sub-screen. It then drives the onboarding by queueing typed commands and
 * stepping them until the queue is idle. The assertions read the manager's current sub-screen, the
 * texts on screen, PlayerPrefs and the users on the server. Before a launch, a test can reshape
 * the flows through the server's ConfigOverride hook, and it can pick the starting flow with the
 * static OnBoardingManager.ForceFlow. Dispose puts that static state, the Google store state and
 * the Facebook login back, so each test starts alike.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Belsadex.Bravetor.OnBoarding;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The onboarding, as the player builds it (FirstScene, then OnBoardingScene when the app loads
	/// "OnBoarding"), driven with the player's typed commands.
	/// </summary>
	[Collection("engine")]
	public class OnBoardingTests : EngineTest
	{
		/// <summary>
		/// Shared by every test through BackendFixture, so anything a test sets on it, such as
		/// ConfigOverride, has to be undone in Dispose.
		/// </summary>
		private readonly Backend.Server server;
		/// <summary>
		/// The transcript goes to TextWriter.Null, so failure messages carry only the engine log,
		/// not the typed commands.
		/// </summary>
		private readonly Commands commands = new Commands(TextWriter.Null);

		public OnBoardingTests()
		{
			server = BackendFixture.Server;
		}

		public override void Dispose()
		{
			// ForceFlow is static. Without this reset, the next test's Launch would open straight
			// on the forced screen instead of Intro.
			OnBoardingManager.ForceFlow = Flow.None;
			server.ConfigOverride = null;
			Prime31.GoogleIAB.TestReset();
			// A cancelled login leaves no Facebook token for the next test.
			Facebook.Unity.FB.LogInWithReadPermissions();
			base.Dispose();
		}

		private static string Scene()
		{
			// Compared against OnBoardingScene.Name and literal scene names such as "Kids Mode".
			return SceneManager.GetActiveScene().name;
		}

		/// <summary>Starts the app as the player does and runs it until the onboarding shows its first screen.</summary>
		private OnBoardingManager Launch()
		{
			// A new process for each Launch lets one test launch twice, for example to check what
			// the second start shows.
			FreshProcess();
			FirstScene.Build();
			// The log goes into the message, so a start that never reaches the onboarding scene
			// shows why.
			Assert.True(Until(() => Scene() == OnBoardingScene.Name), "log:\n" + string.Join("\n", EngineLoop.LogEntries));
			OnBoardingManager m = UnityEngine.Object.FindObjectOfType<OnBoardingManager>();
			// The manager exists once the scene is active, but its first sub-screen is chosen
			// later; ScreenName.None means not chosen yet.
			Assert.True(Until(() => m.actualSubScreen.name != ScreenName.None));
			return m;
		}

		private static Text Shown(string name)
		{
			// GameObject.Find returns only active objects, so a hidden text fails here with its
			// name instead of a null reference later.
			GameObject go = GameObject.Find(name);
			Assert.True(go != null, name + " is not shown");
			return go.GetComponent<Text>();
		}

		private static bool Interactable(string name)
		{
			// IsInteractable also takes the parent CanvasGroups into account, not just the
			// Selectable's own flag.
			return GameObject.Find(name).GetComponent<Selectable>().IsInteractable();
		}

		/// <summary>A parent account signed up on another device: the precondition of a login.</summary>
		private string Account(string password)
		{
			// A GUID in "N" form (32 hex digits, no dashes) makes each address unique, so sign-ups
			// never collide on the shared server.
			string email = Guid.NewGuid().ToString("N") + "@example.com";
			JsonObject body = new JsonObject { ["user"] = new JsonObject { ["email"] = email, ["password"] = password } };
			using (HttpClient http = new HttpClient())
				Assert.True(http.PostAsync(server.BaseUrl + "/v1/users", new StringContent(body.ToJsonString())).Result.IsSuccessStatusCode);
			return email;
		}

		/// <summary>Does the typed commands, one a line, as the player does.</summary>
		private void Do(params string[] lines)
		{
			foreach (string line in lines)
				commands.Enqueue(line);
			// Each poll runs one Step. Idle turns true only when the queue is drained, so a
			// command that never completes fails here with the engine log.
			Assert.True(Until(() => { commands.Step(); return commands.Idle; }, 30),
				"commands stuck; log:\n" + string.Join("\n", EngineLoop.LogEntries));
		}

		// ---------------------------------------------------------------- 1. the first screen and the flows

		[Fact]
		public void StartShowsReferralIfInvitedThenIntroAndConfigAndExperimentTrimAndOrderTheKidFlow()
		{
			// The config drops Gender and puts Age first; an experiment every cohort is in then drops Level.
			server.ConfigOverride = c =>
			{
				// Replacing the Kid object drops Gender and puts Age before Level. The expected
				// flow then shows Name, ProfileCreation and ProfileCreated after these.
				c["features"]["onBoarding"]["Flows"]["Kid"] = new JsonObject
				{
					["Gender"] = new JsonObject { ["enabled"] = false },
					["Age"] = new JsonObject { ["enabled"] = true },
					["Level"] = new JsonObject { ["enabled"] = true }
				};
				// The cohorts list every letter, so the user lands in the experiment whatever
				// cohort is drawn; its Kid override then turns Level off.
				c["experiments"] = new JsonObject { ["ShortKid"] = new JsonObject
				{
					["enabled"] = true, ["eid"] = "9", ["platform"] = new JsonArray(),
					["cohorts"] = new JsonArray(Enumerable.Range('A', 26).Select(l => (JsonNode)((char)l).ToString()).ToArray()),
					["Flows"] = new JsonObject { ["Kid"] = new JsonObject { ["Level"] = new JsonObject { ["enabled"] = false } } }
				} };
			};
			// An inviter id in PlayerPrefs makes Referral the first screen, and showing it redeems
			// the invitation.
			PlayerPrefs.SetString("INVITED_BY_USERID", "7");
			OnBoardingManager m = Launch();
			Assert.Equal(ScreenName.Referral, m.actualSubScreen.name);
			Assert.True(ReferralMgr.GetInstance().IsInvitationRedeemed());

			Do("tap ReferralContinue");
			Assert.Equal(ScreenName.Intro, m.actualSubScreen.name);
			Do("tap SignUpButton", "tap ParentButton");
			// Config plus experiment leaves Age, Name, ProfileCreation, ProfileCreated: Gender is
			// removed by the config and Level by the experiment.
			Assert.Equal(new[] { ScreenName.Age, ScreenName.Name, ScreenName.ProfileCreation, ScreenName.ProfileCreated },
				m.flowController.flows.Single(f => f.flow == Flow.Kid).subScreens.Select(x => x.name));
			Do("tap Age5");
			// The move to Name follows the tap asynchronously, so it is polled.
			Assert.True(Until(() => m.actualSubScreen.name == ScreenName.Name));

			// A forced flow (StartupManager's) starts the next launch; the redeemed invitation is not shown again.
			OnBoardingManager.ForceFlow = Flow.Login;
			// INVITED_BY_USERID is still stored, but the redeemed invitation and the forced flow
			// make Login the first screen.
			m = Launch();
			Assert.Equal(ScreenName.Login, m.actualSubScreen.name);
		}

		// ---------------------------------------------------------------- 3. sign up by email

		[Fact]
		public void EmailSignUpCreatesUserAndChildAndLoadsHome()
		{
			OnBoardingManager m = Launch();
			Assert.Equal(ScreenName.Intro, m.actualSubScreen.name);
			// NameNext with an empty name keeps the player on Name and shows the error.
			Do("tap SignUpButton", "tap ParentButton", "tap Beginner", "tap Age4", "tap Boy", "tap NameNext");
			Assert.Equal(ScreenName.Name, m.actualSubScreen.name);
			Assert.Equal("Please write a name", Shown("NameError").text);
			Do("type NameInput Leo", "tap NameNext", "tap ProfileContinue", "tap NoButton");
			Assert.Equal(ScreenName.Signup, m.actualSubScreen.name);
			Assert.Equal(4, m.user.age);
			Assert.Equal(Child.GenderApi.male, m.user.gender);
			// The Beginner choice is stored as level 2.
			Assert.Equal(2, m.user.level);

			// An address with no dot in its domain fails validation, and the send button stays
			// disabled.
			Do("type EmailInput leo@example");
			Assert.Equal("This email is not valid", Shown("SignupInfo").text);
			Assert.False(Interactable("SendEmailButton"));

			string email = Guid.NewGuid().ToString("N") + "@example.com";
			// After the email, the post-onboarding method and help screens come, and Basic
			// finishes into Kids Mode.
			Do("type EmailInput " + email, "tap SendEmailButton", "tap MethodNext", "tap HelpNext", "tap BasicButton");
			Assert.True(Until(() => Scene() == "Kids Mode"));
			Assert.Equal(email, RalrezoManager.User().email);
			// The flag is stored as the string "False", not as a bool.
			Assert.Equal("False", PlayerPrefs.GetString("ShowPostOnboarding"));
			Assert.True(server.HasUser(email));
			Child child = RalrezoManager.User().getChild(0);
			// A positive id means the child was created on the server, not only locally.
			Assert.True(child.id > 0);
			Assert.Equal("Leo", child.name);
			Assert.Equal(4, child.age);
		}

		[Fact]
		public void SignUpWithAnEmailThatHasAnAccountLogsIn()
		{
			string email = Account("secret1");
			// The forced Signup flow skips Intro and the profile screens.
			OnBoardingManager.ForceFlow = Flow.Signup;
			OnBoardingManager m = Launch();
			Do("tap NoButton", "type EmailInput " + email, "tap SendEmailButton");
			// The email-only login needs a device the account knows: this one is new, so the password is asked.
			Assert.True(Until(() => m.actualSubScreen.name == ScreenName.EmailPassword));
			Do("type PasswordInput secret1", "tap PasswordLoginButton");
			Assert.True(Until(() => Scene() == "Kids Mode"));
			Assert.Equal(email, RalrezoManager.User().email);
		}

		[Fact]
		public void LoginChecksTheEmailAsksThePasswordShowsServerErrorsAndRecoversThePassword()
		{
			string email = Account("secret1");
			OnBoardingManager m = Launch();
			Do("tap LogInButton", "type LoginEmailInput nobody");
			Assert.Equal("This email is not valid", Shown("LoginInfo").text);
			Assert.False(Interactable("LoginButton"));

			Do("type LoginEmailInput " + email, "tap ForgotPasswordButton");
			Assert.True(Until(() => m.actualSubScreen.name == ScreenName.ForgotPassword));
			// The title ends with a space and the email typed on the login screen.
			Assert.EndsWith(" " + email, Shown("ForgotPasswordTitle").text);
			Do("tap ForgotPasswordOk");
			Assert.Equal(ScreenName.Login, m.actualSubScreen.name);

			// Wrong password: the server's code 201 leads to the password screen, then shows as text there.
			Do("type LoginEmailInput " + email, "type LoginPasswordInput wrong1", "tap LoginButton");
			// Code 201 for the first wrong password moves the player to EmailPassword instead of
			// showing text on Login.
			Assert.True(Until(() => m.actualSubScreen.name == ScreenName.EmailPassword));
			Do("type PasswordInput wrong2", "tap PasswordLoginButton");
			// The info text appears only after the server answers, so it is polled.
			Assert.True(Until(() => GameObject.Find("PasswordInfo") != null));
			Assert.Equal("Wrong email or password", Shown("PasswordInfo").text);

			// The right one: the account has no child, so an anonymous one is created on the server.
			Do("type PasswordInput secret1", "tap PasswordLoginButton");
			Assert.True(Until(() => Scene() == "Kids Mode"));
			Assert.Equal(email, RalrezoManager.User().email);
			Assert.True(RalrezoManager.User().getChild(0).id > 0);
		}

		// ---------------------------------------------------------------- 4. Facebook

		[Fact]
		public void FacebookSignUpCancelledOrRefusedByTheServerShowsWhy()
		{
			OnBoardingManager.ForceFlow = Flow.Signup;
			OnBoardingManager m = Launch();
			Do("tap NoButton", "tap FacebookSignupButton");
			// With no test token set, the Facebook login reports a cancel.
			Assert.Equal("Facebook login was cancelled", Shown("SignupInfo").text);

			// A token without the email permission creates nothing.
			Facebook.Unity.FB.TestLogIn("token-1");
			Do("tap FacebookSignupButton");
			Assert.Equal("We need your email from Facebook to create your account", Shown("SignupInfo").text);

			// With it, the server is asked, and it cannot check a Facebook token here.
			Facebook.Unity.FB.TestLogIn("token-2", "email");
			Do("tap FacebookSignupButton");
			// The server's refusal is answered asynchronously; afterwards the player stays on
			// onboarding and no user is stored.
			Assert.True(Until(() => Shown("SignupInfo").text == "Something went wrong, please try again"));
			Assert.Equal(OnBoardingScene.Name, Scene());
			Assert.False(User.IsUserInPlayerprefs());
		}

		// ---------------------------------------------------------------- 5. educator

		[Fact]
		public void EducatorFormChecksItsFieldsRefusesATakenEmailAndCreatesTheAccount()
		{
			string taken = Account("secret1");
			OnBoardingManager m = Launch();
			// Submitting the empty form shows a general error plus errors on individual fields.
			Do("tap SignUpButton", "tap EducatorButton", "tap EducatorCreateAccount", "tap CreateAccountButton");
			Assert.Equal("Something went wrong, please try again", Shown("GeneralError").text);
			Assert.Equal("Please fill in this field", Shown("OperativeSystemError").text);

			Do("type EducatorEmail " + taken, "type EducatorPassword abc", "type FirstName Ana", "type LastName Ruiz",
				"type ContactPhone 555", "type SchoolName Sunny", "type SchoolAddress Main_St", "type Country ES",
				"type City Madrid", "type Learners 20", "tap IOSToggle", "tap AndroidToggle", "tap Ages3To4", "tap CreateAccountButton");
			// Three letters fail the length check. The next step shows that four pass, since the
			// error then moves to the taken email.
			Assert.Equal("The password is too short", Shown("PasswordError").text);
			// Tapping IOSToggle and then AndroidToggle leaves iOS off.
			Assert.False(m.educatorFormulary.GetComponent<EducatorFormComponents>().iOSToggle.isOn);

			Do("type EducatorPassword abcd", "tap CreateAccountButton");
			Assert.True(Until(() => GameObject.Find("EmailError") != null));
			Assert.Equal("This email already has an account", Shown("EmailError").text);
			// A second of running shows the refused email never leads on to Kids Mode.
			EngineLoop.RunFor(1f);
			Assert.Equal(OnBoardingScene.Name, Scene());

			string email = Guid.NewGuid().ToString("N") + "@example.com";
			// Only the email changes; the other fields keep their earlier values.
			Do("type EducatorEmail " + email, "tap CreateAccountButton");
			Assert.True(Until(() => Scene() == "Kids Mode"));
			Assert.True(server.HasUser(email));
			Assert.Equal(email, RalrezoManager.User().email);
		}

		// ---------------------------------------------------------------- 6. post-onboarding

		[Fact]
		public void PostOnboardingShowsMethodHelpAndPaywallThenBasicFinishes()
		{
			OnBoardingManager.ForceFlow = Flow.PostOnBoarding;
			OnBoardingManager m = Launch();
			Assert.Equal(ScreenName.PostOnBoardingMethod, m.actualSubScreen.name);
			// Entering the post-onboarding flow stores "True", and Basic later sets it back to
			// "False".
			Assert.Equal("True", PlayerPrefs.GetString("ShowPostOnboarding"));
			Do("tap MethodNext", "tap HelpNext");
			// Before any paywall tap, the FSM's last event is its initial one.
			Assert.Equal("Init", m.postOnBoardingPaywall.paywallFSM.LastEvent);

			// More info opens the paywall with the store's prices.
			Do("tap MoreInfoButton");
			// The price text fills only once the store's products arrive, so it is polled.
			Assert.True(Until(() => SubscriptionInterfaceMgr.getInstance().components.price.text.Contains("4.99")));
			Assert.True(SubscriptionInterfaceMgr.getInstance().Canvas.enabled);
			Assert.Equal(UIPopupName.Premium, UIMgr.GetInstance().CurrentPopup);
			Do("tap Back");
			Assert.False(SubscriptionInterfaceMgr.getInstance().Canvas.enabled);
			Assert.Equal(OnBoardingScene.Name, Scene());

			Do("tap BasicButton");
			Assert.True(Until(() => Scene() == "Kids Mode"));
			Assert.Equal("False", PlayerPrefs.GetString("ShowPostOnboarding"));
			// Finishing also clears the pre-onboarding flag.
			Assert.Equal("False", PlayerPrefs.GetString("ShowPreOnboarding"));
		}
	}
}
