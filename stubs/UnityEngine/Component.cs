// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (lifecycle, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (go != null && go.activeCached && this is MonoBehaviour mb && mb.awoken)
					Lifecycle.Run(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Awake (once) and OnEnable, when the object becomes active in the world.
		internal void Wake()
		{
			if (!awoken) { awoken = true; Lifecycle.Run(this, "Awake"); }
			if (enabledFlag && !destroyed && go.activeCached) Lifecycle.Run(this, "OnEnable");
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Lifecycle.Find(GetType(), methodName, true);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)Lifecycle.Call(this, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			return routine == null ? null : Coroutines.Start(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.MethodName == methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
	}
}
