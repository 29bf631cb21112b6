// Stand-in for Unity's UnityEngine.SerializeField (engine not available here). Editor hint; no effect at run time other than making a private field serialized (prefab JSON, Instantiate copies).
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute
	{
	}
}
