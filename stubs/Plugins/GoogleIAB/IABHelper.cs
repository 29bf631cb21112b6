// Stand-in for the Prime31 Google IAB plug-in's Prime31.IABHelper result codes (plug-in not
// available here). The numbers are Google Play billing's documented response codes.
namespace Prime31
{
	public static class IABHelper
	{
		public enum BillingResponse
		{
			UserCanceled = 1
		}

		public enum IabHelperResult
		{
			IABHELPER_USER_CANCELLED = -1005
		}
	}
}
