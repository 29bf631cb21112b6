// Stand-in for Unity's UnityEngine.PropertyAttribute (engine not available here). Editor hint; no effect at run time.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
		protected PropertyAttribute() { }
	}
}
