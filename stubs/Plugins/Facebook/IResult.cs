// Stand-in for the Facebook Unity SDK's Facebook.Unity.IResult (SDK not available here).
namespace Facebook.Unity
{
	/// <summary>The outcome of a Facebook call.</summary>
	public interface IResult
	{
		/// <summary>The error text, or null when the call did not fail.</summary>
		string Error { get; }

		/// <summary>True when the user cancelled the call.</summary>
		bool Cancelled { get; }
	}
}
