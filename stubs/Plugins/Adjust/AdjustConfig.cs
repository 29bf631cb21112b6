// Stand-in for the Adjust Unity SDK's com.adjust.sdk.AdjustConfig (SDK not available here).
// It keeps what it is given; Adjust.start takes it and reports nothing.
using System;

namespace com.adjust.sdk
{
	public class AdjustConfig
	{
		internal readonly string appToken;
		internal readonly AdjustEnvironment environment;
		internal AdjustLogLevel logLevel;
		internal bool sendInBackground;
		internal bool eventBufferingEnabled;
		internal bool launchDeferredDeeplink;
		internal Action<AdjustEventSuccess> eventSuccessDelegate;
		internal Action<AdjustEventFailure> eventFailureDelegate;
		internal Action<AdjustSessionSuccess> sessionSuccessDelegate;
		internal Action<AdjustSessionFailure> sessionFailureDelegate;
		internal Action<string> deferredDeeplinkDelegate;
		internal Action<AdjustAttribution> attributionChangedDelegate;

		public AdjustConfig(string appToken, AdjustEnvironment environment)
		{
			this.appToken = appToken;
			this.environment = environment;
		}

		public void setLogLevel(AdjustLogLevel logLevel)
		{
			this.logLevel = logLevel;
		}

		public void setSendInBackground(bool sendInBackground)
		{
			this.sendInBackground = sendInBackground;
		}

		public void setEventBufferingEnabled(bool eventBufferingEnabled)
		{
			this.eventBufferingEnabled = eventBufferingEnabled;
		}

		public void setLaunchDeferredDeeplink(bool launchDeferredDeeplink)
		{
			this.launchDeferredDeeplink = launchDeferredDeeplink;
		}

		/// <summary>
		/// sceneName is ignored in this stub; the Adjust SDK keeps it as the name of the object
		/// that receives its callbacks.
		/// </summary>
		public void setEventSuccessDelegate(Action<AdjustEventSuccess> eventSuccessDelegate, string sceneName = "Adjust")
		{
			this.eventSuccessDelegate = eventSuccessDelegate;
		}

		public void setEventFailureDelegate(Action<AdjustEventFailure> eventFailureDelegate, string sceneName = "Adjust")
		{
			this.eventFailureDelegate = eventFailureDelegate;
		}

		public void setSessionSuccessDelegate(Action<AdjustSessionSuccess> sessionSuccessDelegate, string sceneName = "Adjust")
		{
			this.sessionSuccessDelegate = sessionSuccessDelegate;
		}

		public void setSessionFailureDelegate(Action<AdjustSessionFailure> sessionFailureDelegate, string sceneName = "Adjust")
		{
			this.sessionFailureDelegate = sessionFailureDelegate;
		}

		public void setDeferredDeeplinkDelegate(Action<string> deferredDeeplinkDelegate, string sceneName = "Adjust")
		{
			this.deferredDeeplinkDelegate = deferredDeeplinkDelegate;
		}

		public void setAttributionChangedDelegate(Action<AdjustAttribution> attributionChangedDelegate, string sceneName = "Adjust")
		{
			this.attributionChangedDelegate = attributionChangedDelegate;
		}
	}
}
