// Stand-in for PlayMaker's HutongGames.PlayMaker.UIHintAttribute (the PlayMaker plug-in is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>How the editor shows a field; kept for reading only.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class UIHintAttribute : Attribute
	{
		public UIHint Hint { get; private set; }

		public UIHintAttribute(UIHint hint)
		{
			Hint = hint;
		}
	}
}
