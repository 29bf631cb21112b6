// Stand-in part of DOTween (namespace DG.Tweening.Core; the DOTween plug-in is not available here).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>
	/// Holds the running top-level tweens and advances them from a hidden component's Update and
	/// LateUpdate, on a DontDestroyOnLoad object made on first use. When that object is destroyed
	/// (for example by an engine reset) every tween is dropped.
	/// </summary>
	internal static class TweenManager
	{
		static readonly List<Tween> s_tweens = new List<Tween>();
		static DOTweenComponent s_driver;

		internal static void EnsureDriver()
		{
			if (s_driver != null)
				return;
			GameObject go = new GameObject("[DOTween]");
			s_driver = go.AddComponent<DOTweenComponent>();
			Object.DontDestroyOnLoad(go);
		}

		internal static void Add(Tween t)
		{
			EnsureDriver();
			s_tweens.Add(t);
		}

		/// <summary>Takes a tween off the update list without killing it (it was put in a sequence).</summary>
		internal static void Detach(Tween t)
		{
			s_tweens.Remove(t);
		}

		internal static void Kill(Tween t)
		{
			if (t.IsKilled)
				return;
			t.phase = Enums.TweenPhase.Killed;
			t.isPlaying = false;
			s_tweens.Remove(t);
			Sequence s = t as Sequence;
			if (s != null)
				s.KillNested();
		}

		internal static void Update(UpdateType type, float dt)
		{
			if (s_tweens.Count == 0)
				return;
			Tween[] snapshot = s_tweens.ToArray();
			for (int i = 0; i < snapshot.Length; i++)
			{
				Tween t = snapshot[i];
				if (t.updateType != type || t.IsKilled || t.parent != null)
					continue;
				t.Advance(dt);
			}
		}

		/// <summary>Kills the top-level tweens whose id or target equals targetOrId; completes them first if asked.</summary>
		internal static int KillMatching(object targetOrId, bool complete)
		{
			if (targetOrId == null)
				return 0;
			int count = 0;
			Tween[] snapshot = s_tweens.ToArray();
			for (int i = 0; i < snapshot.Length; i++)
			{
				Tween t = snapshot[i];
				if (t.IsKilled)
					continue;
				if (!Equals(targetOrId, t.id) && !Equals(targetOrId, t.target))
					continue;
				if (complete)
					t.CompleteNow();
				Kill(t);
				count++;
			}
			return count;
		}

		internal static void OnDriverDestroyed(DOTweenComponent driver)
		{
			if (!ReferenceEquals(driver, s_driver))
				return;
			s_driver = null;
			Tween[] snapshot = s_tweens.ToArray();
			for (int i = 0; i < snapshot.Length; i++)
				Kill(snapshot[i]);
			s_tweens.Clear();
		}
	}
}
