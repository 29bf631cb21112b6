using System;
using System.Collections;
using System.IO;
using System.Linq;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.L11;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The polar babies (L11), classroom (L19) and MF lessons, entered from the home scene as a
	/// tap does, through the loading screen, into the scene the player builds, played with typed commands.
	/// </summary>
	[Collection("engine")]
	public class LessonsPolarClassroomTests : LessonTest
	{
		/// <summary>Waits until the dropped baby can be moved (the vehicle has left it and the voices are done).</summary>
		private static Baby Dropped(Baby last = null)
		{
			Assert.True(Until(() => SI4Controller.instance.baby != null && SI4Controller.instance.baby != last && SI4Controller.instance.baby.transform.parent == null
				&& !SI4Controller.instance.baby.GetComponent<Rigidbody2D>().isKinematic, 40), Log());
			Type("wait 3");
			return SI4Controller.instance.baby;
		}

		[Fact]
		public void PolarBabiesFiveRoundsToFinish()
		{
			Enter("game-11", L11Scene.Name);
			GameManager game = GameManager.instance;
			Baby baby = null;
			for (int round = 1; round <= 5; round++)
			{
				baby = Dropped(baby);
				Type("drag " + baby.name + " " + SI4Controller.instance.typeOfAnimal + " 2");
				Until(() => Count("correct") + Count("incorrect") >= round, 20);
				Assert.True(Until(() => Count("correct") == round, 20), Log());
			}
			Assert.True(Until(() => Scene() == "Kids Mode", 30), Scene() + "\n" + Log());
			Assert.True(game.IsLevelCompleted());
		}

		[Fact]
		public void PolarBabySentToTheOtherParentIsIncorrect()
		{
			Enter("game-11", L11Scene.Name);
			Dropped();
			string other = UnityEngine.Object.FindObjectsOfType<IceMother>().First(m => m.name != SI4Controller.instance.typeOfAnimal.ToString()).name;
			Type("tap " + other);
			Assert.True(Until(() => Count("incorrect") == 1, 20), Log());
			Assert.Equal(0, Count("correct"));
		}
	
		[Fact]
		public void PlayMakerLessonStatesRunItsActions()
		{
			Enter("game-pm", PlayMakerLessonScene.Name);
			GameObject lesson = GameObject.Find("Lesson");
			PlayMakerFSM fsm = lesson.GetComponent<PlayMakerFSM>();
			Assert.True(Until(() => AudioEngine.GetVoice("Intro") != null), Log());
			Assert.True(Until(() => fsm.Fsm.ActiveStateName == "Play"), Log());
			string correct = ((HutongGames.PlayMaker.Actions.GameObjectCompare)fsm.Fsm.GetState("Check").Actions[0]).compareTo.Value.name;
			// The ask's voice is the asked toy's name.
			Assert.Equal(correct, ((AudioData)fsm.FsmVariables.GetFsmArray("G1 Sequence").Get(0)).path);
			Assert.True(AudioEngine.GetSound("Music").settings.source.loop);
			Assert.Equal("Drag", GameObject.Find("Toys/Car").tag);
			Assert.True(GameObject.Find("Basket").GetComponent<BoxCollider2D>().isTrigger);
			Assert.True(GameObject.Find("Left Limit").transform.position.x < Camera.main.ScreenToWorldPoint(Vector3.zero).x);
			// The FSM handed the controller its sequences: the first ask plays the "G1 Sequence" voice.
			Assert.True(Until(() => AudioEngine.GetVoice("G1") != null), Log());

			// The asked toy dragged into the basket: the feedback particles, CO1, then "End" stops the music.
			Type("drag Toys/" + correct + " Basket 1");
			Assert.True(Until(() => fsm.Fsm.ActiveStateName == "End"), Log());
			Assert.NotNull(GameObject.Find("Correct Particles(Clone)"));
			Assert.Null(AudioEngine.GetSound("Music"));
		}
	}
}
