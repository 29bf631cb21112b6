// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions (the DOTween plug-in is not available here).
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Chained settings and callbacks of a tween, and the building of sequences.</summary>
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null)
			{
				t.ease = ease;
				t.easeCurve = null;
			}
			return t;
		}

		/// <summary>Eases by the curve's value at the linear progress (0..1).</summary>
		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
		{
			if (t != null)
				t.easeCurve = animCurve;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && !t.startupDone)
				t.delay = delay < 0f ? 0f : delay;
			return t;
		}

		/// <summary>Loops count times (-1 forever), keeping the loop type.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null && !t.startupDone)
				t.loops = loops == 0 ? 1 : loops;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null && !t.startupDone)
			{
				t.loops = loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		/// <summary>The end value becomes an offset from the start value.</summary>
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			if (t != null && !t.startupDone)
				t.isRelative = isRelative;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			if (t != null)
				t.id = id;
			return t;
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
		{
			if (t != null)
				t.updateType = updateType;
			return t;
		}

		/// <summary>The duration given at creation is read as a speed in units per second.</summary>
		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
		{
			if (t != null && !t.startupDone)
				t.isSpeedBased = isSpeedBased;
			return t;
		}

		public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
		{
			if (t != null && tweenParams != null)
				tweenParams.ApplyTo(t);
			return t;
		}

		/// <summary>Called the first time the tween runs, after its delay.</summary>
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onStart = action;
			return t;
		}

		/// <summary>Called when the tween reaches its end (after all loops).</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onComplete = action;
			return t;
		}

		/// <summary>Adds t at the end of the sequence.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && !s.IsKilled)
				s.Add(s.CurrentEnd, t);
			return s;
		}

		/// <summary>Adds t at the start time of the last tween added.</summary>
		public static Sequence Join(this Sequence s, Tween t)
		{
			if (s != null && !s.IsKilled)
				s.Add(s.LastStart, t);
			return s;
		}

		/// <summary>Adds t at the given time of the sequence.</summary>
		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			if (s != null && !s.IsKilled)
				s.Add(atPosition, t);
			return s;
		}
	}
}
