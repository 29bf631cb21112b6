// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmArray (the PlayMaker plug-in is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM array of values of any kind, grown with Resize and filled with Set.</summary>
	[Serializable]
	public class FsmArray : NamedVariable
	{
		object[] values = new object[0];

		public FsmArray()
		{
		}

		public int Length
		{
			get { return values.Length; }
		}

		/// <summary>Changes the length, keeping the values that still fit; new slots are null.</summary>
		public void Resize(int newLength)
		{
			if (newLength < 0)
				newLength = 0;
			Array.Resize(ref values, newLength);
		}

		public object Get(int index)
		{
			return values[index];
		}

		public void Set(int index, object value)
		{
			values[index] = value;
		}

		/// <summary>The values as strings (a copy); setting replaces all values.</summary>
		public string[] stringValues
		{
			get
			{
				string[] result = new string[values.Length];
				for (int i = 0; i < values.Length; i++)
					result[i] = values[i] == null ? null : values[i].ToString();
				return result;
			}
			set
			{
				values = value == null ? new object[0] : (object[])value.Clone();
			}
		}

		public override object RawValue
		{
			get { return values; }
			set
			{
				object[] arr = value as object[];
				values = arr == null ? new object[0] : (object[])arr.Clone();
			}
		}
	}
}
