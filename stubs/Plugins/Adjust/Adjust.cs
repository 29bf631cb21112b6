// Stand-in for the Adjust Unity SDK's com.adjust.sdk.Adjust (SDK not available here).
// start keeps the config and reports nothing: no attribution, session or event callbacks.
// Test-only: TestReportAttribution lets a test play the part of the Adjust server.
using System;

namespace com.adjust.sdk
{
	public static class Adjust
	{
		private static AdjustConfig startedConfig;

		public static void start(AdjustConfig adjustConfig)
		{
			if (adjustConfig == null)
			{
				throw new ArgumentNullException("adjustConfig");
			}
			startedConfig = adjustConfig;
		}

		/// <summary>
		/// Test-only: hands an attribution to the callback set with setAttributionChangedDelegate on
		/// the config given to start. Returns false (and does nothing) when Adjust was not started
		/// or no callback was set. Only a test's own call makes the stand-in report an attribution.
		/// </summary>
		public static bool TestReportAttribution(AdjustAttribution attribution)
		{
			if (startedConfig == null || startedConfig.attributionChangedDelegate == null)
			{
				return false;
			}
			startedConfig.attributionChangedDelegate(attribution);
			return true;
		}

		/// <summary>Test-only: forgets the started config (between tests).</summary>
		public static void TestReset()
		{
			startedConfig = null;
		}
	}
}
