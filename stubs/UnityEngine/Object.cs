// Stand-in for UnityEngine.Object: names, Unity-style null after Destroy, Destroy/Instantiate/Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Player.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Player.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Cloner.Clone(go, null);
			if (original is Component c)
			{
				var map = new Dictionary<Object, Object>();
				Cloner.Clone(c.gameObject, map);
				return map[c];
			}
			// A null original gets past both type tests and throws NullReferenceException here,
			// where Unity's Instantiate throws an ArgumentException for a null object.
			var copy = (Object)original.MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).Cast<Object>().FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Player.AllLive())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}

	// Deep copy of a hierarchy: same component types, serialized fields copied, inner references remapped (also inside lists and serializable classes).
	static class Cloner
	{
		public static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy;
			Player.suspend++;
			try { copy = CopyTree(src, null, map, pairs); }
			finally { Player.suspend--; }
			copy.name = src.name + "(Clone)";
			foreach (var p in pairs)
				foreach (FieldInfo f in Serialization.Fields(p.Key.GetType()))
					f.SetValue(p.Value, Remap(f.GetValue(p.Key), map));
			Player.Activate(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name);
			go.placeholder = src.placeholder;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeFlag = src.activeFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform st = src.transform, t = go.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component nc = go.AddComponentRaw(c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, t, map, pairs);
			return go;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) nl.Add(Remap(e, map));
				return nl;
			}
			// a [Serializable] class of a script or toolkit (NGUI's EventDelegate) is copied with its serialized fields, as Unity does
			Type t = v?.GetType();
			if (t != null && t.IsClass && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& !(t.Namespace ?? "").StartsWith("System"))
			{
				object copy = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Serialization.Fields(t)) f.SetValue(copy, Remap(f.GetValue(v), map));
				return copy;
			}
			return v;
		}
	}

	static class Serialization
	{
		static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

		// Serialized fields, as Unity sees them: public or [SerializeField]; not static, readonly or [NonSerialized].
		public static List<FieldInfo> Fields(Type type)
		{
			if (cache.TryGetValue(type, out var list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized)
						list.Add(f);
			cache[type] = list;
			return list;
		}
	}
}
