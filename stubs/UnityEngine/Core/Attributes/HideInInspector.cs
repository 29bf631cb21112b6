// Stand-in for Unity's UnityEngine.HideInInspector (engine not available here). Editor hint; no effect at run time.
using System;

namespace UnityEngine
{
	public class HideInInspector : Attribute
	{
	}
}
