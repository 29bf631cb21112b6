// Stand-in for DOTween's DG.Tweening.Sequence (the DOTween plug-in is not available here).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// A timeline of tweens. Each nested tween sits at a start time; moving the sequence moves
	/// every nested tween it has reached to its own local time (its delay counts as an offset).
	/// Nested tweens are no longer updated on their own.
	/// </summary>
	public sealed class Sequence : Tween
	{
		struct Item
		{
			public float start;
			public Tween tween;
		}

		readonly List<Item> m_items = new List<Item>();
		float m_lastStart;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		void RecomputeDuration()
		{
			float d = 0f;
			for (int i = 0; i < m_items.Count; i++)
			{
				Item it = m_items[i];
				d = Math.Max(d, it.start + it.tween.SpanInSequence);
			}
			duration = d;
		}

		internal void Add(float start, Tween t)
		{
			if (t == null)
				throw new ArgumentNullException("t");
			if (t == this || t.parent != null || t.IsKilled || t.startupDone)
			{
				Debug.LogWarning("DOTween: a tween that is killed, started or already nested cannot be added to a sequence.");
				return;
			}
			TweenManager.Detach(t);
			t.parent = this;
			m_items.Add(new Item { start = Math.Max(0f, start), tween = t });
			m_lastStart = Math.Max(0f, start);
			RecomputeDuration();
		}

		internal float CurrentEnd
		{
			get
			{
				RecomputeDuration();
				return duration;
			}
		}

		internal float LastStart
		{
			get { return m_lastStart; }
		}

		internal override bool Startup()
		{
			RecomputeDuration();
			return true;
		}

		internal override void Apply(float p, bool forward)
		{
			float time = Eased(p) * duration;
			int n = m_items.Count;
			for (int k = 0; k < n; k++)
			{
				if (IsKilled)
					return;
				Item it = m_items[forward ? k : n - 1 - k];
				Tween t = it.tween;
				if (t.IsKilled)
					continue;
				float local = time - it.start - t.delay;
				if (local < 0f)
				{
					// Not reached yet; one that already ran goes back to its start.
					if (t.startupDone)
						t.Goto(0f);
					continue;
				}
				t.Goto(local);
			}
		}

		internal void KillNested()
		{
			for (int i = 0; i < m_items.Count; i++)
			{
				Tween t = m_items[i].tween;
				t.phase = Core.Enums.TweenPhase.Killed;
				Sequence s = t as Sequence;
				if (s != null)
					s.KillNested();
			}
		}
	}
}
