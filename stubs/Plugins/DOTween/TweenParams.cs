// Stand-in for DOTween's DG.Tweening.TweenParams (the DOTween plug-in is not available here).
namespace DG.Tweening
{
	/// <summary>A set of settings that SetAs copies onto a tween.</summary>
	public class TweenParams
	{
		internal float? delay;
		internal Ease? ease;

		public TweenParams SetDelay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public TweenParams SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		internal void ApplyTo(Tween t)
		{
			if (delay.HasValue)
				t.delay = delay.Value;
			if (ease.HasValue)
			{
				t.ease = ease.Value;
				t.easeCurve = null;
			}
		}
	}
}
