// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmObject (the PlayMaker plug-in is not available here).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM reference to any engine object.</summary>
	[Serializable]
	public class FsmObject : NamedVariable
	{
		[SerializeField] UnityEngine.Object value;

		public FsmObject()
		{
		}

		public UnityEngine.Object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override object RawValue
		{
			get { return value; }
			set { this.value = (UnityEngine.Object)value; }
		}

		public override string ToString()
		{
			return value == null ? "None" : value.name;
		}
	}
}
