// Stand-in helper for the Facebook Unity SDK's result objects (SDK not available here).
namespace Facebook.Unity
{
	/// <summary>The answer the stand-in gives to login and share calls: an error, a cancel, or (a test's login) a success.</summary>
	internal class FacebookResult : ILoginResult, IShareResult
	{
		public FacebookResult(string error)
		{
			Error = error;
		}

		public string Error { get; private set; }

		public static FacebookResult Cancel()
		{
			FacebookResult result = new FacebookResult(null);
			result.Cancelled = true;
			return result;
		}

		public bool Cancelled { get; private set; }

		public string PostId
		{
			get { return null; }
		}
	}
}
