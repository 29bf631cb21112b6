// Stand-in for GAF's GAFInternal.Assets.GAFTexturesResourceInternal (the GAF plug-in is not available here).
using UnityEngine;

namespace GAFInternal.Assets
{
	/// <summary>The texture atlas set of a GAF animation; only loaded and passed around.</summary>
	public class GAFTexturesResourceInternal : ScriptableObject
	{
	}
}
