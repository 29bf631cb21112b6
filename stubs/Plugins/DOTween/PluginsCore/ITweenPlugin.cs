// Stand-in part of DOTween (namespace DG.Tweening.Plugins.Core; the DOTween plug-in is not available here).
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Core
{
	/// <summary>The arithmetic a tween needs for one value type.</summary>
	public interface ITweenPlugin<T>
	{
		/// <summary>The value at eased progress t (0 gives from, 1 gives to; other t extrapolate).</summary>
		T Evaluate(T from, T to, float t, PlugOptions options);

		/// <summary>a + b, for relative end values.</summary>
		T Add(T a, T b);

		/// <summary>How far apart two values are, for speed-based tweens.</summary>
		float Distance(T a, T b);
	}
}
