// Stand-in for DOTween's DG.Tweening.DOTween (the DOTween plug-in is not available here).
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Creates generic tweens and sequences and kills tweens by id or target.</summary>
	public static class DOTween
	{
		internal static bool s_useSafeMode = true;
		internal static LogBehaviour s_logBehaviour = LogBehaviour.ErrorsOnly;

		/// <summary>Sets the global options; tweens work without calling it.</summary>
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			if (useSafeMode.HasValue)
				s_useSafeMode = useSafeMode.Value;
			if (logBehaviour.HasValue)
				s_logBehaviour = logBehaviour.Value;
			TweenManager.EnsureDriver();
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Start(new ValueTweener<float>(FloatPlugin.Instance, getter, setter, endValue, duration), null);
		}

		public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return Start(new ValueTweener<Vector2>(Vector2Plugin.Instance, getter, setter, endValue, duration), null);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Start(new ValueTweener<Vector3>(Vector3Plugin.Instance, getter, setter, endValue, duration), null);
		}

		/// <summary>Tweens only the alpha of a colour read and written through getter and setter.</summary>
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return To(() => getter().a, a =>
			{
				Color c = getter();
				c.a = a;
				setter(c);
			}, endValue, duration);
		}

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			TweenManager.Add(s);
			return s;
		}

		/// <summary>Kills every running tween whose id or target is targetOrId; returns how many.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			return TweenManager.KillMatching(targetOrId, complete);
		}

		internal static T Start<T>(T tween, object target) where T : Tween
		{
			tween.target = target;
			TweenManager.Add(tween);
			return tween;
		}
	}
}
