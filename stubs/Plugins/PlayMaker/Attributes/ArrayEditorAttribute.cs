// Stand-in for PlayMaker's HutongGames.PlayMaker.ArrayEditorAttribute (the PlayMaker plug-in is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>The element type an FsmArray field is edited with; kept for reading only.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ArrayEditorAttribute : Attribute
	{
		public VariableType VariableType { get; private set; }

		public ArrayEditorAttribute(VariableType variableType)
		{
			VariableType = variableType;
		}
	}
}
