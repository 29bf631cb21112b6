// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.ResetInput (plug-in not available here).
namespace com.amazon.device.iap.cpt
{
	/// <summary>Input of GetPurchaseUpdates.</summary>
	public class ResetInput
	{
		public bool Reset { get; set; }
	}
}
