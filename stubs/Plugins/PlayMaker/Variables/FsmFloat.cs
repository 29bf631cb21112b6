// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmFloat (the PlayMaker plug-in is not available here).
using System;
using System.Globalization;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM float.</summary>
	[Serializable]
	public class FsmFloat : NamedVariable
	{
		[SerializeField] float value;

		public FsmFloat()
		{
		}

		public float Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override object RawValue
		{
			get { return value; }
			set { this.value = Convert.ToSingle(value, CultureInfo.InvariantCulture); }
		}

		public static implicit operator FsmFloat(float value)
		{
			return new FsmFloat { Value = value };
		}

		public override string ToString()
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
