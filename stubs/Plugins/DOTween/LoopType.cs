// Stand-in for DOTween's DG.Tweening.LoopType (the DOTween plug-in is not available here).
namespace DG.Tweening
{
	/// <summary>How a looping tween repeats: from the start again, or back and forth.</summary>
	public enum LoopType
	{
		Restart,
		Yoyo
	}
}
