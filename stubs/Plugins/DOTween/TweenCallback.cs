// Stand-in for DOTween's DG.Tweening.TweenCallback (the DOTween plug-in is not available here).
namespace DG.Tweening
{
	/// <summary>A callback a tween calls when it starts or completes.</summary>
	public delegate void TweenCallback();
}
