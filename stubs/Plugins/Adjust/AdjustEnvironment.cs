// Stand-in for the Adjust Unity SDK's com.adjust.sdk.AdjustEnvironment (SDK not available here).
namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox,
		Production
	}
}
