// Stand-in part of DOTween (namespace DG.Tweening.Core.Enums; the DOTween plug-in is not available here).
namespace DG.Tweening.Core.Enums
{
	/// <summary>Where a tween is in its life: created, waiting out its delay, running, complete or killed.</summary>
	public enum TweenPhase
	{
		Created,
		Delay,
		Running,
		Complete,
		Killed
	}
}
