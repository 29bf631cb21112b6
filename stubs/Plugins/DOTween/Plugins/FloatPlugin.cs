// Stand-in part of DOTween (namespace DG.Tweening.Plugins; the DOTween plug-in is not available here).
using System;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins
{
	/// <summary>Tweens a float.</summary>
	public sealed class FloatPlugin : ITweenPlugin<float>
	{
		public static readonly FloatPlugin Instance = new FloatPlugin();

		public float Evaluate(float from, float to, float t, PlugOptions options)
		{
			float v = from + (to - from) * t;
			return options.snapping ? (float)Math.Round(v) : v;
		}

		public float Add(float a, float b)
		{
			return a + b;
		}

		public float Distance(float a, float b)
		{
			return Math.Abs(b - a);
		}
	}
}
