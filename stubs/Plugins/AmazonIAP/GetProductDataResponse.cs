// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.GetProductDataResponse (plug-in not available here).
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
	/// <summary>Answer to GetProductData.</summary>
	public class GetProductDataResponse
	{
		public string RequestId { get; set; }
		public string Status { get; set; }
		public Dictionary<string, ProductData> ProductDataMap { get; set; }
		public List<string> UnavailableSkus { get; set; }
	}
}
