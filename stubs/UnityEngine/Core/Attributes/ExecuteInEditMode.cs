// Stand-in for Unity's UnityEngine.ExecuteInEditMode (engine not available here). Editor hint; no effect at run time.
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
