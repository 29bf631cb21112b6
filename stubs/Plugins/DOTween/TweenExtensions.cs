// Stand-in for DOTween's DG.Tweening.TweenExtensions (the DOTween plug-in is not available here).
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Control and queries of a tween.</summary>
	public static class TweenExtensions
	{
		/// <summary>Resumes a paused tween (new tweens play by themselves).</summary>
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && !t.IsKilled && t.parent == null && !t.IsComplete)
				t.isPlaying = true;
			return t;
		}

		/// <summary>Seconds the tween lasts, without its delay; infinite when it loops forever.</summary>
		public static float Duration(this Tween t, bool includeLoops = true)
		{
			if (t == null)
				return 0f;
			Sequence s = t as Sequence;
			float d = s != null ? s.CurrentEnd : t.duration;
			if (!includeLoops)
				return d;
			if (t.loops < 0)
				return float.PositiveInfinity;
			return d * System.Math.Max(t.loops, 1);
		}

		/// <summary>A yield instruction that waits until the tween completes or is killed.</summary>
		public static CustomYieldInstruction WaitForCompletion(this Tween t)
		{
			return new TweenCompletionWait(t);
		}

		sealed class TweenCompletionWait : CustomYieldInstruction
		{
			readonly Tween m_tween;

			public TweenCompletionWait(Tween t)
			{
				m_tween = t;
			}

			public override bool keepWaiting
			{
				get { return m_tween != null && !m_tween.IsKilled && !m_tween.IsComplete; }
			}
		}
	}
}
