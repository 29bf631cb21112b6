// Stand-in part of DOTween (namespace DG.Tweening.Plugins; the DOTween plug-in is not available here).
using System;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
	/// <summary>Tweens a Vector2 component by component.</summary>
	public sealed class Vector2Plugin : ITweenPlugin<Vector2>
	{
		public static readonly Vector2Plugin Instance = new Vector2Plugin();

		public Vector2 Evaluate(Vector2 from, Vector2 to, float t, PlugOptions options)
		{
			FloatPlugin f = FloatPlugin.Instance;
			return new Vector2(f.Evaluate(from.x, to.x, t, options), f.Evaluate(from.y, to.y, t, options));
		}

		public Vector2 Add(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public float Distance(Vector2 a, Vector2 b)
		{
			double dx = b.x - a.x, dy = b.y - a.y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
	}
}
