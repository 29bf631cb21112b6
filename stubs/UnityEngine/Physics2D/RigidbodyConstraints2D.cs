// Stand-in for Unity's UnityEngine.RigidbodyConstraints2D (engine not available here).
using System;

namespace UnityEngine
{
	/// <summary>Axes a 2D body may not move or turn on.</summary>
	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezePosition = 3,
		FreezeRotation = 4,
		FreezeAll = 7
	}
}
