// Stand-in for PlayMaker's HutongGames.PlayMaker.ActionCategoryAttribute (the PlayMaker plug-in is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>Editor grouping of an action; kept for reading only.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public string Category { get; private set; }

		public ActionCategoryAttribute(ActionCategory category)
		{
			Category = category.ToString();
		}

		public ActionCategoryAttribute(string category)
		{
			Category = category;
		}
	}
}
