// Stands in for DOTween (DG.Tweening): the DOTween entry class and the hidden component that steps the tweens each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent driver;

		// The playing tweens; none once the driver object is gone (EngineHost.Reset destroys it).
		static List<Tween> Playing
		{
			get
			{
				if (driver == null) tweens.Clear();
				return tweens;
			}
		}

		internal static void Add(Tween t)
		{
			if (driver == null)
			{
				tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(t);
		}

		internal static void Remove(Tween t)
		{
			t.active = false;
			tweens.Remove(t);
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in Playing.ToArray())
			{
				if (!t.active) continue;
				// Safe mode: a tween whose target was destroyed, or whose getter/setter fails, stops.
				if (t.target is Object o && o == null)
				{
					Remove(t);
					continue;
				}
				try { t.Step(dt); }
				catch (System.Exception e)
				{
					EngineHost.Report(e);
					Remove(t);
				}
			}
		}

		public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
		{
			return new Tweener(null, duration, () =>
			{
				long s = getter();
				return e => setter((long)System.Math.Round(s + (endValue - s) * (double)e));
			});
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return new Tweener(null, duration, () =>
			{
				float s = getter().a;
				return e =>
				{
					Color c = getter();
					c.a = s + (endValue - s) * e;
					setter(c);
				};
			});
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		// Kills the tweens whose id or target is targetOrId; complete=true first jumps them to their end.
		public static int Kill(object targetOrId, bool complete = false)
		{
			if (targetOrId == null) return 0;
			int n = 0;
			foreach (Tween t in Playing.ToArray())
			{
				if (t.active && (targetOrId.Equals(t.id) || targetOrId.Equals(t.target)))
				{
					t.DoKill(complete);
					n++;
				}
			}
			return n;
		}

		public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
		{
			return Playing.Exists(t => t.active && (targetOrId.Equals(t.id) || targetOrId.Equals(t.target)));
		}
	}

	// The hidden driver, like DOTween's own DOTweenComponent.
	class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}
}
