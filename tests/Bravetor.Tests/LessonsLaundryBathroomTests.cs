using System;
using System.Collections;
using System.IO;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// Issue 15: the laundry (L10, L22) and bathroom (L12) lessons, entered from the home scene as a tap
	/// does, through the loading screen, into the scene the player builds, played with typed commands.
	/// </summary>
	[Collection("engine")]
	public class LessonsLaundryBathroomTests : EngineTest
	{
		private readonly Backend.Server server = BackendFixture.Server;

		private static string Scene()
		{
			return SceneManager.GetActiveScene().name;
		}

		private static string Log()
		{
			return string.Join("\n", EngineLoop.LogEntries);
		}

		/// <summary>A signed-up user relaunched into the home scene enters the activity and reaches its scene.</summary>
		private static void Enter(string activity, string scene)
		{
			FirstScene.Build();
			Assert.True(Until(() => Scene() != FirstScene.Name), Log());
			bool? ok = null;
			RalrezoAPI.getInstance().CreateAndLoginUser(Guid.NewGuid().ToString("N") + "@example.com", string.Empty, "Parent",
				RalrezoManager.User().anonymousID, (success, txt, codes) => ok = success);
			Assert.True(Until(() => ok.HasValue) && ok.Value, "sign-up");
			EngineLoop.Reset();
			FreshProcess();
			FirstScene.Build();
			Assert.True(Until(() => Scene() == "Kids Mode"), Log());
			AppController.GetInstance().GetActivity(activity).EnterActivity();
			Assert.True(Until(() => Scene() == scene && GameManager.instance != null, 30), Scene() + "\n" + Log());
		}

		private static void Type(params string[] lines)
		{
			Commands commands = new Commands(TextWriter.Null);
			foreach (string line in lines)
				commands.Enqueue(line);
			Assert.True(Until(() => { commands.Step(); return commands.Idle; }, 120), Log());
		}

		private static int Count(Hashtable objectives, string objective, string what)
		{
			return (int)((Hashtable)objectives[objective])[what];
		}

		[Fact]
		public void BathroomBrushDrinkSoapShowerAndDryToFinish()
		{
			Enter("game-12", L12Scene.Name);
			GameManager game = GameManager.instance;
			Type("wait 6", "drag /Toothbrush Mouth 3", "drag /Toothbrush Mouth 5", "wait 10", "drag /Glass Mouth 2", "wait 8",
				"drag /Sponge Body 2", "wait 1", "drag /Shower Body 2", "wait 6", "drag /Dryer Mouth 7");
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
			Assert.True(game.IsLevelCompleted());
			foreach (string objective in new[] { "Toothbrush", "Wash_Basin", "Sponge", "Shower", "Dryer" })
				Assert.Equal(1, Count(game.GetObjectivesInfo(), objective, "correct"));
		}

		[Fact]
		public void BathroomGlassBeforeBrushingIsIncorrect()
		{
			Enter("game-12", L12Scene.Name);
			Type("wait 6", "tap /Glass");
			Assert.Equal(1, Count(GameManager.instance.GetObjectivesInfo(), "Toothbrush", "incorrect"));
			Assert.Equal(0, Count(GameManager.instance.GetObjectivesInfo(), "Toothbrush", "correct"));
		}
	}
}
