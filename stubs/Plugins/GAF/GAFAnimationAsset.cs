// Stand-in for GAF's GAF.Assets.GAFAnimationAsset (the GAF plug-in is not available here).
using System.Collections.Generic;
using UnityEngine;

namespace GAF.Assets
{
	/// <summary>A converted Flash animation. Only its list of content scale factors is read.</summary>
	public class GAFAnimationAsset : ScriptableObject
	{
		/// <summary>The content scale factors the animation was exported with.</summary>
		public List<float> csfs = new List<float>();
	}
}
