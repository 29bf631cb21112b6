// Stand-in part of DOTween (namespace DG.Tweening.Plugins.Options; the DOTween plug-in is not available here).
namespace DG.Tweening.Plugins.Options
{
	/// <summary>Per-tween options the value plug-ins honour: snapping rounds every value to whole numbers.</summary>
	public struct PlugOptions
	{
		public bool snapping;
	}
}
