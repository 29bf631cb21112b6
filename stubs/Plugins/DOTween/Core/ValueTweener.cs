// Stand-in part of DOTween (namespace DG.Tweening.Core; the DOTween plug-in is not available here).
using System;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>
	/// A tween of one value of type T through a getter and a setter. The start value is read when
	/// the tween first runs (after its delay) unless ChangeStartValue fixed it.
	/// </summary>
	public sealed class ValueTweener<T> : Tweener
	{
		readonly DOGetter<T> m_getter;
		readonly DOSetter<T> m_setter;
		readonly ITweenPlugin<T> m_plugin;
		internal PlugOptions options;
		// Optional adjustment of the end value once the start is known (e.g. shortest rotation).
		internal Func<T, T, T> endFromStart;

		T m_start;
		T m_end;
		bool m_startFixed;
		bool m_relativeApplied;
		readonly float m_durationOrSpeed;

		internal ValueTweener(ITweenPlugin<T> plugin, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
		{
			m_plugin = plugin;
			m_getter = getter;
			m_setter = setter;
			m_end = endValue;
			this.duration = duration < 0f ? 0f : duration;
			m_durationOrSpeed = duration;
		}

		internal override bool Startup()
		{
			if (!m_startFixed)
				m_start = m_getter();
			if (isRelative && !m_relativeApplied)
			{
				m_end = m_plugin.Add(m_start, m_end);
				m_relativeApplied = true;
			}
			if (endFromStart != null)
				m_end = endFromStart(m_start, m_end);
			if (isSpeedBased)
			{
				float distance = m_plugin.Distance(m_start, m_end);
				duration = m_durationOrSpeed > 0f ? distance / m_durationOrSpeed : 0f;
			}
			return true;
		}

		internal override void Apply(float p, bool forward)
		{
			m_setter(m_plugin.Evaluate(m_start, m_end, Eased(p), options));
		}

		public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1f)
		{
			if (IsKilled)
				return this;
			if (!(newStartValue is T))
			{
				Debug.LogWarning("DOTween: ChangeStartValue was given a " +
					(newStartValue == null ? "null" : newStartValue.GetType().Name) +
					" for a tween of " + typeof(T).Name + "; ignored.");
				return this;
			}
			m_start = (T)newStartValue;
			m_startFixed = true;
			if (newDuration > 0f)
				duration = newDuration;
			position = 0f;
			elapsedDelay = 0f;
			if (phase == Enums.TweenPhase.Complete)
				phase = Enums.TweenPhase.Running;
			if (!TargetDestroyed())
				m_setter(m_start);
			return this;
		}
	}
}
