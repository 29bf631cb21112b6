// Stand-in for DOTween's DG.Tweening.LogBehaviour (the DOTween plug-in is not available here).
namespace DG.Tweening
{
	/// <summary>How much the tween engine logs.</summary>
	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly
	}
}
