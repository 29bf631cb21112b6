// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmTransition (the PlayMaker plug-in is not available here).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>"On this event, go to that state."</summary>
	[Serializable]
	public class FsmTransition
	{
		[SerializeField] string eventName;
		[SerializeField] string toState;

		public FsmTransition()
		{
		}

		public string EventName
		{
			get { return eventName; }
			set { eventName = value; }
		}

		public string ToState
		{
			get { return toState; }
			set { toState = value; }
		}
	}
}
