// Stand-in for PlayMaker's HutongGames.PlayMaker.RequiredFieldAttribute (the PlayMaker plug-in is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>Marks a field the editor requires to be filled; kept for reading only.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute
	{
	}
}
