// Stands in for DOTween (DG.Tweening): the shortcut, settings and control extension methods the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Tweener Move(Transform target, float duration, Func<Vector3, float, Vector3> at)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 s = target.localPosition;
				return e => target.localPosition = at(s, e);
			});
		}

		static Tweener Scale(Transform target, float duration, Func<Vector3, float, Vector3> at)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 s = target.localScale;
				return e => target.localScale = at(s, e);
			});
		}

		static float L(float a, float b, float e) => a + (b - a) * e;

		/// <summary>
		/// This stub ignores snapping, whereas DOTween with snapping set to true rounds the
		/// position to whole numbers.
		/// </summary>
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Move(target, duration, (s, e) => Vector3.LerpUnclamped(s, endValue, e));
		}

		// One axis moves; the others keep what they have at each step, as DOTween's axis constraint does.
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Move(target, duration, (s, e) => { Vector3 p = target.localPosition; p.x = L(s.x, endValue, e); return p; });
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Move(target, duration, (s, e) => { Vector3 p = target.localPosition; p.y = L(s.y, endValue, e); return p; });
		}

		// WorldAxisAdd turns by endValue from where it is; Fast turns to endValue.
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 s = target.localEulerAngles;
				// Here every mode other than Fast adds endValue, FastBeyond360 included, although
				// DOTween turns FastBeyond360 to endValue. Fast here lerps the Euler angles
				// straight, where DOTween takes the shortest way round.
				Vector3 end = mode == RotateMode.Fast ? endValue : s + endValue;
				return e => target.localEulerAngles = Vector3.LerpUnclamped(s, end, e);
			});
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return Scale(target, duration, (s, e) => Vector3.LerpUnclamped(s, new Vector3(endValue, endValue, endValue), e));
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Scale(target, duration, (s, e) => { Vector3 p = target.localScale; p.x = L(s.x, endValue, e); return p; });
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Scale(target, duration, (s, e) => { Vector3 p = target.localScale; p.y = L(s.y, endValue, e); return p; });
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }

		public static Sequence Append(this Sequence s, Tween t) { s.Add(t); return s; }
		public static Sequence AppendInterval(this Sequence s, float interval) { s.Add(new Tweener(null, interval, () => e => { })); return s; }
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(new Tweener(null, 0f, () => e => { }).OnComplete(callback)); return s; }
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null) t.DoKill(complete);
		}
	}
}
