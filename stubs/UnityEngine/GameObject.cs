// Stand-in for UnityEngine.GameObject: components, activation, Find, tags, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform tr;
		internal bool activeFlag = true;   // activeSelf
		internal bool activeCached;        // last activeInHierarchy the lifecycle saw
		internal bool placeholder;         // built from a scene file or prefab: fills in what is asked for
		internal bool asset;               // a loaded prefab, outside the world
		internal bool dontDestroy;
		/// <summary>
		/// Any string is accepted, while Unity throws when a tag that isn't defined in its tag list
		/// is set. CompareTag below likewise only compares strings, where Unity logs an error for
		/// an undefined tag.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = new Transform();
			tr.gameObject = this;
			this.components.Add(tr);
			Player.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && !asset && activeFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Player.Activate(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = AddComponentRaw(type);
			if (placeholder && Player.suspend == 0) Placeholders.Fill(c);
			if (Player.suspend == 0 && activeCached && c is MonoBehaviour mb) mb.Wake();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Player.FindType(className)); }

		internal Component AddComponentRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Player.behaviours.Add(mb);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			// On a placeholder that is not a prefab asset, a missing non-abstract component type
			// is added and returned, where Unity's GetComponent gives null.
			if (placeholder && !asset && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !destroyed)
				return AddComponent(type);
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { Type t = Player.FindType(type); return t == null ? null : GetComponent(t); }

		public Component[] GetComponents(Type type) { return Collect(type, this, false, false).ToArray(); }
		public T[] GetComponents<T>() { return Collect(typeof(T), this, false, false).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return Collect(typeof(T), this, true, false).Cast<T>().FirstOrDefault(); }
		public Component GetComponentInChildren(Type type) { return Collect(type, this, true, false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect(typeof(T), this, true, includeInactive).Cast<T>().ToArray(); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components) if (c is T r) return r;
			return default(T);
		}

		static List<Component> Collect(Type type, GameObject go, bool deep, bool includeInactive)
		{
			var list = new List<Component>();
			Walk(go, type, deep, includeInactive, list);
			return list;
		}
		static void Walk(GameObject go, Type type, bool deep, bool inactive, List<Component> list)
		{
			if (deep && !inactive && !go.activeFlag) return;
			foreach (Component c in go.components) if (type.IsInstanceOfType(c)) list.Add(c);
			if (deep) foreach (Transform ch in go.tr.children.ToList()) Walk(ch.gameObject, type, true, inactive, list);
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Player.AllLive())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.tr;
				int i = parts.Length - 1;
				while (i > 0 && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!rooted || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Player.AllLive().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>
		/// Messages go out whether or not the object is active, while Unity sends none to an
		/// inactive object.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToList())
			{
				if (!(c is MonoBehaviour)) continue;
				MethodInfo m = Lifecycle.Find(c.GetType(), methodName, true);
				if (m == null) continue;
				received = true;
				Lifecycle.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// The options argument is ignored and each level is sent with DontRequireReceiver, so no
		/// missing receiver is ever reported, where Unity reports one under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform ch in tr.children.ToList()) ch.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
