// Stand-in for the Facebook Unity SDK's Facebook.Unity.InitDelegate (SDK not available here).
namespace Facebook.Unity
{
	/// <summary>Called when FB.Init has finished.</summary>
	public delegate void InitDelegate();
}
