// Stand-in for DOTween's DG.Tweening.UpdateType (the DOTween plug-in is not available here).
namespace DG.Tweening
{
	/// <summary>Which engine step advances a tween: Update or LateUpdate.</summary>
	public enum UpdateType
	{
		Normal,
		Late
	}
}
