// Stand-in for PlayMaker's HutongGames.PlayMaker.CheckForComponentAttribute (the PlayMaker plug-in is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>A component the target object should have; kept for reading only.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class CheckForComponentAttribute : Attribute
	{
		public Type Type { get; private set; }

		public CheckForComponentAttribute(Type type)
		{
			Type = type;
		}
	}
}
