// Stand-in for the Adjust Unity SDK's com.adjust.sdk.Adjust (SDK not available here).
// start keeps the config and reports nothing: no attribution, session or event callbacks, unless a
// test hands in the attribution the device would receive (TestReportAttribution).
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

		/// <summary>Test-only: an attribution arrives, handed to the started config's attribution delegate.</summary>
		public static void TestReportAttribution(AdjustAttribution attribution)
		{
			if (startedConfig != null && startedConfig.attributionChangedDelegate != null)
				startedConfig.attributionChangedDelegate(attribution);
		}
	}
}
