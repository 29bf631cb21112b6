// Stand-in for PlayMaker's HutongGames.PlayMaker.ActionSectionAttribute (the PlayMaker plug-in is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>A heading above a field in the editor; kept for reading only.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ActionSectionAttribute : Attribute
	{
		public string Section { get; private set; }

		public ActionSectionAttribute(string section)
		{
			Section = section;
		}
	}
}
