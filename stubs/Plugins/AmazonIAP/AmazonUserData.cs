// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.AmazonUserData (plug-in not available here).
namespace com.amazon.device.iap.cpt
{
	/// <summary>The Amazon user; here the one signed in to the stand-in store (its catalogue.json).</summary>
	public class AmazonUserData
	{
		public string UserId { get; set; }
		public string Marketplace { get; set; }
	}
}
