// Stand-in part of DOTween (namespace DG.Tweening.Core.Easing; the DOTween plug-in is not available here).
using System;
using UnityEngine;

namespace DG.Tweening.Core.Easing
{
	/// <summary>
	/// Maps a linear progress t in [0,1] to the eased progress of an <see cref="Ease"/> or of an
	/// <see cref="AnimationCurve"/>. Back, elastic and bounce curves may leave [0,1] in between.
	/// </summary>
	public static class EaseFunctions
	{
		public const Ease DefaultEase = Ease.OutQuad;

		const double HalfPi = Math.PI / 2.0;
		/// <summary>
		/// The overshoot of the back curves is fixed in this stub at 1.70158, unlike DOTween, where
		/// SetEase can give each tween its own overshoot, with 1.70158 as the default.
		/// </summary>
		const double BackOvershoot = 1.70158;

		public static float Evaluate(Ease ease, AnimationCurve curve, float t)
		{
			if (curve != null)
				return curve.Evaluate(t);
			return Evaluate(ease, t);
		}

		public static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			double x = t;
			switch (ease)
			{
				case Ease.Unset: return Evaluate(DefaultEase, t);
				case Ease.Linear: return t;

				case Ease.InSine: return (float)(1.0 - Math.Cos(x * HalfPi));
				case Ease.OutSine: return (float)Math.Sin(x * HalfPi);
				case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1.0) / 2.0);

				case Ease.InQuad: return (float)PowIn(x, 2);
				case Ease.OutQuad: return (float)PowOut(x, 2);
				case Ease.InOutQuad: return (float)PowInOut(x, 2);
				case Ease.InCubic: return (float)PowIn(x, 3);
				case Ease.OutCubic: return (float)PowOut(x, 3);
				case Ease.InOutCubic: return (float)PowInOut(x, 3);
				case Ease.InQuart: return (float)PowIn(x, 4);
				case Ease.OutQuart: return (float)PowOut(x, 4);
				case Ease.InOutQuart: return (float)PowInOut(x, 4);
				case Ease.InQuint: return (float)PowIn(x, 5);
				case Ease.OutQuint: return (float)PowOut(x, 5);
				case Ease.InOutQuint: return (float)PowInOut(x, 5);

				case Ease.InExpo: return (float)Math.Pow(2.0, 10.0 * x - 10.0);
				case Ease.OutExpo: return (float)(1.0 - Math.Pow(2.0, -10.0 * x));
				case Ease.InOutExpo:
					return x < 0.5
						? (float)(Math.Pow(2.0, 20.0 * x - 10.0) / 2.0)
						: (float)((2.0 - Math.Pow(2.0, -20.0 * x + 10.0)) / 2.0);

				case Ease.InCirc: return (float)(1.0 - Math.Sqrt(1.0 - x * x));
				case Ease.OutCirc: return (float)Math.Sqrt(1.0 - (x - 1.0) * (x - 1.0));
				case Ease.InOutCirc:
					return x < 0.5
						? (float)((1.0 - Math.Sqrt(1.0 - 4.0 * x * x)) / 2.0)
						: (float)((Math.Sqrt(1.0 - Math.Pow(-2.0 * x + 2.0, 2)) + 1.0) / 2.0);

				case Ease.InElastic: return (float)(1.0 - OutElastic(1.0 - x));
				case Ease.OutElastic: return (float)OutElastic(x);
				case Ease.InOutElastic:
					return x < 0.5
						? (float)((1.0 - OutElastic(1.0 - 2.0 * x)) / 2.0)
						: (float)((1.0 + OutElastic(2.0 * x - 1.0)) / 2.0);

				case Ease.InBack: return (float)InBack(x, BackOvershoot);
				case Ease.OutBack: return (float)(1.0 - InBack(1.0 - x, BackOvershoot));
				case Ease.InOutBack:
				{
					double s = BackOvershoot * 1.525;
					return x < 0.5
						? (float)(InBack(2.0 * x, s) / 2.0)
						: (float)((2.0 - InBack(2.0 - 2.0 * x, s)) / 2.0);
				}

				case Ease.InBounce: return (float)(1.0 - OutBounce(1.0 - x));
				case Ease.OutBounce: return (float)OutBounce(x);
				case Ease.InOutBounce:
					return x < 0.5
						? (float)((1.0 - OutBounce(1.0 - 2.0 * x)) / 2.0)
						: (float)((1.0 + OutBounce(2.0 * x - 1.0)) / 2.0);

				default: return t;
			}
		}

		static double PowIn(double x, int p)
		{
			return Math.Pow(x, p);
		}

		static double PowOut(double x, int p)
		{
			return 1.0 - Math.Pow(1.0 - x, p);
		}

		static double PowInOut(double x, int p)
		{
			return x < 0.5
				? Math.Pow(2.0, p - 1) * Math.Pow(x, p)
				: 1.0 - Math.Pow(-2.0 * x + 2.0, p) / 2.0;
		}

		// Overshoots backwards by about s/10 before heading to the end.
		static double InBack(double x, double s)
		{
			return x * x * ((s + 1.0) * x - s);
		}

		// A decaying sine that settles on 1.
		static double OutElastic(double x)
		{
			if (x <= 0.0) return 0.0;
			if (x >= 1.0) return 1.0;
			// The elastic period is fixed in this stub at 0.3 with no amplitude setting, unlike
			// DOTween, where SetEase can give each tween its own amplitude and period.
			double period = 0.3;
			return Math.Pow(2.0, -10.0 * x) * Math.Sin((x - period / 4.0) * (2.0 * Math.PI) / period) + 1.0;
		}

		// Four parabolic arcs of shrinking height, touching 1 at the end of each.
		static double OutBounce(double x)
		{
			const double k = 7.5625;
			const double d = 2.75;
			if (x < 1.0 / d)
				return k * x * x;
			if (x < 2.0 / d)
			{
				x -= 1.5 / d;
				return k * x * x + 0.75;
			}
			if (x < 2.5 / d)
			{
				x -= 2.25 / d;
				return k * x * x + 0.9375;
			}
			x -= 2.625 / d;
			return k * x * x + 0.984375;
		}
	}
}
