// Stand-in for the Facebook Unity SDK's Facebook.Unity.FB (SDK not available here).
// Init succeeds and calls its callback at once; sign-in and sharing are not available, so a login is
// answered as cancelled (only a test's own TestLogIn call makes the next one give a token), a share call
// answers a result with Cancelled == false and an Error text, and no one is ever logged in.
//
// The SDK's FacebookDelegate<T> and HideUnityDelegate live in the game's own assembly
// (src/Facebook/Unity), which this assembly cannot see; callbacks are therefore taken as
// System.Action<T> (method groups convert to it), and ShareLink has a generic overload that accepts
// any delegate taking the result (e.g. a FacebookDelegate<IShareResult> variable).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Facebook.Unity
{
	public static class FB
	{
		public const string ShareNotAvailable = "Facebook sharing is not available";

		public static bool IsInitialized { get; private set; }

		/// <summary>Always false: sign-in is not available here.</summary>
		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate onInitComplete = null, Action<bool> onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
		}

		public static void LogOut()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, Action<ILoginResult> callback = null)
		{
			AccessToken token = s_testToken;
			s_testToken = null;
			AccessToken.CurrentAccessToken = token;
			if (callback != null)
			{
				callback(token != null ? new FacebookResult(null) : FacebookResult.Cancel());
			}
		}

		static AccessToken s_testToken;

		/// <summary>A test's own call: the next login completes with this token and these granted permissions.</summary>
		public static void TestLogIn(string tokenString, params string[] permissions)
		{
			s_testToken = new AccessToken { TokenString = tokenString, Permissions = permissions };
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, Action<IShareResult> callback = null)
		{
			if (callback != null)
			{
				callback(new FacebookResult(ShareNotAvailable));
			}
		}

		/// <summary>
		/// The same call for a callback of another delegate type taking an IShareResult (such as the
		/// game's FacebookDelegate&lt;IShareResult&gt;).
		/// </summary>
		public static void ShareLink<TCallback>(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, TCallback callback) where TCallback : Delegate
		{
			if (callback != null)
			{
				try
				{
					callback.DynamicInvoke(new FacebookResult(ShareNotAvailable));
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
				}
			}
		}

		public static class Mobile
		{
			/// <summary>There is no token to refresh; nothing happens.</summary>
			public static void RefreshCurrentAccessToken()
			{
			}
		}
	}
}
