// Stand-in for the Adjust Unity SDK's com.adjust.sdk.AdjustAttribution (SDK not available here).
namespace com.adjust.sdk
{
	/// <summary>Where the install came from. The stand-in never reports one by itself.</summary>
	public class AdjustAttribution
	{
		public string trackerName { get; set; }
		public string trackerToken { get; set; }
		public string network { get; set; }
		public string campaign { get; set; }
		public string adgroup { get; set; }
		public string creative { get; set; }
		public string clickLabel { get; set; }
	}
}
