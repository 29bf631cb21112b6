// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.GetPurchaseUpdatesResponse (plug-in not available here).
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
	/// <summary>Answer to GetPurchaseUpdates.</summary>
	public class GetPurchaseUpdatesResponse
	{
		public string RequestId { get; set; }
		public string Status { get; set; }
		public AmazonUserData AmazonUserData { get; set; }
		public List<PurchaseReceipt> Receipts { get; set; }
		public bool HasMore { get; set; }
	}
}
