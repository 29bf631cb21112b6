// Stand-in for DOTween's DG.Tweening.Tweener (the DOTween plug-in is not available here).
namespace DG.Tweening
{
	/// <summary>A tween that moves one value from a start to an end.</summary>
	public abstract class Tweener : Tween
	{
		/// <summary>
		/// Replaces the start value (it is then no longer read from the target), optionally the
		/// duration, and rewinds the tween to its start, writing the new start value at once.
		/// </summary>
		public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1f);
	}
}
