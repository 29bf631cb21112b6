// Stand-in for the settings object of GAF clips (GAF.Core; the GAF plug-in is not available here).
using System;

namespace GAF.Core
{
	/// <summary>Per-clip settings: the content scale factor in use, the sorting layer value, and autoplay.</summary>
	[Serializable]
	public class GAFClipSettings
	{
		public float csf = 1f;
		public int spriteLayerValue;
		/// <summary>A movie clip starts playing by itself when it starts.</summary>
		public bool playAutomatically = true;
	}
}
