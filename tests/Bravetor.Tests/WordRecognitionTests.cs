using System;
using System.IO;
using Belsadex.Bravetor.WordRecognition;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The traceable activity entered from the home scene, through the loading screen,
	/// into the scene the player builds; the letter is traced, then touched to its end or left idle.
	/// </summary>
	[Collection("engine")]
	public class WordRecognitionTests : LessonTest
	{
		/// <summary>A signed-up user at home enters the letter activity and traces the letter.</summary>
		private static GameObject EnterAndTrace()
		{
			Home();
			AppController.GetInstance().GetActivity("trace-a").EnterActivity();
			Assert.True(Until(() => Scene() == TraceableScene.Name, 30), Scene() + "\n" + Log());
			GameObject letter = GameObject.Find("WordRecognitionLauncher/WordRecognition").GetComponent<WordRecognitionManager>().m_animation;
			Type("drag WordRecognition 1100 600");
			Assert.True(Until(() => letter.activeInHierarchy, 30), Log());
			Assert.False(GameObject.Find("Interface/Next").GetComponent<UnityEngine.UI.Button>().interactable);
			return letter;
		}

		[Fact]
		public void TracedThenTouchedThreeTimesEnds()
		{
			EnterAndTrace();
			Type("tap WordRecognition", "wait 2");
			Assert.True(GameObject.Find("Interface/Next").GetComponent<UnityEngine.UI.Button>().interactable);
			Type("tap WordRecognition", "wait 2", "tap WordRecognition", "wait 2");
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
		}

		[Fact]
		public void IdleAfterATouchTimesOut()
		{
			EnterAndTrace();
			Type("tap WordRecognition", "wait 5");
			Assert.Equal(TraceableScene.Name, Scene());
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
		}
	}
}
