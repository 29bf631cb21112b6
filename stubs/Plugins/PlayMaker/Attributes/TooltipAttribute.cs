// Stand-in for PlayMaker's HutongGames.PlayMaker.TooltipAttribute (the PlayMaker plug-in is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>Help text of an action or field; kept for reading only.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute
	{
		public string Text { get; private set; }

		public TooltipAttribute(string text)
		{
			Text = text;
		}
	}
}
