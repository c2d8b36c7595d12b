// Stand-in for Unity's scene and prefab data: builds objects from the plain scene-file format; placeholders; Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// Lines: "path/of/object: Script Script", "path/of/object.Script.field = value", "path/of/object.active = false", "# comment".
	// An event list (UISlider.onChange, UITweener.onFinished) takes "path/of/object.Script.Method", as the inspector sets it.
	static class SceneFile
	{
		public static Dictionary<string, GameObject> Build(string[] lines, bool asset)
		{
			var objs = new Dictionary<string, GameObject>();
			var made = new List<Component>();
			Player.suspend++;
			try
			{
				var fieldLines = new List<string>();
				foreach (string raw in lines)
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					if (line.Contains(" = ")) { fieldLines.Add(line); continue; }
					int colon = line.LastIndexOf(':');
					GameObject go = Obj(colon < 0 ? line : line.Substring(0, colon).Trim(), objs, asset);
					if (colon < 0) continue;
					foreach (string script in line.Substring(colon + 1).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
					{
						Type t = Player.FindType(script);
						if (t == null) Debug.LogError("Scene file: unknown script " + script);
						else made.Add(go.AddComponentRaw(t));
					}
				}
				foreach (string line in fieldLines)
				{
					int eq = line.IndexOf(" = ");
					string left = line.Substring(0, eq).Trim(), value = line.Substring(eq + 3).Trim();
					string[] parts = left.Split('.');
					if (parts.Length == 2 && parts[1] == "active") { Obj(parts[0], objs, asset).activeFlag = value == "true"; continue; }
					if (parts.Length < 3) { Debug.LogError("Scene file: bad line " + line); continue; }
					Component comp = Script(string.Join(".", parts.Take(parts.Length - 1)), objs, asset, made);
					if (comp != null) Set(comp, parts[parts.Length - 1], value, objs, asset, made);
				}
				foreach (Component c in made) Placeholders.Fill(c);
			}
			finally { Player.suspend--; }
			if (!asset) foreach (GameObject go in objs.Values) if (go.transform.parent == null) Player.Activate(go);
			return objs;
		}

		static GameObject Obj(string path, Dictionary<string, GameObject> objs, bool asset)
		{
			if (objs.TryGetValue(path, out GameObject go)) return go;
			int slash = path.LastIndexOf('/');
			go = new GameObject(path.Substring(slash + 1)) { placeholder = true, asset = asset };
			if (slash > 0) go.transform.SetParent(Obj(path.Substring(0, slash), objs, asset).transform, false);
			objs[path] = go;
			return go;
		}

		// "path/of/object.Script": that script on that object, added when the file has not given it yet.
		static Component Script(string pathDotScript, Dictionary<string, GameObject> objs, bool asset, List<Component> made)
		{
			int dot = pathDotScript.LastIndexOf('.');
			GameObject go = Obj(pathDotScript.Substring(0, dot), objs, asset);
			string script = pathDotScript.Substring(dot + 1);
			Component comp = go.components.FirstOrDefault(c => c.GetType().Name == script);
			if (comp != null) return comp;
			Type t = Player.FindType(script);
			if (t == null) { Debug.LogError("Scene file: unknown script " + script); return null; }
			made.Add(comp = go.AddComponentRaw(t));
			return comp;
		}

		static void Set(Component comp, string member, string value, Dictionary<string, GameObject> objs, bool asset, List<Component> made)
		{
			for (Type t = comp.GetType(); t != null; t = t.BaseType)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = t.GetField(member, flags);
				if (f != null) { f.SetValue(comp, Convert(value, f.FieldType, objs, asset, made)); return; }
				PropertyInfo p = t.GetProperty(member, flags);
				if (p != null && p.CanWrite) { p.SetValue(comp, Convert(value, p.PropertyType, objs, asset, made)); return; }
			}
			Debug.LogError("Scene file: " + comp.GetType().Name + " has no field " + member);
		}

		static object Convert(string value, Type type, Dictionary<string, GameObject> objs, bool asset, List<Component> made)
		{
			Type element = type.IsArray ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				var items = value.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0)
					.Select(s => Convert(s, element, objs, asset, made)).ToList();
				if (type.IsArray)
				{
					Array arr = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
					return arr;
				}
				var list = (IList)Activator.CreateInstance(type);
				foreach (object o in items) list.Add(o);
				return list;
			}
			// an event list's entry (NGUI's EventDelegate, made from a script and a method name): "path/of/object.Script.Method"
			ConstructorInfo call = type.GetConstructor(new[] { typeof(MonoBehaviour), typeof(string) });
			if (call != null)
			{
				int dot = value.LastIndexOf('.');
				return call.Invoke(new object[] { Script(value.Substring(0, dot), objs, asset, made), value.Substring(dot + 1) });
			}
			if (type == typeof(GameObject)) return Obj(value, objs, asset);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Obj(value, objs, asset);
				Component c = go.components.FirstOrDefault(type.IsInstanceOfType);
				if (c == null && !type.IsAbstract) made.Add(c = go.AddComponentRaw(type));
				return c;
			}
			if (typeof(Object).IsAssignableFrom(type)) return Placeholders.Asset(type, value);
			if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"') value = value.Substring(1, value.Length - 2);
			if (type == typeof(string) || type == typeof(object)) return value;
			if (type.IsEnum) return Enum.Parse(type, value, true);
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	static class Placeholders
	{
		static int depth;
		static readonly List<GameObject> pending = new List<GameObject>();

		public static Transform Child(Transform parent, string name)
		{
			var go = new GameObject(name) { placeholder = true };
			go.transform.SetParent(parent, false);
			return go.transform;
		}

		public static Object Asset(Type type, string name)
		{
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2) { name = name };
			if (type == typeof(Sprite) || type == typeof(Material) || type == typeof(AudioClip) || type == typeof(Font))
			{
				var o = (Object)Activator.CreateInstance(type);
				o.name = name;
				return o;
			}
			return null;
		}

		// Fills each null serialized GameObject/component/asset field of a script on a placeholder.
		public static void Fill(Component c)
		{
			if (depth > 6) return;
			depth++;
			Player.suspend++;
			try
			{
				foreach (FieldInfo f in Serialization.Fields(c.GetType()))
				{
					if (f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					object v = null;
					if (ft == typeof(GameObject)) v = NewChild(c, f.Name).gameObject;
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
					{
						if (IsScript(ft))
							v = Player.AllLive().SelectMany(g => g.components).FirstOrDefault(ft.IsInstanceOfType);
						if (v == null)
						{
							GameObject go = NewChild(c, f.Name).gameObject;
							Component nc = ft == typeof(Transform) ? go.transform : go.AddComponentRaw(ft);
							Fill(nc);
							v = nc;
						}
					}
					else v = Asset(ft, f.Name);
					if (v != null) f.SetValue(c, v);
				}
			}
			finally { Player.suspend--; depth--; }
			if (depth > 0) return;
			var made = pending.ToList();
			pending.Clear();
			if (Player.suspend == 0) foreach (GameObject go in made) Player.Activate(go);
		}

		// A game script (MonoBehaviour from the game's own code, not from a stand-in library such as NGUI).
		static bool IsScript(Type t)
		{
			string asm = t.Assembly.GetName().Name;
			return typeof(MonoBehaviour).IsAssignableFrom(t) && asm != "UnityEngine" && asm != "NGUI" && asm != "Plugins";
		}

		static Transform NewChild(Component c, string name)
		{
			Transform t = Child(c.transform, name);
			pending.Add(t.gameObject);
			return t;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// A prefab placeholder (content from Resources/<path>.txt when present) or a blank asset.
		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			if (cache.TryGetValue(key, out Object o) && o) return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			// Unlike Unity, which gives null for a path with no resource, this stub never gives
			// null for Object or GameObject: with no matching file it builds an empty placeholder
			// prefab named after the last path segment. A component type gives null only when the
			// built prefab lacks that component, and other asset types give null only when
			// Placeholders.Asset has no blank for them.
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				// Unity finds resources whatever the case of the name ("PanelTopUp" and "PanelTopup" are one prefab).
				if (!File.Exists(file) && Directory.Exists(Path.GetDirectoryName(file)))
					file = Directory.GetFiles(Path.GetDirectoryName(file), "*.txt").FirstOrDefault(f => string.Equals(f, file, StringComparison.OrdinalIgnoreCase)) ?? file;
				if (File.Exists(file)) name = Path.GetFileNameWithoutExtension(file);
				var lines = new[] { name }.Concat(File.Exists(file) ? File.ReadAllLines(file) : new string[0]);
				GameObject prefab = SceneFile.Build(lines.ToArray(), true)[name];
				o = type == typeof(Object) || type == typeof(GameObject) ? prefab : (Object)prefab.GetComponent(type);
			}
			else o = Placeholders.Asset(type, name);
			cache[key] = o;
			return o;
		}
	}
}
