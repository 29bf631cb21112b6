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
	/// Issue 13: the kitchen (L5) and bedroom (L8) lessons, entered from the home scene as a tap does,
	/// through the loading screen, into the scene the player builds, played with typed commands.
	/// </summary>
	[Collection("engine")]
	public class LessonsKitchenBedroomTests : EngineTest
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
			Assert.True(Until(() => { commands.Step(); return commands.Idle; }, 60), Log());
		}

		private static int Count(Hashtable objectives, string objective, string what)
		{
			return (int)((Hashtable)objectives[objective])[what];
		}

		[Fact]
		public void BedroomToysRadioLampBlanketsToFinish()
		{
			Enter("game-8", BedroomScene.Name);
			ActivityRuntimeData data = ActivityRuntimeData.instance;
			Type("drag Big TopShelf", "drag Small TopShelf", "tap Radio", "wait 1", "tap Lamp",
				"drag Lisa/Blanket 805 519", "drag Billy/Blanket 1192 519");
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
			Assert.True(data.completed);
			Assert.Equal(1, Count(data.objectives, "Big", "correct"));
			Assert.Equal(1, Count(data.objectives, "Small", "correct"));
		}

		[Fact]
		public void BedroomToyOnTheWrongShelfIsIncorrect()
		{
			Enter("game-8", BedroomScene.Name);
			Type("drag Big BottomShelf");
			Assert.Equal(1, Count(GameManager.instance.GetObjectivesInfo(), "Big", "incorrect"));
			Assert.Equal(0, Count(GameManager.instance.GetObjectivesInfo(), "Big", "correct"));
			Assert.True(GameManager.instance.IsObjectiveInProgress());
		}
	}
}
