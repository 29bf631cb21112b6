// Stand-in for the Adjust Unity SDK's com.adjust.sdk.Adjust (SDK not available here).
// start keeps the config and reports nothing: no attribution, session or event callbacks.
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
	}
}
