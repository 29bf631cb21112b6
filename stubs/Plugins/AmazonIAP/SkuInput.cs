// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.SkuInput (plug-in not available here).
namespace com.amazon.device.iap.cpt
{
	/// <summary>Input of Purchase.</summary>
	public class SkuInput
	{
		public string Sku { get; set; }
	}
}
