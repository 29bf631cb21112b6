// Stand-in for PlayMaker's HutongGames.PlayMaker.NamedVariable (the PlayMaker plug-in is not available here).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// Base of FSM variables. A field that UseVariable but names no variable is "none" (left
	/// empty); an FSM variable has a name. An action field and an FSM variable share a value by
	/// being the same object.
	/// </summary>
	[Serializable]
	public abstract class NamedVariable
	{
		[SerializeField] string name;
		[SerializeField] bool useVariable;

		protected NamedVariable()
		{
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public bool UseVariable
		{
			get { return useVariable; }
			set { useVariable = value; }
		}

		public bool IsNone
		{
			get { return useVariable && string.IsNullOrEmpty(name); }
		}

		/// <summary>The value as an object, for code that does not know the variable's type.</summary>
		public abstract object RawValue { get; set; }
	}
}
