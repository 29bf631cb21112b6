// Stand-in for the Facebook Unity SDK's Facebook.Unity.AccessToken (SDK not available here).
// Sign-in is not available here, so there is never a current token.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AccessToken
	{
		/// <summary>The token of the logged-in user; always null here (no one can log in).</summary>
		public static AccessToken CurrentAccessToken { get; private set; }

		public string TokenString { get; private set; }

		public IEnumerable<string> Permissions { get; private set; }
	}
}
