// Stand-in for DOTween's DG.Tweening.Core.DOSetter (the DOTween plug-in is not available here).
namespace DG.Tweening.Core
{
	/// <summary>Writes the value a tween computed for the current frame.</summary>
	public delegate void DOSetter<in T>(T value);
}
