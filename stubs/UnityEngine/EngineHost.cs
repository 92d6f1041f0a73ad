// Stands in for Unity's engine: the player loop and world (frames, life cycle, coroutines, destroys, scenes) and the host API the start and the tests drive.
//
// Host API (what Unity's player would do; the example and the tests call it):
//   EngineHost.Reset(int seed = 0)      fresh world: every object (DontDestroyOnLoad ones too) is dropped without messages;
//                                       time, frame count, FrameStep, input, coroutines, Invoke timers, the Resources cache and
//                                       the loaded level are cleared; Random is re-seeded; PlayerPrefs is reloaded from its file.
//                                       Registered scene builders are KEPT.
//   EngineHost.RegisterScene(int index, string name, Action build)   scene content for Application.LoadLevel(index|name).
//   EngineHost.LoadScene(int index)     loads at once (as at start-up): destroys what is not DontDestroyOnLoad, runs the builder.
//   EngineHost.Build(Action build)      runs code as scene loading does (LoadScene uses it): while it runs, added components are
//                                       neither filled nor awake; afterwards each gets its placeholders (FillPlaceholders), then
//                                       Awake/OnEnable in creation order when active. So the builder can tag, size arrays, hide.
//   EngineHost.Step()                   one frame: Start (not yet started), Update, engine components (Animator), Invoke
//                                       timers due, coroutines due, LateUpdate, then end-of-frame destroys and a pending
//                                       level load.
//   EngineHost.Run(float seconds)       as many frames as that game time takes.
//   EngineHost.FrameStep                seconds per frame (default 1/30); Time.deltaTime is this, Time.time advances by it.
//   EngineHost.Pause(bool paused)       OnApplicationPause(paused) to every awake script on an active object.
//   EngineHost.Quit()                   OnApplicationQuit to every awake script on an active object.
//   EngineHost.SetMouse(Vector3 position, bool down)   Input.mousePosition and button 0 from the next frame on
//                                       (GetMouseButtonDown/Up are true during the one frame after the change).
//   EngineHost.PressKey(KeyCode key)    Input.GetKeyDown/GetKey(key) true during exactly the next frame.
//   EngineHost.FillPlaceholders(Component c)   gives c's still-null serialized reference fields/array elements blanks.
//   EngineHost.Errors                   exceptions thrown by game code in messages/coroutines (each is also logged).
//   Scene data no file holds (SceneData.cs): a still-null serialized reference field (public or [SerializeField], not
//     [HideInInspector]/[NonSerialized], declared by a game script) gets a blank: a child GameObject (named after the field)
//     for GameObject/Component types, a blank asset for asset types; a single field of a game-script type first meets the
//     scene's existing instance (active or not); array/List elements are each their own new blank; a null array becomes
//     empty. A blank GameObject (and its Instantiate copies) grows what GetComponent(InChildren)/Find/GetChild ask for; a
//     SpriteRenderer on one holds a blank sprite. Resources-loaded .prefab files are blank prefab assets (not in the scene).
//   Listing live instances: Object.FindObjectsOfType(Type) (active ones, as Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static float FrameStep { get; set; } = 1f / 30f;
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Component> deferred = new List<Component>();
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		static bool building;
		static int pendingLevel = -1;
		static AsyncOperation pendingOp;
		internal static double now;
		internal static int frameCount;
		internal static int loadedLevel = -1;
		internal static string loadedLevelName = "";

		internal class Invocation { public MonoBehaviour owner; public string method; public double due; }

		public static void Reset(int seed = 0)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
			pendingDestroy.Clear(); deferred.Clear(); Errors.Clear();
			building = false; pendingLevel = -1; pendingOp = null;
			now = 0; frameCount = 0; FrameStep = 1f / 30f;
			loadedLevel = -1; loadedLevelName = "";
			Input.Clear();
			Random.Seed(seed);
			Resources.ClearCache();
			PlayerPrefs.Load();
		}

		public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);

		internal static int SceneIndex(string name)
		{
			foreach (var kv in scenes) if (kv.Value.name == name) return kv.Key;
			return -1;
		}

		internal static void RequestLevel(int index)
		{
			if (!scenes.ContainsKey(index)) { Debug.LogError("Scene '" + index + "' couldn't be loaded because it has not been added to the build settings."); return; }
			pendingLevel = index;
		}

		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
			loadedLevel = index;
			loadedLevelName = scenes.TryGetValue(index, out var s) ? s.name : "";
			if (s.build != null) Build(s.build);
		}

		public static void Build(Action build)
		{
			bool outer = building;
			building = true;
			try { build(); }
			finally
			{
				if (!outer)
				{
					for (int i = 0; i < deferred.Count; i++) if (!deferred[i].destroyed) Fill(deferred[i]);
					building = false;
					Component[] list = deferred.ToArray();
					deferred.Clear();
					foreach (Component c in list)
						if (c is Behaviour b && !b.destroyed && b.go.activeInHierarchy) Activate(b);
				}
			}
		}

		public static void Step()
		{
			frameCount++;
			now += FrameStep;
			Input.BeginFrame();
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour mb && mb.isOn && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					if (Call(mb, "Start", null, false, out object r) && r is IEnumerator e) StartCoroutine(mb, e, null);
				}
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour mb && mb.isOn && mb.started && !mb.destroyed) Call(mb, "Update", null, false, out _);
			foreach (Behaviour b in behaviours.ToArray())
				if (b.isOn && !b.destroyed) b.EngineTick(FrameStep);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.due > now + 1e-6 || !invokes.Remove(inv)) continue;
				if (!inv.owner.destroyed) CallMethod(inv.owner, inv.method, null, true);
			}
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c)) Advance(c);
			coroutines.RemoveAll(c => c.done);
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour mb && mb.isOn && mb.started && !mb.destroyed) Call(mb, "LateUpdate", null, false, out _);
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				AsyncOperation op = pendingOp;
				pendingLevel = -1; pendingOp = null;
				LoadScene(level);
				if (op != null) op.isDone = true;
			}
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < n; i++) Step();
		}

		public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);
		public static void Quit() => Broadcast("OnApplicationQuit", null);

		static void Broadcast(string message, object value)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, message, value, false, out _);
		}

		public static void SetMouse(Vector3 position, bool down) => Input.Set(position, down);
		public static void PressKey(KeyCode key) => Input.Press(key);

		// ---- components and activation ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException("AddComponent: " + type + " is not a concrete Component");
			Component c = Create(go, type);
			if (building) deferred.Add(c);
			else
			{
				Fill(c);
				if (c is Behaviour b && !c.destroyed && go.activeInHierarchy) Activate(b);
			}
			return c;
		}

		internal static Component Create(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (c is Behaviour b && !go.asset) behaviours.Add(b);
			return c;
		}

		internal static void Activate(Behaviour b)
		{
			if (b.destroyed || b.go.asset) return;
			if (building && !b.awoken)
			{
				if (!deferred.Contains(b)) deferred.Add(b);
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour mb) Call(mb, "Awake", null, false, out _);
			}
			if (!b.destroyed && b.go.activeInHierarchy) Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			if (b.isOn || !b.enabledFlag) return;
			b.isOn = true;
			if (b is MonoBehaviour mb) Call(mb, "OnEnable", null, false, out _);
			b.EngineEnable();
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.isOn) return;
			b.isOn = false;
			if (b is MonoBehaviour mb) Call(mb, "OnDisable", null, false, out _);
		}

		internal static void ActivationChanged(GameObject go, bool now)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (now && !go.activeInHierarchy) return;
				if (c is Behaviour b)
				{
					if (now) Activate(b);
					else
					{
						Disable(b);
						if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
					}
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeFlag && !t.destroyed) ActivationChanged(t.gameObject, now);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if (!(o is GameObject) && !(o is Component)) { o.destroyed = true; return; }
			if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				SendDestroy(go);
				go.transform.SetParentRaw(null);
				MarkDestroyed(go);
			}
			else if (o is Transform) { }
			else if (o is Component c)
			{
				if (c is Behaviour b)
				{
					Disable(b);
					if (b is MonoBehaviour mb)
					{
						StopCoroutines(mb, x => true);
						if (mb.awoken) Call(mb, "OnDestroy", null, false, out _);
					}
					behaviours.Remove(b);
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					StopCoroutines(mb, x => true);
					if (mb.awoken) Call(mb, "OnDestroy", null, false, out _);
				}
			foreach (Transform t in go.transform.children.ToArray()) SendDestroy(t.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is Behaviour b) behaviours.Remove(b);
			}
			foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
		}

		internal static List<Object> FindAll(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type == typeof(GameObject)) { list.Add(go); continue; }
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		// ---- messages (found by reflection, public or private, cached per type) ----

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo Find(Type type, string name, bool withArg)
		{
			if (!methodCache.TryGetValue((type, name), out MethodInfo[] ms))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
				methodCache[(type, name)] = ms = list.ToArray();
			}
			MethodInfo pick = null;
			foreach (MethodInfo m in ms)
				if ((m.GetParameters().Length == 1) == withArg) return m;
				else if (pick == null) pick = m;
			return pick;
		}

		internal static bool Call(MonoBehaviour mb, string name, object value, bool withArg, out object result)
		{
			result = null;
			MethodInfo m = Find(mb.GetType(), name, withArg || value != null);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return true;
		}

		internal static bool CallMessage(MonoBehaviour mb, string name, object value) => Call(mb, name, value, value != null, out _);

		internal static object CallMethod(MonoBehaviour mb, string name, object value, bool required)
		{
			if (!Call(mb, name, value, value != null, out object r) && required)
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
			return r;
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.ToString());
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (mb.go == null || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, root = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)mb && !c.done && match(c)) c.done = true;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; return; }
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { c.done = true; Report(ex); return; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = y;
				c.resumeFrame = frameCount + 1;
				if (y is WaitForSeconds w) c.resumeAt = now + w.seconds;
				if (y is AsyncOperation op && !op.started && op.level >= 0)
				{
					op.started = true;
					RequestLevel(op.level);
					if (pendingLevel == op.level) pendingOp = op;
				}
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (frameCount < c.resumeFrame) return false;
			switch (c.waitFor)
			{
				case WaitForSeconds _: return now + 1e-6 >= c.resumeAt;
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				case WWW www: www.WaitDone(); return true;
				default: return true;
			}
		}
	}
}
