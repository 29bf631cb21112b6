// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmStateAction (the PlayMaker plug-in is not available here).
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// One step of a state. OnEnter runs when the state is entered, OnUpdate each frame until the
	/// action calls Finish, OnExit when the state is left. When every action of a state has
	/// finished the state sends FINISHED.
	/// </summary>
	public abstract class FsmStateAction
	{
		bool m_enabled = true;

		/// <summary>The machine this action runs in.</summary>
		public Fsm Fsm { get; internal set; }

		/// <summary>The state this action belongs to.</summary>
		public FsmState State { get; internal set; }

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public bool Finished { get; internal set; }

		/// <summary>Editor defaults of the fields; the engine does not call it at run time.</summary>
		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnExit()
		{
		}

		/// <summary>Marks the action done: no more OnUpdate.</summary>
		public void Finish()
		{
			Finished = true;
		}
	}
}
