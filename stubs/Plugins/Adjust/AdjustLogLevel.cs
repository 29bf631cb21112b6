// Stand-in for the Adjust Unity SDK's com.adjust.sdk.AdjustLogLevel (SDK not available here).
namespace com.adjust.sdk
{
	public enum AdjustLogLevel
	{
		Verbose,
		Assert
	}
}
