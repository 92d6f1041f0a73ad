// Stands in for Unity's engine: GameObject (components, active state, tags, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool blank;        // a placeholder for scene data no file holds: grows what is asked of it
		internal bool asset;        // a prefab asset (Resources.Load): not in the scene, never awake
		internal bool dontDestroy;

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, where setting a tag that is
		/// not defined in the Tag Manager is an error.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			transform = new Transform();
			transform.go = this;
			this.components.Add(transform);
			if (!asset) EngineHost.objects.Add(this);
		}

		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => activeFlag && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == activeFlag) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			bool now = activeInHierarchy;
			if (was != now) EngineHost.ActivationChanged(this, now);
		}

		public bool CompareTag(string t) => tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => EngineHost.AddComponent(this, type);

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			// When nothing matches, a blank placeholder grows and returns a new component of the
			// asked type. Unity returns null here, and so does this stub for any object that is
			// not blank.
			return Grow(type);
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			Component c = Search(this, type, includeInactive);
			// As with GetComponent, a blank placeholder grows the component on itself when the
			// search finds nothing, where Unity gives null.
			return c ?? Grow(type);
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

		static Component Search(GameObject go, Type type, bool includeInactive)
		{
			foreach (Component c in go.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			foreach (Transform t in go.transform.children)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
				Component c = Search(t.gameObject, type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			foreach (Component c in go.components)
				if (!c.destroyed && c is T t) list.Add(t);
			foreach (Transform ch in go.transform.children)
				if (includeInactive || ch.gameObject.activeInHierarchy) Collect(ch.gameObject, list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components)
					if (!c.destroyed && c is T r) return r;
			return default;
		}

		// A blank placeholder grows the component that the code asks of it.
		Component Grow(Type type)
		{
			if (!blank || destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || type == typeof(Transform)) return null;
			return AddComponent(type);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (name.Contains("/"))
				{
					if (go.transform.parent == null && go.transform.Find(name.TrimStart('/'), false) is Transform t && t.gameObject.activeInHierarchy) return t.gameObject;
					if (go.transform.parent == null && name.TrimStart('/') == go.name) return go;
				}
				else if (go.name == name) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			EngineHost.objects.FindAll(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && EngineHost.CallMessage(mb, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
