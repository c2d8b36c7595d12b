// Stand-in for Unity's engine services: Time, Input, Screen, Application, Debug, PlayerPrefs, attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }

	public static class Time
	{
		internal static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		/// <summary>
		/// Here GetKeyDown reads the same set as GetKey, while Unity makes GetKeyDown true only in
		/// the frame the key went down. GetKeyUp, the mouse calls and mousePosition give fixed
		/// false or zero here, while Unity reports live input.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 1280x720 here, while Unity reports the real display size.
		/// </summary>
		public static int width = 1280, height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 21 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>
		/// This is always false here, while in Unity it is true when running inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool runInBackground;
		public static int targetFrameRate = -1;
		public static string lastOpenedURL;
		public static string loadedLevelName { get; internal set; } = "";
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// This is the working directory here, while Unity gives a per-application data folder.
		/// </summary>
		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
		public static void LoadLevel(string name) { Player.pendingLevel = name; }
		public static void Quit() { Player.quit = true; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static bool Quiet;
		static readonly object gate = new object();
		static void Write(string level, object message)
		{
			if (Quiet) return;
			lock (gate) Console.Out.WriteLine(level + (message == null ? "Null" : message.ToString()).Replace("\n", "\\n"));
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Write("Exception: ", e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " | " + at : ""));
		}
	}

	public static class PlayerPrefs
	{
		static string path = "PlayerPrefs.txt";
		// The file the prefs live in; setting it forgets what was loaded (tests).
		public static string FilePath { get { return path; } set { lock (gate) { path = value; prefs = null; } } }
		static Dictionary<string, object> prefs;
		static readonly object gate = new object();

		static Dictionary<string, object> Prefs()
		{
			if (prefs != null) return prefs;
			prefs = new Dictionary<string, object>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string v = Unescape(p[2]);
					prefs[Unescape(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
				}
			return prefs;
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Here each change is written to the file at once, while Unity keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, object value) { lock (gate) { Prefs()[key] = value; Write(); } }
		static T Get<T>(string key, T def) { lock (gate) return Prefs().TryGetValue(key, out object v) && v is T t ? t : def; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int def) { return Get(key, def); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float def) { return Get(key, def); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string def) { return Get(key, def); }
		public static bool HasKey(string key) { lock (gate) return Prefs().ContainsKey(key); }
		public static void DeleteKey(string key) { lock (gate) { Prefs().Remove(key); Write(); } }
		public static void DeleteAll() { lock (gate) { Prefs().Clear(); Write(); } }
		public static void Save() { lock (gate) Write(); }

		static void Write()
		{
			var sb = new StringBuilder();
			foreach (var kv in Prefs())
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}
	}
}
