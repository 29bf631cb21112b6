// Stand-in for the Facebook Unity SDK's Facebook.Unity.IShareResult (SDK not available here).
namespace Facebook.Unity
{
	/// <summary>The outcome of a share call.</summary>
	public interface IShareResult : IResult
	{
		/// <summary>The id of the created post, or null when nothing was posted.</summary>
		string PostId { get; }
	}
}
