// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.SkusInput (plug-in not available here).
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
	/// <summary>Input of GetProductData.</summary>
	public class SkusInput
	{
		public List<string> Skus { get; set; }
	}
}
