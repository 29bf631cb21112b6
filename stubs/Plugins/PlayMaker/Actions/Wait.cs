// Stand-in for PlayMaker's built-in "Wait" action (the PlayMaker plug-in is not available here).
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>Finishes once the given seconds of game time have passed since the state was entered.</summary>
	[ActionCategory(ActionCategory.Time)]
	public class Wait : FsmStateAction
	{
		public FsmFloat time;

		float startTime;

		public override void OnEnter()
		{
			startTime = Time.time;
			if (time.Value <= 0f)
				Finish();
		}

		public override void OnUpdate()
		{
			if (Time.time - startTime >= time.Value)
				Finish();
		}
	}
}
