using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.L19;
using Belsadex.Bravetor.Lessons.L20;
using SVGImporter;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The classroom (L19) and the other MF lessons (L18 animals, L20 puzzle belt), entered from the home scene as a tap does, through the loading screen,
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
	
		[Fact]
		public void AnimalsTouchedWithTheirLettersToFinish()
		{
			Enter("game-18", L18Scene.Name);
			GameManager game = GameManager.instance;
			string[] animals = { "Lisa", "Billy", "Cowy" };
			for (int i = 0; i < animals.Length; i++)
			{
				Type("tap " + animals[i]);
				Assert.Equal("TOUCH", GameObject.Find(animals[i]).GetComponent<Animator>().GetCurrentStateName(0));
				PaintLetter(i + 1);
			}
			Assert.True(game.IsLevelCompleted());
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
		}

		/// <summary>Each piece rides the belt until tapped; the belt stops and the toy plays in its colour before the letter.</summary>
		[Fact]
		public void PuzzleBeltPiecesWithTheirToysAndLettersToFinish()
		{
			Enter("game-20", L20Scene.Name);
			GameManager game = GameManager.instance;
			for (int i = 1; i <= 3; i++)
			{
				Shown("Piece" + i + "(Clone)");
				Assert.True(Until(() => GameObject.Find("Piece" + i + "(Clone)").transform.position.x > -5.5f), Log());
				Type("tap Piece" + i + "(Clone)");
				Assert.Null(AudioEngine.GetSound("Game/belt"));
				AfterPuzzleAnimation toy = UnityEngine.Object.FindObjectOfType<AfterPuzzleAnimation>();
				Assert.Equal(toy.toyColor[(int)toy.color], toy.GetComponent<SVGRenderer>().vectorGraphics);
				Assert.True(Until(() => AudioEngine.GetSound("Game/toy") != null), Log());
				PaintLetter(i);
				Assert.True(toy == null);
			}
			Assert.True(game.IsLevelCompleted());
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
		}
	}
}
