// Stand-in for PlayMaker's PlayMakerFSM component (the PlayMaker plug-in is not available here).
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Runs an <see cref="HutongGames.PlayMaker.Fsm"/> on its object: starts it on Start and updates it
/// each frame. SendEvent records the event (LastEvent, EventSent) and follows the active state's
/// transition for it. BroadcastEvent sends to every enabled machine.
/// </summary>
public class PlayMakerFSM : MonoBehaviour
{
	static readonly List<PlayMakerFSM> s_enabled = new List<PlayMakerFSM>();

	[SerializeField] Fsm fsm = new Fsm();

	/// <summary>Raised by SendEvent with this machine and the event name.</summary>
	public event Action<PlayMakerFSM, string> EventSent;

	/// <summary>The last event name given to SendEvent (or a broadcast); null until then.</summary>
	public string LastEvent { get; private set; }

	public Fsm Fsm
	{
		get
		{
			if (fsm == null)
				fsm = new Fsm();
			if (fsm.Owner == null)
			{
				fsm.Owner = this;
				fsm.GameObject = gameObject;
			}
			return fsm;
		}
	}

	public FsmVariables FsmVariables
	{
		get { return Fsm.Variables; }
	}

	public void SendEvent(string eventName)
	{
		LastEvent = eventName;
		Action<PlayMakerFSM, string> handler = EventSent;
		if (handler != null)
			handler(this, eventName);
		Fsm.Event(eventName);
	}

	public static void BroadcastEvent(FsmEvent fsmEvent)
	{
		if (fsmEvent == null)
			return;
		PlayMakerFSM[] targets = s_enabled.ToArray();
		for (int i = 0; i < targets.Length; i++)
		{
			if (targets[i] != null)
				targets[i].SendEvent(fsmEvent.Name);
		}
	}

	void OnEnable()
	{
		if (!s_enabled.Contains(this))
			s_enabled.Add(this);
	}

	void OnDisable()
	{
		s_enabled.Remove(this);
	}

	void OnDestroy()
	{
		s_enabled.Remove(this);
	}

	void Start()
	{
		Fsm.Start();
	}

	void Update()
	{
		Fsm.Update();
	}
}
