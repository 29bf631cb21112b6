// Stand-in for DOTween's DG.Tweening.Tween (the DOTween plug-in is not available here).
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Base of tweens and sequences. A tween waits out its delay, then moves through
	/// duration × loops seconds of game time, applying its value each frame; it calls OnStart when it
	/// first runs after the delay and OnComplete when it reaches the end, and is then killed unless
	/// auto-kill is off. Tweens placed in a <see cref="Sequence"/> are driven by that sequence.
	/// </summary>
	public abstract class Tween
	{
		internal object id;
		internal object target;
		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.Unset;
		internal AnimationCurve easeCurve;
		internal bool isRelative;
		internal bool isSpeedBased;
		internal UpdateType updateType = UpdateType.Normal;
		internal bool autoKill = true;
		internal TweenCallback onStart;
		internal TweenCallback onComplete;

		internal TweenPhase phase = TweenPhase.Created;
		internal bool isPlaying = true;
		internal Sequence parent;
		internal float elapsedDelay;
		// Time run since the end of the delay, over all loops.
		internal float position;
		internal bool startupDone;
		internal bool startFired;

		internal bool IsKilled
		{
			get { return phase == TweenPhase.Killed; }
		}

		internal bool IsComplete
		{
			get { return phase == TweenPhase.Complete; }
		}

		/// <summary>Duration of all loops; infinite when looping forever.</summary>
		internal float FullDuration
		{
			get
			{
				if (loops < 0)
					return float.PositiveInfinity;
				return duration * Math.Max(loops, 1);
			}
		}

		/// <summary>Time this tween takes inside a sequence: its delay plus all its loops (one when endless).</summary>
		internal float SpanInSequence
		{
			get
			{
				float full = FullDuration;
				if (float.IsInfinity(full))
					full = duration;
				return delay + full;
			}
		}

		/// <summary>Reads start values before the first frame that runs. False when the target is gone.</summary>
		internal abstract bool Startup();

		/// <summary>Applies the value for linear progress p (0..1) through the current loop.</summary>
		internal abstract void Apply(float p, bool forward);

		/// <summary>True when the tween works on an engine object that has been destroyed.</summary>
		internal bool TargetDestroyed()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return !ReferenceEquals(o, null) && o == null;
		}

		internal float Eased(float p)
		{
			return EaseFunctions.Evaluate(ease, easeCurve, p);
		}

		/// <summary>Advances a top-level tween by dt seconds of game time.</summary>
		internal void Advance(float dt)
		{
			if (phase == TweenPhase.Killed || phase == TweenPhase.Complete || !isPlaying)
				return;
			if (elapsedDelay < delay)
			{
				phase = TweenPhase.Delay;
				elapsedDelay += dt;
				if (elapsedDelay < delay)
					return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			Goto(position + dt);
		}

		/// <summary>Moves to a time after the delay, applies the value and fires the callbacks due.</summary>
		internal void Goto(float newPosition)
		{
			if (phase == TweenPhase.Killed)
				return;
			if (TargetDestroyed())
			{
				TweenManager.Kill(this);
				return;
			}
			if (!startupDone)
			{
				startupDone = true;
				bool ok;
				try
				{
					ok = Startup();
				}
				catch (Exception e)
				{
					Debug.LogWarning("DOTween: a tween could not read its start value and was killed: " + e.Message);
					ok = false;
				}
				if (!ok)
				{
					TweenManager.Kill(this);
					return;
				}
			}
			if (!startFired)
			{
				startFired = true;
				phase = TweenPhase.Running;
				Fire(onStart);
				if (phase == TweenPhase.Killed)
					return;
			}

			float full = FullDuration;
			if (newPosition < 0f)
				newPosition = 0f;
			bool reachesEnd = !float.IsInfinity(full) && newPosition >= full;
			if (reachesEnd)
				newPosition = full;
			bool forward = newPosition >= position;
			position = newPosition;

			int loopIndex;
			float p;
			if (duration <= 0f)
			{
				loopIndex = reachesEnd ? Math.Max(loops, 1) - 1 : 0;
				p = 1f;
			}
			else if (reachesEnd)
			{
				loopIndex = Math.Max(loops, 1) - 1;
				p = 1f;
			}
			else
			{
				loopIndex = (int)Math.Floor(newPosition / duration);
				p = (newPosition - loopIndex * duration) / duration;
			}
			if (loopType == LoopType.Yoyo && (loopIndex % 2) == 1)
			{
				p = 1f - p;
				forward = !forward;
			}

			try
			{
				Apply(p, forward);
			}
			catch (Exception e)
			{
				Debug.LogWarning("DOTween: a tween failed to set its value and was killed: " + e.Message);
				TweenManager.Kill(this);
				return;
			}
			if (phase == TweenPhase.Killed)
				return;

			if (reachesEnd)
			{
				if (phase != TweenPhase.Complete)
				{
					phase = TweenPhase.Complete;
					if (parent == null)
						isPlaying = false;
					Fire(onComplete);
					if (autoKill && parent == null && phase == TweenPhase.Complete)
						TweenManager.Kill(this);
				}
			}
			else if (phase == TweenPhase.Complete)
			{
				phase = TweenPhase.Running;
			}
		}

		/// <summary>Jumps to the end (firing OnComplete) unless the tween loops forever.</summary>
		internal void CompleteNow()
		{
			if (phase == TweenPhase.Killed || phase == TweenPhase.Complete)
				return;
			float full = FullDuration;
			if (float.IsInfinity(full))
				return;
			elapsedDelay = delay;
			Goto(full);
		}

		internal static void Fire(TweenCallback callback)
		{
			if (callback == null)
				return;
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogError("DOTween: an error in a tween callback: " + e);
			}
		}
	}
}
