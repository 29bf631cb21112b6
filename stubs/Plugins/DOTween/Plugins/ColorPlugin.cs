// Stand-in part of DOTween (namespace DG.Tweening.Plugins; the DOTween plug-in is not available here).
using System;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
	/// <summary>Tweens a Color channel by channel (snapping does not apply to colours).</summary>
	public sealed class ColorPlugin : ITweenPlugin<Color>
	{
		public static readonly ColorPlugin Instance = new ColorPlugin();

		public Color Evaluate(Color from, Color to, float t, PlugOptions options)
		{
			return new Color(
				from.r + (to.r - from.r) * t,
				from.g + (to.g - from.g) * t,
				from.b + (to.b - from.b) * t,
				from.a + (to.a - from.a) * t);
		}

		public Color Add(Color a, Color b)
		{
			return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
		}

		public float Distance(Color a, Color b)
		{
			double dr = b.r - a.r, dg = b.g - a.g, db = b.b - a.b, da = b.a - a.a;
			return (float)Math.Sqrt(dr * dr + dg * dg + db * db + da * da);
		}
	}
}
