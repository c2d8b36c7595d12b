// Stand-in for Unity's player loop: frames, lifecycle calls, destroys, level loads; the API the host and tests drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static int suspend;           // > 0 while a scene or prefab is being built: no Awake yet
		internal static string pendingLevel;
		internal static bool quit;
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Action> posted = new List<Action>();
		static readonly List<KeyCode> pressed = new List<KeyCode>();
		static double lastFrame = -1;

		public static bool QuitRequested { get { return quit; } }
		public static IEnumerable<GameObject> Roots { get { return AllLive().Where(g => g.transform.parent == null); } }

		public static void Start(string firstScene)
		{
			LoadNow(firstScene);
			Frame();
		}

		public static void Frame()
		{
			Action[] actions;
			lock (posted) { actions = posted.ToArray(); posted.Clear(); }
			foreach (Action a in actions) Safe(a);

			double now = Time.clock.Elapsed.TotalSeconds;
			float dt = lastFrame < 0 ? 0.02f : Mathf.Clamp((float)(now - lastFrame), 0.001f, 0.1f);
			lastFrame = now;
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			lock (pressed) { Input.down.Clear(); Input.down.UnionWith(pressed); pressed.Clear(); }

			// A frame calls Start, Update and LateUpdate here but not FixedUpdate, which Unity's
			// player loop also runs.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.awoken && Live(mb)) { mb.started = true; Lifecycle.Run(mb, "Start"); }
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Live(mb)) Lifecycle.Run(mb, "Update");
			Coroutines.Step(false);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Live(mb)) Lifecycle.Run(mb, "LateUpdate");
			Coroutines.Step(true);

			while (true)
			{
				var due = destroyQueue.Where(d => d.Value <= Time.time).ToList();
				if (due.Count == 0) break;
				foreach (var d in due) { destroyQueue.Remove(d); if (d.Key) DestroyNow(d.Key); }
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
			Input.down.Clear();
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabledFlag && mb.gameObject.activeCached; }

		public static void Run(float seconds)
		{
			double end = Time.clock.Elapsed.TotalSeconds + seconds;
			while (Time.clock.Elapsed.TotalSeconds < end) { Frame(); Thread.Sleep(20); }
		}

		public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
		{
			double end = Time.clock.Elapsed.TotalSeconds + timeoutSeconds;
			while (!condition())
			{
				if (Time.clock.Elapsed.TotalSeconds >= end) return false;
				Frame();
				Thread.Sleep(20);
			}
			return true;
		}

		public static void Post(Action a) { lock (posted) posted.Add(a); }
		public static void PressKey(KeyCode k) { lock (pressed) pressed.Add(k); }

		public static void Reset()
		{
			foreach (GameObject go in all.ToList()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			all.Clear();
			behaviours.Clear();
			Coroutines.running.Clear();
			destroyQueue.Clear();
			Resources.cache.Clear();
			lock (posted) posted.Clear();
			lock (pressed) pressed.Clear();
			Input.down.Clear();
			pendingLevel = null;
			quit = false;
			suspend = 0;
			lastFrame = -1;
			Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Application.loadedLevelName = "";
		}

		static void Safe(Action a)
		{
			try { a(); } catch (Exception e) { Debug.LogException(e); }
		}

		internal static IEnumerable<GameObject> AllLive() { return all.Where(g => !g.destroyed && !g.asset).ToList(); }

		internal static void Register(GameObject go)
		{
			all.Add(go);
			Activate(go);
		}

		// Brings the lifecycle in line with activeInHierarchy for go and below: Awake/OnEnable or OnDisable.
		internal static void Activate(GameObject go)
		{
			if (suspend > 0 || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (now != go.activeCached)
			{
				go.activeCached = now;
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (now) mb.Wake();
					else
					{
						Coroutines.Stop(mb, r => true);
						if (mb.awoken && mb.enabledFlag) Lifecycle.Run(mb, "OnDisable");
					}
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) Activate(t.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
				{
					if (!g.activeCached) continue;
					g.activeCached = false;
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && mb.enabledFlag) Lifecycle.Run(mb, "OnDisable");
				}
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) Remove(c);
				foreach (GameObject g in tree) { g.destroyed = true; all.Remove(g); }
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component.");
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb && mb.awoken && mb.enabledFlag && comp.gameObject.activeCached) Lifecycle.Run(mb, "OnDisable");
				Remove(comp);
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.children) Collect(t.gameObject, list);
		}

		static void Remove(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Coroutines.Stop(mb, r => true);
				if (mb.awoken) Lifecycle.Run(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		internal static void LoadNow(string name)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".txt");
			if (!File.Exists(file)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: no Scenes/" + name + ".txt"); return; }
			foreach (GameObject root in Roots.ToList()) if (!root.dontDestroy) DestroyNow(root);
			Application.loadedLevelName = name;
			SceneFile.Build(File.ReadAllLines(file), false);
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static bool loadedKnown;

		// A component type by class name: global namespace first, then UnityEngine, then any namespace.
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type found)) return found;
			if (!loadedKnown)
			{
				loadedKnown = true;
				foreach (string a in new[] { "Assembly-CSharp", "NGUI", "Plugins" })
					try { Assembly.Load(new AssemblyName(a)); } catch (Exception) { }
			}
			var candidates = AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.Where(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)).ToList();
			found = candidates.FirstOrDefault(t => t.Namespace == null) ?? candidates.FirstOrDefault(t => t.Namespace == "UnityEngine") ?? candidates.FirstOrDefault();
			if (found != null) types[name] = found;
			return found;
		}
	}

	static class Lifecycle
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		// The most derived method of that name, any visibility, with no parameter (or one, when allowed).
		public static MethodInfo Find(Type type, string name, bool oneArg)
		{
			string key = type.FullName + "/" + name + "/" + oneArg;
			if (cache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && (m.GetParameters().Length == 0 || oneArg && m.GetParameters().Length == 1))
					.OrderBy(m => oneArg ? -m.GetParameters().Length : m.GetParameters().Length).FirstOrDefault();
			cache[key] = found;
			return found;
		}

		public static void Run(Component c, string name)
		{
			// Any return value is discarded, so a message method that returns IEnumerator, such as
			// a coroutine Start, is not run as a coroutine here, while Unity runs it as one.
			MethodInfo m = Find(c.GetType(), name, false);
			if (m != null) Call(c, m, null);
		}

		public static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}
	}
}
