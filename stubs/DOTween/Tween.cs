// Stands in for DOTween (DG.Tweening): the tween types Tween, Tweener, Sequence and their stepping over the frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>
	/// Only eight of DOTween's ease types exist in this stub.
	/// </summary>
	public enum Ease { Linear, OutQuad, InOutQuad, InQuart, OutQuart, InCirc, InBack, OutBack }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, WorldAxisAdd }

	/// <summary>
	/// Empty in this stub, unlike DOTween, whose TweenParams carries settings that SetAs applies.
	/// </summary>
	public class TweenParams { }

	public abstract class Tween
	{
		internal object id, target;
		internal float delay, duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal float overshoot = 1.70158f;
		internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;
		internal bool active = true;
		bool started;
		float waited, position;
		int completedLoops;

		// Captures the start values (on first play, after the delay, as DOTween does).
		protected abstract void Startup();
		// Shows the tween at time pos (0..duration) of loop number loop.
		protected abstract void Apply(int loop, float pos);

		internal float FullDuration => delay + duration * Math.Max(loops, 1);

		internal void Step(float dt)
		{
			if (!started)
			{
				waited += dt;
				if (waited < delay) return;
				dt = waited - delay;
				started = true;
				Startup();
				Call(onStart);
				if (!active) return;
			}
			position += dt;
			while (position >= duration)
			{
				Apply(completedLoops, duration);
				completedLoops++;
				if (loops >= 0 && completedLoops >= Math.Max(loops, 1))
				{
					DOTween.Remove(this);
					Call(onUpdate);
					Call(onStepComplete);
					Call(onComplete);
					return;
				}
				Call(onStepComplete);
				if (!active) return;
				position -= duration;
				if (duration <= 0f) break;
			}
			Apply(completedLoops, position);
			Call(onUpdate);
		}

		internal void DoKill(bool complete)
		{
			if (!active) return;
			DOTween.Remove(this);
			if (!complete || loops < 0) return;
			if (!started)
			{
				started = true;
				Startup();
			}
			Apply(Math.Max(loops, 1) - 1, duration);
			Call(onUpdate);
			Call(onComplete);
		}

		// DOTween's safe mode: an error in a callback is logged (and listed in EngineHost.Errors) and the tween goes on.
		static void Call(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { EngineHost.Report(e); }
		}

		protected float Eased(int loop, float pos)
		{
			float t = duration > 0f ? pos / duration : 1f;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case Ease.InQuart: return t * t * t * t;
				case Ease.OutQuart: return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
				case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
				case Ease.InBack: return t * t * ((overshoot + 1f) * t - overshoot);
				case Ease.OutBack: t -= 1f; return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
				default: return -t * (t - 2f);
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Action<float>> startup;
		Action<float> set;

		// startup reads the start value and returns the setter of an eased 0..1 fraction.
		internal Tweener(object target, float duration, Func<Action<float>> startup)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
			DOTween.Add(this);
		}

		protected override void Startup() { set = startup(); }
		protected override void Apply(int loop, float pos) { set(Eased(loop, pos)); }
	}

	public class Sequence : Tween
	{
		readonly List<float> times = new List<float>();
		readonly List<Tween> items = new List<Tween>();
		float shown;

		internal Sequence()
		{
			ease = Ease.Linear;
			DOTween.Add(this);
		}

		// Places a tween (a callback is a tween of no duration) at the end; the sequence plays it from now on.
		internal void Add(Tween t)
		{
			DOTween.Remove(t);
			t.active = true;
			times.Add(duration);
			items.Add(t);
			duration += t.FullDuration;
		}

		protected override void Startup() { }

		// Plays each part by the time that fell in its span since the last call.
		protected override void Apply(int loop, float pos)
		{
			for (int i = 0; i < items.Count; i++)
			{
				Tween t = items[i];
				float from = Math.Max(shown, times[i]), end = times[i] + t.FullDuration, to = Math.Min(pos, end);
				if (!t.active || to < from) continue;
				t.Step(to - from);
				if (to >= end) t.DoKill(true);
			}
			shown = pos;
		}
	}
}
