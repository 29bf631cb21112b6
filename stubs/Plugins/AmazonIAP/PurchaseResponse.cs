// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.PurchaseResponse (plug-in not available here).
namespace com.amazon.device.iap.cpt
{
	/// <summary>Answer to Purchase.</summary>
	public class PurchaseResponse
	{
		public string RequestId { get; set; }
		public string Status { get; set; }
		public AmazonUserData AmazonUserData { get; set; }
		public PurchaseReceipt PurchaseReceipt { get; set; }
	}
}
