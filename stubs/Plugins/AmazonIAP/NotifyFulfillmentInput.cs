// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.NotifyFulfillmentInput (plug-in not available here).
namespace com.amazon.device.iap.cpt
{
	/// <summary>Input of NotifyFulfillment.</summary>
	public class NotifyFulfillmentInput
	{
		public string ReceiptId { get; set; }
		public string FulfillmentResult { get; set; }
	}
}
