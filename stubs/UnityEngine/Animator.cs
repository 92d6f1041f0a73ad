// Stands in for Unity's engine: Animator, playing clips that the host registers and firing their events by SendMessage.
//
// Clips are registered from outside (the example), keyed by the RuntimeAnimatorController's name; controller null (or "*")
// gives a fallback entry used by every Animator whose controller has no entry of that name (also one without a controller):
//   Animator.DefineClip(string controller, string stateOrBool, float length, bool loop, params AnimationEvent[] events)
//       a clip for a state (entered by Play(state)) or for a bool parameter (entered by SetBool(param, true)).
//   Animator.DefineDefaultState(string controller, string stateOrBool)
//       the state entered when the Animator is enabled/activated or given a controller, and after a non-looping clip ends.
//       Without one: "Idle" when a clip has that name, else no state.
//   Animator.ClearClips()   forgets every registration (EngineHost.Reset keeps them).
//   new AnimationEvent(float time, string functionName[, object parameter])   time in seconds into the clip.
// Playing: each frame the state's time advances by deltaTime * speed; each event whose time is passed is sent as
// gameObject.SendMessage(functionName[, parameter]) (an error line is logged if nothing receives it). A looping clip wraps;
// a non-looping one returns to the default state at its end. SetBool(p, false) while in p's clip returns to the most recently
// set bool that is still true and has a clip, else to the default state. ForceStateNormalizedTime(t) jumps within the
// current clip (events from there on fire again). Enabling the Animator resets its bools and enters the default state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public object parameter;
		public AnimationEvent() { }
		public AnimationEvent(float time, string functionName, object parameter = null) { this.time = time; this.functionName = functionName; this.parameter = parameter; }
	}

	public class Animator : Behaviour
	{
		class Clip { public string state; public float length; public bool loop; public AnimationEvent[] events; }

		static readonly Dictionary<(string, string), Clip> clips = new Dictionary<(string, string), Clip>();
		static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();

		public static void DefineClip(string controller, string stateOrBool, float length, bool loop, params AnimationEvent[] events) =>
			clips[(controller ?? "*", stateOrBool)] = new Clip { state = stateOrBool, length = length, loop = loop, events = events ?? new AnimationEvent[0] };
		public static void DefineDefaultState(string controller, string stateOrBool) => defaults[controller ?? "*"] = stateOrBool;
		public static void ClearClips() { clips.Clear(); defaults.Clear(); }

		RuntimeAnimatorController controller;
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] List<string> boolOrder = new List<string>();
		[NonSerialized] string state = "";
		[NonSerialized] Clip clip;
		[NonSerialized] float time, from;
		[NonSerialized] int generation;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get => controller;
			set { controller = value; if (isOn) Restart(); }
		}

		Clip Lookup(string s)
		{
			if (s == null) return null;
			if (controller != null && clips.TryGetValue((controller.name, s), out Clip c)) return c;
			return clips.TryGetValue(("*", s), out c) ? c : null;
		}

		string DefaultState()
		{
			if (controller != null && defaults.TryGetValue(controller.name, out string d)) return d;
			if (defaults.TryGetValue("*", out d)) return d;
			return Lookup("Idle") != null ? "Idle" : "";
		}

		void Restart()
		{
			bools = new Dictionary<string, bool>();
			boolOrder = new List<string>();
			Enter(DefaultState());
		}

		void Enter(string s)
		{
			generation++;
			state = s;
			clip = Lookup(s);
			time = 0f;
			from = -1e-6f;
		}

		internal override void EngineEnable() => Restart();

		public void Play(string stateName) => Enter(stateName);

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			boolOrder.Remove(name);
			boolOrder.Add(name);
			if (value)
			{
				if (state != name && Lookup(name) != null) Enter(name);
			}
			else if (state == name) Enter(Fallback());
		}

		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

		string Fallback()
		{
			for (int i = boolOrder.Count - 1; i >= 0; i--)
				if (GetBool(boolOrder[i]) && Lookup(boolOrder[i]) != null) return boolOrder[i];
			return DefaultState();
		}

		public void ForceStateNormalizedTime(float normalizedTime)
		{
			generation++;
			time = clip == null ? 0f : normalizedTime * clip.length;
			from = time - 1e-6f;
		}

		internal override void EngineTick(float dt)
		{
			if (clip == null) return;
			float to = time + dt * speed;
			for (int guard = 0; guard < 100 && clip != null; guard++)
			{
				Clip c = clip;
				int gen = generation;
				float end = Math.Min(to, c.length);
				foreach (AnimationEvent e in c.events)
				{
					if (e.time <= from || e.time > end) continue;
					Fire(c, e);
					if (gen != generation || destroyed || !isOn) return;
				}
				time = from = end;
				if (to < c.length || (to == c.length && c.loop)) { time = to; return; }
				if (c.length <= 0f && c.loop) return;
				if (c.loop) { to -= c.length; time = 0f; from = -1e-6f; continue; }
				string d = DefaultState();
				if (d == state) { time = c.length; return; }
				to -= c.length;
				Enter(d);
			}
		}

		void Fire(Clip c, AnimationEvent e)
		{
			bool received = false;
			foreach (Component comp in gameObject.components.ToArray())
				if (comp is MonoBehaviour mb && !mb.destroyed && EngineHost.CallMessage(mb, e.functionName, e.parameter)) received = true;
			if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + c.state + "' has no receiver! Are you missing a component?");
		}
	}
}
