// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmString (the PlayMaker plug-in is not available here).
using System;
using System.Globalization;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM string.</summary>
	[Serializable]
	public class FsmString : NamedVariable
	{
		[SerializeField] string value = "";

		public FsmString()
		{
		}

		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override object RawValue
		{
			get { return value; }
			set { this.value = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture); }
		}

		public static implicit operator FsmString(string value)
		{
			return new FsmString { Value = value };
		}

		public override string ToString()
		{
			return value == null ? "None" : Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
