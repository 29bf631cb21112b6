// The start: builds the "PlayMakerLesson" scene as its scene file would (scene files are not available here).
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace Bravetor.Player
{
	/// <summary>
	/// A lesson run by PlayMaker: the "GameManager" object with the lesson host's GameManager, and the lesson
	/// object with its setup FSM (which declares the feedback step events G1…FA1) and the
	/// PlayMakerLessonController, each step with its delay and the FSM it plays on.
	/// </summary>
	public static class PlayMakerLessonScene
	{
		public const string Name = "PlayMakerLesson";

		public static void Build()
		{
			new GameObject("GameManager").AddComponent<GameManager>();

			GameObject lesson = new GameObject("Lesson");
			lesson.SetActive(false);
			PlayMakerFSM fsm = lesson.AddComponent<PlayMakerFSM>();
			foreach (LessonAction step in Enum.GetValues(typeof(LessonAction)))
				FsmEvent.GetFsmEvent(step.ToString());

			PlayMakerLessonController controller = lesson.AddComponent<PlayMakerLessonController>();
			controller.lessonControllerSetupFSM = fsm;
			controller.G1Action = Step(fsm, 2f);
			controller.G2Action = Step(fsm, 2f);
			controller.G3Action = Step(fsm, 2f);
			controller.E1Action = Step(fsm, 0f);
			controller.B1Action = Step(fsm, 0f);
			controller.B2Action = Step(fsm, 0f);
			controller.CU1Action = Step(fsm, 1f);
			controller.CO1Action = Step(fsm, 1f);
			controller.FA1Action = Step(fsm, 1f);
			PlayMakerLessonStates.Build(fsm);
			lesson.SetActive(true);
		}

		static PlayMakerLessonController.Action Step(PlayMakerFSM fsm, float delay)
		{
			PlayMakerLessonController.Action action = new PlayMakerLessonController.Action();
			action.delay = delay;
			action.fsm = fsm;
			return action;
		}
	}
}
