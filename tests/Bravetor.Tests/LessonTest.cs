using System;
using System.Collections;
using System.IO;
using System.Linq;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// Base for the lesson tests: a signed-up user relaunched into the home scene enters an activity as a tap
	/// does, through the loading screen, into the scene the player builds, and plays it with typed commands.
	/// </summary>
	public abstract class LessonTest : EngineTest
	{
		protected readonly Backend.Server server = BackendFixture.Server;

		protected static string Scene()
		{
			return SceneManager.GetActiveScene().name;
		}

		protected static string Log()
		{
			return string.Join("\n", EngineLoop.LogEntries);
		}

		/// <summary>A signed-up user relaunched into the home scene (kids mode).</summary>
		protected static void Home()
		{
			FirstScene.Build();
			Assert.True(Until(() => Scene() != FirstScene.Name), Log());
			bool? ok = null;
			RalrezoAPI.getInstance().CreateAndLoginUser(Guid.NewGuid().ToString("N") + "@example.com", string.Empty, "Parent",
				RalrezoManager.User().anonymousID, (success, txt, codes) => ok = success);
			Assert.True(Until(() => ok.HasValue) && ok.Value, "sign-up");
			FreshProcess();
			FirstScene.Build();
			Assert.True(Until(() => Scene() == "Kids Mode"), Scene() + "\n" + Log());
		}

		/// <summary>Signs up, relaunches into kids mode and enters the activity; returns when its scene and GameManager run.</summary>
		protected static void Enter(string activity, string scene)
		{
			Home();
			AppController.GetInstance().GetActivity(activity).EnterActivity();
			Assert.True(Until(() => Scene() == scene && GameManager.instance != null, 30), Scene() + "\n" + Log());
		}

		protected static void Type(params string[] lines)
		{
			Commands commands = new Commands(TextWriter.Null);
			foreach (string line in lines)
				commands.Enqueue(line);
			Assert.True(Until(() => { commands.Step(); return commands.Idle; }, 120), Log());
		}

		/// <summary>The game manager's count ("correct", "incorrect"...) over all objectives of the lesson.</summary>
		protected static int Count(string what)
		{
			return GameManager.instance.GetObjectivesInfo().Values.Cast<Hashtable>().Sum(o => (int)o[what]);
		}

		protected static int Count(Hashtable objectives, string objective, string what)
		{
			return (int)((Hashtable)objectives[objective])[what];
		}
	}
}
