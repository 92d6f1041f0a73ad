// Stands in for Unity's engine: scene/prefab data — Instantiate's deep copy and the blank placeholders for serialized fields no scene file fills.
#pragma warning disable SYSLIB0050 // [Serializable]/[NonSerialized] are what Unity's serializer reads
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Stand-ins (this assembly and the service SDK stand-ins) keep their own state; their fields are copied whole, never filled.
		static bool IsStandIn(Assembly a)
		{
			string n = a.GetName().Name;
			return n == "UnityEngine" || n == "Services";
		}

		static bool IsGameScript(Type t) => typeof(MonoBehaviour).IsAssignableFrom(t) && !IsStandIn(t.Assembly);

		// ---- placeholders ----

		public static void FillPlaceholders(Component c) => Fill(c);

		internal static void Fill(Component c)
		{
			// A sprite renderer of the missing scene data shows some sprite.
			if (c is SpriteRenderer sr && c.go.blank && sr.sprite == null) sr.sprite = (Sprite)BlankAsset(typeof(Sprite), c.go.name);
			for (Type t = c.GetType(); t != null && !IsStandIn(t.Assembly); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsDefined(typeof(HideInInspector), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(c);
					if (typeof(Object).IsAssignableFrom(ft))
					{
						if (v == null) f.SetValue(c, Make(ft, f.Name, c, true));
					}
					else if (ft.IsArray && ft.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(ft.GetElementType()))
					{
						if (v == null) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
						else
						{
							Array a = (Array)v;
							for (int i = 0; i < a.Length; i++)
								if (a.GetValue(i) == null) a.SetValue(Make(ft.GetElementType(), f.Name, c, false), i);
						}
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
					{
						if (v == null) f.SetValue(c, Activator.CreateInstance(ft));
						else
						{
							IList l = (IList)v;
							for (int i = 0; i < l.Count; i++)
								if (l[i] == null) l[i] = Make(ft.GetGenericArguments()[0], f.Name, c, false);
						}
					}
				}
		}

		// A single field of a game script's type meets the scene's instance; array/list elements are each their own.
		static Object Make(Type t, string name, Component owner, bool reuse)
		{
			if (t == typeof(GameObject)) return NewBlank(name, owner.transform);
			if (typeof(Component).IsAssignableFrom(t))
			{
				// With reuse set, a field typed as a game script first takes any instance FindAll
				// gives. Only when there is none does it fall back to a new blank object.
				if (reuse && IsGameScript(t))
					foreach (Object o in FindAll(t, true)) return o;
				if (t.IsAbstract) return null;
				GameObject g = NewBlank(name, owner.transform);
				return t == typeof(Transform) ? g.transform : g.AddComponent(t);
			}
			if (t.IsAbstract) return null;
			return BlankAsset(t, name);
		}

		internal static GameObject NewBlank(string name, Transform parent)
		{
			GameObject g = new GameObject(name, parent != null && parent.gameObject.asset);
			g.blank = true;
			if (parent != null) g.transform.SetParentRaw(parent);
			return g;
		}

		internal static Object BlankAsset(Type t, string name)
		{
			if (t == typeof(Object)) return null;
			Object o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
		{
			if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// An Object that is neither a GameObject nor a Component is copied member by
				// member here, so its reference fields stay shared with the original. Unity copies
				// such objects through its serializer.
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject root = CopyTree(src, null, map, pairs);
			foreach ((Component s, Component d) in pairs) CopyFields(s, d, map);
			root.name = src.name + "(Clone)";
			if (parent != null) root.transform.SetParentRaw(parent);
			else { root.transform.localPos = src.transform.position; root.transform.localRot = src.transform.rotation; }
			if (place) { root.transform.position = pos; root.transform.rotation = rot; }
			if (building)
			{
				foreach ((Component s, Component d) in pairs) if (d is Behaviour) deferred.Add(d);
			}
			else if (root.activeInHierarchy) ActivationChanged(root, true);
			return original is Component oc ? (Object)map[oc] : root;
		}

		static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject g = new GameObject(src.name, false);
			g.activeFlag = src.activeFlag; g.tag = src.tag; g.layer = src.layer; g.blank = src.blank;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPos = src.transform.localPos;
			g.transform.localRot = src.transform.localRot;
			g.transform.localScl = src.transform.localScl;
			if (parent != null) g.transform.SetParentRaw(parent.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component d = Create(g, c.GetType());
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (Transform t in src.transform.children)
				if (!t.destroyed) CopyTree(t.gameObject, g, map, pairs);
			return g;
		}

		static void CopyFields(Component s, Component d, Dictionary<object, object> map)
		{
			if (s is Behaviour sb) ((Behaviour)d).enabledFlag = sb.enabledFlag;
			for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyDeclared(t, s, d, map, IsStandIn(t.Assembly), 0);
		}

		static void CopyDeclared(Type t, object s, object d, Dictionary<object, object> map, bool standIn, int depth)
		{
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
				if (!standIn && ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
				f.SetValue(d, CopyValue(f.GetValue(s), map, standIn, depth));
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool standIn, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a && t.GetArrayRank() == 1)
			{
				Array b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, standIn, depth), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) l.Add(CopyValue(x, map, standIn, depth));
				return l;
			}
			if (!standIn && depth < 7 && Serializable(t))
			{
				object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				for (Type x = t; x != null && x != typeof(object); x = x.BaseType) CopyDeclared(x, v, n, map, false, depth + 1);
				return n;
			}
			return v;
		}

		// What Unity's serializer keeps of a game script's field.
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && Serializable(t.GetElementType());
			if (t.IsGenericType) return IsList(t) && !IsList(t.GetGenericArguments()[0]) && !t.GetGenericArguments()[0].IsArray && Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			return (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
	}
}
