// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.PurchaseReceipt (plug-in not available here).
namespace com.amazon.device.iap.cpt
{
	/// <summary>A purchase receipt (here only from a test's own call).</summary>
	public class PurchaseReceipt
	{
		public string ReceiptId { get; set; }
		public long CancelDate { get; set; }
		public long PurchaseDate { get; set; }
		public string Sku { get; set; }
		public string ProductType { get; set; }
	}
}
