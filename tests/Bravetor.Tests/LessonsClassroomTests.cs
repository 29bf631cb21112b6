using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Belsadex.Bravetor.Lessons.L19;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// Issue 16: the classroom (L19), entered from the home scene as a tap does, through the loading screen,
	/// into the scene the player builds, played with typed commands.
	/// </summary>
	[Collection("engine")]
	public class LessonsClassroomTests : LessonTest
	{
		private static void Shown(string name)
		{
			Assert.True(Until(() => GameObject.Find(name) != null, 60), name + "\n" + Log());
		}

		/// <summary>The task is done (Correct), the letter painted stroke by stroke, then the next button taken.</summary>
		private static void PaintLetter(int done)
		{
			Assert.True(Until(() => Count("correct") == done, 20), Log());
			Shown("Stroke1");
			Type("wait 1", "drag Stroke1 Stroke2");
			Shown("Next");
			Type("tap Next");
		}

		[Fact]
		public void ClassroomFourTasksWithTheirLettersToFinish()
		{
			Enter("game-19", L19Scene.Name);
			GameManager game = GameManager.instance;
			Shown("Horn");
			Type("tap Horn");
			FieldInfo sitPhase = typeof(AnimalTouch).GetField("_sitPhase", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.True(Until(() => (bool)sitPhase.GetValue(GameObject.Find("Lisa").GetComponent<AnimalTouch>()), 60), Log());
			Type("drag Lisa chair0", "drag Elliot chair1");
			int done = 1;
			PaintLetter(done);
			foreach (string[] items in new[] { new[] { "Bag", "holder0", "holder1" }, new[] { "Pencil", "PencilBox", "PencilBox" }, new[] { "Book", "Bookshelf", "Bookshelf" } })
			{
				for (int i = 0; i < 2; i++)
				{
					Shown(items[0] + i);
					Type("drag " + items[0] + i + " " + items[1 + i]);
				}
				PaintLetter(++done);
			}
			Assert.True(game.IsLevelCompleted());
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
		}
	}
}
