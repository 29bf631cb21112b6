// Stand-in helper for the Facebook Unity SDK's result objects (SDK not available here).
namespace Facebook.Unity
{
	/// <summary>The answer the stand-in gives to login and share calls: an error, never a cancel.</summary>
	internal class FacebookResult : ILoginResult, IShareResult
	{
		public FacebookResult(string error)
		{
			Error = error;
		}

		public string Error { get; private set; }

		public bool Cancelled
		{
			get { return false; }
		}

		public string PostId
		{
			get { return null; }
		}
	}
}
