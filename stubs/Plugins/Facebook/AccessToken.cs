// Stand-in for the Facebook Unity SDK's Facebook.Unity.AccessToken (SDK not available here).
// Sign-in is not available here, so there is no current token unless a test's own FB.TestLogIn gave one.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AccessToken
	{
		/// <summary>The token of the last completed login; null until a test's own FB.TestLogIn (no one can log in).</summary>
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; internal set; }

		public IEnumerable<string> Permissions { get; internal set; }
	}
}
