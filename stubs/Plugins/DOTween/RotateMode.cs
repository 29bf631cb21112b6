// Stand-in for DOTween's DG.Tweening.RotateMode (the DOTween plug-in is not available here).
namespace DG.Tweening
{
	/// <summary>Fast takes the shortest way to the target angles; FastBeyond360 turns through the full difference.</summary>
	public enum RotateMode
	{
		Fast,
		FastBeyond360
	}
}
