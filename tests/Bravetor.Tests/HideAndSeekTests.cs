using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The hide-and-seek worlds. Each run signs up, enters the world's activity from the home
	/// scene, and plays its scene as the player builds it with typed taps: one piece of scenery, one
	/// wrong animal, then the asked animal five times to the end of the lesson and back home.
	/// </summary>
	[Collection("engine")]
	public class HideAndSeekTests : LessonTest
	{
		private readonly Commands commands = new Commands(TextWriter.Null);

		/// <summary>Types the command, then lets the finger rest a moment as a child's would between taps.</summary>
		private void Run(string command)
		{
			commands.Enqueue(command);
			commands.Enqueue("wait 0.5");
			Assert.True(Until(() => { commands.Step(); return commands.Idle; }, 60), command);
		}

		private static bool Playing(string clip)
		{
			return AudioEngine.instance.voicesPlaying.Concat(AudioEngine.instance.soundsPlaying).Any(a => a.settings.clipName == clip);
		}

		private JsonObject[] ServerEvents(string name)
		{
			string id = RalrezoManager.User().id;
			lock (server.Events)
			{
				return server.Events.Where(e => (string)e["user_id"] == id && (string)e["name"] == name).ToArray();
			}
		}

		private static bool Finding()
		{
			return HAS2Controller.instance != null && HAS2Controller.instance.state == HAS2Controller.EState.finding;
		}

		/// <summary>The world from the home scene: each scenery answers a tap with the clip after it, a wrong animal is Incorrect (the third cheers up), five finds end it.</summary>
		private void Play(string activity, string scene, params string[] sceneryAndClips)
		{
			Home();
			AppController.GetInstance().GetActivity(activity).EnterActivity();
			Assert.True(Until(Finding, 60), Scene() + Log());
			Assert.Equal(scene, Scene());

			for (int i = 0; i < sceneryAndClips.Length; i += 2)
			{
				Run("tap " + sceneryAndClips[i]);
				Assert.True(Playing(sceneryAndClips[i + 1]), sceneryAndClips[i + 1]);
			}

			// A wrong animal is Incorrect; the third wrong one cheers up (CU1) instead.
			AnimalHAS2 wrong = HAS2Controller.instance.animals.First(a => a != HAS2Controller.instance.getCurrentAnimal);
			for (int i = 1; i <= 3; i++)
			{
				Assert.True(Until(() => Finding() && wrong.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IDLE"), 30), "wrong " + i);
				Run("tap " + wrong.name + "/Collider");
				Assert.Equal(i, Count("incorrect"));
			}
			Assert.True(Playing("CU1/1") || Playing("CU1/3"), "cheer up");

			for (int i = 0; i < 5; i++)
			{
				Assert.True(Until(Finding, 30), "round " + i);
				Run("tap " + HAS2Controller.instance.getCurrentAnimal.name + "/Collider");
				Assert.Equal(i + 1, Count("correct"));
			}
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + Log());
			Assert.True(Until(() => ServerEvents("activity_exit").Length > 0), "exit event");
			JsonNode data = JsonNode.Parse((string)ServerEvents("activity_exit")[0]["data"])["data"];
			Assert.True((bool)data["completed"]);
		}

		[Fact]
		public void Desert()
		{
			Play("game-6", L6Scene.Name, "Beetle", "Game/beetle");
		}

		[Fact]
		public void Ocean()
		{
			Play("game-7", L7Scene.Name, "Whale", "Other/Click/131", "StarFish", "Game/starFish");
		}

		[Fact]
		public void Snow()
		{
			Play("game-9", L9Scene.Name, "Goat", "Other/Click/87");
		}

		[Fact]
		public void ForestAndLake()
		{
			Play("game-13", L13Scene.Name, "ForestSun", "Other/Click/61");
		}
	}
}
