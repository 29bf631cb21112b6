// Stand-in for PlayMaker's HutongGames.PlayMaker.Fsm (the PlayMaker plug-in is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// A state machine: named states with actions and transitions, a start state and variables.
	/// It enters the start state when started, updates the active state's actions each frame and
	/// follows the active state's transition for an event. A state whose actions have all finished
	/// sends FINISHED.
	/// </summary>
	[Serializable]
	public class Fsm
	{
		const int MaxChainedTransitions = 100;

		[SerializeField] string name = "FSM";
		[SerializeField] string startState;
		[SerializeField] List<FsmState> states = new List<FsmState>();
		[NonSerialized] FsmVariables variables;
		[NonSerialized] int m_eventDepth;

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>The object the machine belongs to.</summary>
		public GameObject GameObject { get; set; }

		/// <summary>The component that runs the machine.</summary>
		public MonoBehaviour Owner { get; set; }

		public FsmVariables Variables
		{
			get { return variables ?? (variables = new FsmVariables()); }
		}

		List<FsmState> StateList
		{
			get { return states ?? (states = new List<FsmState>()); }
		}

		public bool Started { get; private set; }

		/// <summary>The states, as a scene file holds them; the first is entered unless StartState names another.</summary>
		public FsmState[] States
		{
			get { return StateList.ToArray(); }
			set { states = new List<FsmState>(value); }
		}

		public string StartState
		{
			get { return startState; }
			set { startState = value; }
		}

		public FsmState ActiveState { get; private set; }

		public string ActiveStateName
		{
			get { return ActiveState == null ? "" : ActiveState.Name; }
		}

		public FsmState GetState(string stateName)
		{
			List<FsmState> list = StateList;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null && list[i].Name == stateName)
					return list[i];
			}
			return null;
		}

		/// <summary>The owner's object for UseOwner, else the given object; null when ownerDefault is null.</summary>
		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null)
				return null;
			if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner)
				return GameObject;
			return ownerDefault.GameObject == null ? null : ownerDefault.GameObject.Value;
		}

		/// <summary>Follows the active state's transition for this event, if it has one.</summary>
		public void Event(string eventName)
		{
			if (eventName == null)
				return;
			FsmEvent.GetFsmEvent(eventName);
			if (!Started || ActiveState == null)
				return;
			FsmTransition transition = ActiveState.FindTransition(eventName);
			if (transition == null)
				return;
			FsmState target = GetState(transition.ToState);
			if (target == null)
			{
				Debug.LogWarning("PlayMaker: FSM '" + name + "' has no state '" + transition.ToState + "' for event '" + eventName + "'.");
				return;
			}
			if (m_eventDepth >= MaxChainedTransitions)
			{
				Debug.LogError("PlayMaker: FSM '" + name + "' made more than " + MaxChainedTransitions + " transitions at once; stopped at '" + ActiveStateName + "'.");
				return;
			}
			m_eventDepth++;
			try
			{
				SwitchTo(target);
			}
			finally
			{
				m_eventDepth--;
			}
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null)
				Event(fsmEvent.Name);
		}

		void SwitchTo(FsmState target)
		{
			FsmState from = ActiveState;
			if (from != null)
				from.Exit();
			ActiveState = target;
			target.Enter();
			if (ActiveState == target && target.TakeFinished())
				Event(FsmEvent.FinishedName);
		}

		internal void Start()
		{
			if (Started)
				return;
			Started = true;
			List<FsmState> list = StateList;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
					list[i].Init(this);
			}
			FsmState first = string.IsNullOrEmpty(startState) ? null : GetState(startState);
			if (first == null && list.Count > 0)
				first = list[0];
			if (first != null)
				SwitchTo(first);
		}

		internal void Update()
		{
			FsmState state = ActiveState;
			if (!Started || state == null)
				return;
			state.UpdateActions();
			if (ActiveState == state && state.TakeFinished())
				Event(FsmEvent.FinishedName);
		}
	}
}
