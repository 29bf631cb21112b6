// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmBool (the PlayMaker plug-in is not available here).
using System;
using System.Globalization;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM bool.</summary>
	[Serializable]
	public class FsmBool : NamedVariable
	{
		[SerializeField] bool value;

		public FsmBool()
		{
		}

		public bool Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override object RawValue
		{
			get { return value; }
			set { this.value = Convert.ToBoolean(value, CultureInfo.InvariantCulture); }
		}

		public static implicit operator FsmBool(bool value)
		{
			return new FsmBool { Value = value };
		}

		public override string ToString()
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
