using System;
using System.IO;
using Belsadex.Bravetor.OnBoarding;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// Issue 8: the onboarding, as the player builds it (FirstScene, then OnBoardingScene when the app loads
	/// "OnBoarding"), driven with the player's typed commands.
	/// </summary>
	[Collection("engine")]
	public class OnBoardingTests : EngineTest
	{
		private readonly Backend.Server server;
		private readonly Commands commands = new Commands(TextWriter.Null);

		public OnBoardingTests()
		{
			server = BackendFixture.Server;
		}

		public override void Dispose()
		{
			OnBoardingManager.ForceFlow = Flow.None;
			base.Dispose();
		}

		private static string Scene()
		{
			return SceneManager.GetActiveScene().name;
		}

		/// <summary>Starts the app as the player does and runs it until the onboarding shows its first screen.</summary>
		private OnBoardingManager Launch()
		{
			FirstScene.Build();
			Assert.True(Until(() => Scene() == OnBoardingScene.Name), "log:\n" + string.Join("\n", EngineLoop.LogEntries));
			OnBoardingManager m = UnityEngine.Object.FindObjectOfType<OnBoardingManager>();
			Assert.True(Until(() => m.actualSubScreen.name != ScreenName.None));
			return m;
		}

		/// <summary>Does the typed commands, one a line, as the player does.</summary>
		private void Do(params string[] lines)
		{
			foreach (string line in lines)
				commands.Enqueue(line);
			Assert.True(Until(() => { commands.Step(); return commands.Idle; }, 30),
				"commands stuck; log:\n" + string.Join("\n", EngineLoop.LogEntries));
		}

		// ---------------------------------------------------------------- 3. sign up by email

		[Fact]
		public void EmailSignUpCreatesUserAndChildAndLoadsHome()
		{
			OnBoardingManager m = Launch();
			Assert.Equal(ScreenName.Intro, m.actualSubScreen.name);
			Do("tap SignUpButton", "tap ParentButton", "tap Beginner", "tap Age4", "tap Boy",
				"type NameInput Leo", "tap NameNext", "tap ProfileContinue", "tap NoButton");
			Assert.Equal(ScreenName.Signup, m.actualSubScreen.name);
			Assert.Equal(4, m.user.age);
			Assert.Equal(Child.GenderApi.male, m.user.gender);
			Assert.Equal(2, m.user.level);

			string email = Guid.NewGuid().ToString("N") + "@example.com";
			Do("type EmailInput " + email, "tap SendEmailButton", "tap MethodNext", "tap HelpNext", "tap BasicButton");
			Assert.True(Until(() => Scene() == "Kids Mode"));
			Assert.Equal(email, RalrezoManager.User().email);
			Assert.Equal("False", PlayerPrefs.GetString("ShowPostOnboarding"));
			Assert.True(server.HasUser(email));
			Child child = RalrezoManager.User().getChild(0);
			Assert.True(child.id > 0);
			Assert.Equal("Leo", child.name);
			Assert.Equal(4, child.age);
		}
	}
}
