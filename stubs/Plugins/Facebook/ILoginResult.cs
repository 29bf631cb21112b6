// Stand-in for the Facebook Unity SDK's Facebook.Unity.ILoginResult (SDK not available here).
namespace Facebook.Unity
{
	/// <summary>The outcome of a login call.</summary>
	public interface ILoginResult : IResult
	{
	}
}
