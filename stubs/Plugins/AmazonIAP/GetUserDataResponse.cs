// Stand-in for the Amazon IAP v2 Unity plug-in's com.amazon.device.iap.cpt.GetUserDataResponse (plug-in not available here).
namespace com.amazon.device.iap.cpt
{
	/// <summary>Answer to GetUserData.</summary>
	public class GetUserDataResponse
	{
		public string RequestId { get; set; }
		public string Status { get; set; }
		public AmazonUserData AmazonUserData { get; set; }
	}
}
