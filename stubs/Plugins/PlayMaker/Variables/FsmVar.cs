// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmVar (the PlayMaker plug-in is not available here).
using System;
using System.Globalization;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// A value of a kind chosen at edit time (Type). SetValue keeps a value converted to that kind;
	/// UpdateValue writes it into the FSM variable this refers to (NamedVar), if any.
	/// </summary>
	[Serializable]
	public class FsmVar
	{
		object value;

		public FsmVar()
		{
		}

		public VariableType Type { get; set; }

		/// <summary>The FSM variable UpdateValue writes to.</summary>
		public NamedVariable NamedVar { get; set; }

		public void SetValue(object newValue)
		{
			switch (Type)
			{
				case VariableType.Float:
					value = Convert.ToSingle(newValue, CultureInfo.InvariantCulture);
					break;
				case VariableType.Int:
					value = Convert.ToInt32(newValue, CultureInfo.InvariantCulture);
					break;
				case VariableType.Bool:
					value = Convert.ToBoolean(newValue, CultureInfo.InvariantCulture);
					break;
				case VariableType.String:
					value = newValue == null ? null : Convert.ToString(newValue, CultureInfo.InvariantCulture);
					break;
				default:
					value = newValue;
					break;
			}
		}

		public void UpdateValue()
		{
			if (NamedVar != null)
				NamedVar.RawValue = value;
		}
	}
}
