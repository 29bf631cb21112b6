// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.AmazonUserData (plug-in not available here).
namespace com.amazon.device.iap.cpt
{
	/// <summary>The Amazon user; here both values are null (no one is signed in to an Amazon store).</summary>
	public class AmazonUserData
	{
		public string UserId { get; set; }
		public string Marketplace { get; set; }
	}
}
