// Stand-in part of DOTween (namespace DG.Tweening.Plugins; the DOTween plug-in is not available here).
using System;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
	/// <summary>Tweens a Vector3 component by component.</summary>
	public sealed class Vector3Plugin : ITweenPlugin<Vector3>
	{
		public static readonly Vector3Plugin Instance = new Vector3Plugin();

		public Vector3 Evaluate(Vector3 from, Vector3 to, float t, PlugOptions options)
		{
			FloatPlugin f = FloatPlugin.Instance;
			return new Vector3(
				f.Evaluate(from.x, to.x, t, options),
				f.Evaluate(from.y, to.y, t, options),
				f.Evaluate(from.z, to.z, t, options));
		}

		public Vector3 Add(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public float Distance(Vector3 a, Vector3 b)
		{
			double dx = b.x - a.x, dy = b.y - a.y, dz = b.z - a.z;
			return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}
	}
}
