// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmGameObject (the PlayMaker plug-in is not available here).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM reference to a GameObject.</summary>
	[Serializable]
	public class FsmGameObject : NamedVariable
	{
		[SerializeField] GameObject value;

		public FsmGameObject()
		{
		}

		public GameObject Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override object RawValue
		{
			get { return value; }
			set { this.value = (GameObject)value; }
		}

		public override string ToString()
		{
			return value == null ? "None" : value.name;
		}
	}
}
