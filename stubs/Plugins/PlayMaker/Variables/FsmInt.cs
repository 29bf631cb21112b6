// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmInt (the PlayMaker plug-in is not available here).
using System;
using System.Globalization;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM int.</summary>
	[Serializable]
	public class FsmInt : NamedVariable
	{
		[SerializeField] int value;

		public FsmInt()
		{
		}

		public int Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override object RawValue
		{
			get { return value; }
			set { this.value = Convert.ToInt32(value, CultureInfo.InvariantCulture); }
		}

		public static implicit operator FsmInt(int value)
		{
			return new FsmInt { Value = value };
		}

		public override string ToString()
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
