// The host's part: starts the player on SceneSplash against a game server and takes typed commands,
// one a line, while frames run in real time (see README: tree, click, call, type, key, wait, scene, load, quit).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class HostProgram
{
	public static int Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--server")
			{
				ServerManager.SERVER_SETTING = args[i + 1];
			}
		}
		var lines = new BlockingCollection<string>();
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Player.Start("SceneSplash");
		float waitUntil = 0f;
		while (!Player.QuitRequested)
		{
			Player.Frame();
			Thread.Sleep(20);
			if (Time.realtimeSinceStartup < waitUntil) continue;
			if (lines.IsCompleted) break;
			string cmd;
			if (!lines.TryTake(out cmd)) continue;
			cmd = cmd.Trim();
			if (cmd.Length == 0 || cmd.StartsWith("#")) continue;
			Console.WriteLine("> " + cmd);
			try
			{
				if (cmd.StartsWith("wait"))
				{
					waitUntil = Time.realtimeSinceStartup + float.Parse(Arg(cmd, 1), System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (!Commands.Run(cmd))
				{
					break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		Player.Reset();   // as Unity does when the player quits: every object disabled and destroyed, so the scene's threads end
		Thread.Sleep(1100);   // the connection check wakes once a second: it ends before the socket closes, not reconnecting
		BemContext.GetInstance().DisconnectSocket();
		return 0;
	}

	static string Arg(string cmd, int index)
	{
		string[] parts = cmd.Split(new[] { ' ' }, index + 1, StringSplitOptions.RemoveEmptyEntries);
		return parts.Length > index ? parts[index] : string.Empty;
	}
}

/// <summary>The host's commands, also used by the tests to act as a user does.</summary>
public static class Commands
{
	/// <summary>Runs one command line; false for quit.</summary>
	public static bool Run(string cmd)
	{
		string[] parts = cmd.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		switch (parts[0])
		{
			case "tree": Console.Write(Tree(rest)); break;
			case "click": Click(rest); break;
			case "call": Console.WriteLine(Call(rest)); break;
			case "type":
				{
					int space = rest.IndexOf(' ');
					Type(space < 0 ? rest : rest.Substring(0, space), space < 0 ? string.Empty : rest.Substring(space + 1));
					break;
				}
			case "key": Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
			case "scene": Console.WriteLine(Application.loadedLevelName); break;
			case "load": Application.LoadLevel(rest); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + parts[0]); break;
		}
		return true;
	}

	/// <summary>The active object at a path ("a/b/c", matched at any depth; "path#2" the second such), or null.</summary>
	public static GameObject Find(string path)
	{
		int hash = path.LastIndexOf('#');
		int nth = hash < 0 ? 1 : int.Parse(path.Substring(hash + 1));
		if (hash >= 0) path = path.Substring(0, hash);
		return All().Where(g => g.activeInHierarchy && ("/" + PathOf(g)).EndsWith("/" + path)).Skip(nth - 1).FirstOrDefault();
	}

	public static void Click(string path)
	{
		GameObject go = Find(path);
		if (go == null) throw new Exception("no active object " + path);
		UICamera.Notify(go, "OnClick", null);
	}

	public static void Type(string path, string text)
	{
		GameObject go = Find(path);
		if (go == null) throw new Exception("no active object " + path);
		go.GetComponent<UIInput>().value = text;
	}

	/// <summary>Calls Script.Method on the scene's first instance of Script, the arguments converted to the parameters.</summary>
	public static object Call(string line)
	{
		string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		int dot = parts[0].LastIndexOf('.');
		string script = parts[0].Substring(0, dot), method = parts[0].Substring(dot + 1);
		Component target = All().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c != null && c.GetType().Name == script);
		if (target == null) throw new Exception("no " + script + " in the scene");
		string[] args = parts.Skip(1).ToArray();
		MethodInfo mi = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
			.First(m => m.Name == method && m.GetParameters().Length == args.Length);
		object[] values = mi.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		return mi.Invoke(target, values);
	}

	/// <summary>Active objects with their scripts, label and input texts and sprite names.</summary>
	public static string Tree(string path)
	{
		var sb = new StringBuilder();
		IEnumerable<GameObject> roots = path.Length == 0 ? Player.Roots : new[] { Find(path) };
		foreach (GameObject go in roots)
		{
			if (go != null) Write(sb, go, 0);
		}
		return sb.ToString();
	}

	static void Write(StringBuilder sb, GameObject go, int depth)
	{
		if (!go.activeSelf) return;
		sb.Append(new string(' ', depth * 2)).Append(go.name);
		var scripts = go.GetComponents<Component>().Where(c => c != null && !(c is Transform)).Select(c => c.GetType().Name).ToList();
		if (scripts.Count > 0) sb.Append(" [").Append(string.Join(", ", scripts)).Append(']');
		UILabel label = go.GetComponents<UILabel>().FirstOrDefault();
		if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" text=\"").Append(label.text).Append('"');
		UIInput input = go.GetComponents<UIInput>().FirstOrDefault();
		if (input != null && !string.IsNullOrEmpty(input.value)) sb.Append(" value=\"").Append(input.value).Append('"');
		UISprite sprite = go.GetComponents<UISprite>().FirstOrDefault();
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" sprite=\"").Append(sprite.spriteName).Append('"');
		sb.Append('\n');
		for (int i = 0; i < go.transform.childCount; i++)
		{
			Write(sb, go.transform.GetChild(i).gameObject, depth + 1);
		}
	}

	static string PathOf(GameObject go)
	{
		Transform t = go.transform;
		string path = go.name;
		while (t.parent != null)
		{
			t = t.parent;
			path = t.name + "/" + path;
		}
		return path;
	}

	static IEnumerable<GameObject> All()
	{
		var stack = new Stack<Transform>(Player.Roots.Select(g => g.transform).Reverse());
		while (stack.Count > 0)
		{
			Transform t = stack.Pop();
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
		}
	}
}
