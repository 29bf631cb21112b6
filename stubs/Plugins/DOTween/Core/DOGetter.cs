// Stand-in for DOTween's DG.Tweening.Core.DOGetter (the DOTween plug-in is not available here).
namespace DG.Tweening.Core
{
	/// <summary>Reads the current value a tween animates.</summary>
	public delegate T DOGetter<out T>();
}
