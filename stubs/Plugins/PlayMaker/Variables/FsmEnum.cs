// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmEnum (the PlayMaker plug-in is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM value of any enum type.</summary>
	[Serializable]
	public class FsmEnum : NamedVariable
	{
		Enum value;

		public FsmEnum()
		{
		}

		public Enum Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override object RawValue
		{
			get { return value; }
			set { this.value = (Enum)value; }
		}

		public override string ToString()
		{
			return value == null ? "None" : value.ToString();
		}
	}
}
