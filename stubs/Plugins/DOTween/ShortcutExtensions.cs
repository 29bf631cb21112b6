// Stand-in for DOTween's shortcut extensions on engine types (DG.Tweening; the DOTween plug-in is not available here).
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// Tweens of engine objects' properties. Each tween's target is the object it was called on,
	/// so DOKill on that object (or DOTween.Kill with it) stops it.
	/// </summary>
	public static class ShortcutExtensions
	{
		static Tweener Make<T>(ITweenPlugin<T> plugin, object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, bool snapping)
		{
			ValueTweener<T> t = new ValueTweener<T>(plugin, getter, setter, endValue, duration);
			t.options.snapping = snapping;
			return DOTween.Start(t, target);
		}

		// ---- Transform: position

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make(Vector3Plugin.Instance, target, () => target.position, x => target.position = x, endValue, duration, snapping);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(FloatPlugin.Instance, target, () => target.position.x, x =>
			{
				Vector3 p = target.position;
				p.x = x;
				target.position = p;
			}, endValue, duration, snapping);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(FloatPlugin.Instance, target, () => target.position.y, y =>
			{
				Vector3 p = target.position;
				p.y = y;
				target.position = p;
			}, endValue, duration, snapping);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make(Vector3Plugin.Instance, target, () => target.localPosition, x => target.localPosition = x, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(FloatPlugin.Instance, target, () => target.localPosition.x, x =>
			{
				Vector3 p = target.localPosition;
				p.x = x;
				target.localPosition = p;
			}, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(FloatPlugin.Instance, target, () => target.localPosition.y, y =>
			{
				Vector3 p = target.localPosition;
				p.y = y;
				target.localPosition = p;
			}, endValue, duration, snapping);
		}

		// ---- Transform: rotation and scale

		/// <summary>
		/// Turns to the given Euler angles. Fast takes the shortest way on each axis;
		/// FastBeyond360 turns through the whole difference (e.g. 1440 is four turns).
		/// </summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			ValueTweener<Vector3> t = new ValueTweener<Vector3>(Vector3Plugin.Instance,
				() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration);
			// In this stub, every mode other than Fast tweens the Euler angles straight to
			// endValue, as FastBeyond360 does. In DOTween, WorldAxisAdd instead adds endValue as a
			// rotation around world axes, and LocalAxisAdd adds it around the transform's local
			// axes.
			if (mode == RotateMode.Fast)
			{
				t.endFromStart = (start, end) => new Vector3(
					start.x + ShortestAngle(start.x, end.x),
					start.y + ShortestAngle(start.y, end.y),
					start.z + ShortestAngle(start.z, end.z));
			}
			return DOTween.Start(t, target);
		}

		static float ShortestAngle(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f)
				d -= 360f;
			else if (d < -180f)
				d += 360f;
			return d;
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Make(Vector3Plugin.Instance, target, () => target.localScale, x => target.localScale = x, endValue, duration, false);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Make(FloatPlugin.Instance, target, () => target.localScale.y, y =>
			{
				Vector3 s = target.localScale;
				s.y = y;
				target.localScale = s;
			}, endValue, duration, false);
		}

		/// <summary>Adds byValue to the scale over time, so other tweens of the scale still add up.</summary>
		public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
		{
			Vector3 applied = Vector3.zero;
			return Make(Vector3Plugin.Instance, target, () => applied, x =>
			{
				Vector3 s = target.localScale;
				target.localScale = new Vector3(s.x + x.x - applied.x, s.y + x.y - applied.y, s.z + x.z - applied.z);
				applied = x;
			}, byValue, duration, false);
		}

		// ---- RectTransform

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Make(Vector2Plugin.Instance, target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, snapping);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Make(FloatPlugin.Instance, target, () => target.anchoredPosition.x, x =>
			{
				Vector2 p = target.anchoredPosition;
				p.x = x;
				target.anchoredPosition = p;
			}, endValue, duration, snapping);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Make(FloatPlugin.Instance, target, () => target.anchoredPosition.y, y =>
			{
				Vector2 p = target.anchoredPosition;
				p.y = y;
				target.anchoredPosition = p;
			}, endValue, duration, snapping);
		}

		// ---- Colour and alpha

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Make(FloatPlugin.Instance, target, () => target.alpha, a => target.alpha = a, endValue, duration, false);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Make(FloatPlugin.Instance, target, () => target.color.a, a =>
			{
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration, false);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return Make(ColorPlugin.Instance, target, () => target.color, c => target.color = c, endValue, duration, false);
		}

		/// <summary>Tweens a named colour property of the material.</summary>
		public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
		{
			return Make(ColorPlugin.Instance, target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration, false);
		}

		// ---- Killing

		/// <summary>Kills the tweens whose target is this object (completing them first if asked).</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}
}
