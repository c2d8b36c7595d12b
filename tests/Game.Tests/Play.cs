// Test helpers: the server stand-in in this process and the stand-in player on the real scenes, driven as a user does.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test class in the "game" collection shares the one running program and server, so no two
/// tests may run at once.
/// </summary>
[CollectionDefinition("game")]
public class GameCollection { }

public static class Play
{
	/// <summary>
	/// Created on first use and kept for the whole run. No test here ever stops it.
	/// </summary>
	static GameServer.Server server;

	public static GameServer.Server Server
	{
		get
		{
			if (server == null)
			{
				// Port 0 asks the OS for a free port, so tests read Server.Port rather than
				// assuming a fixed one.
				server = new GameServer.Server(0);
				GameServer.TableSettings.InstantWins = false;   // a test hand is played, not won at the deal
				server.Start();
			}
			return server;
		}
	}

	/// <summary>A fresh player on SceneSplash against the server stand-in, run until SceneLogin.</summary>
	public static void StartGame()
	{
		StartOn(Server.Port);
		Assert.True(Until(() => Application.loadedLevelName == "SceneLogin"), "the splash did not reach SceneLogin");
		// One more frame lets the new scene's start run before the test touches its objects.
		Player.Frame();
	}

	/// <summary>A fresh player on SceneSplash against 127.0.0.1:port, once the last scene's connect thread has stopped.</summary>
	public static void StartOn(int port)
	{
		Player.Reset();
		// The pause lets the last scene's connect thread end before its socket is dropped and the
		// server address is changed.
		System.Threading.Thread.Sleep(1100);
		BemContext.GetInstance().DisconnectSocket();
		ServerManager.SERVER_SETTING = "127.0.0.1:" + port;
		// Nothing saved by an earlier test carries into this start.
		PlayerPrefs.DeleteAll();
		Player.Start("SceneSplash");
	}

	/// <summary>From SceneLogin: types the account in, taps Login and runs until the lobby.</summary>
	public static void Login(string username = "demo1", string password = "123456")
	{
		Commands.Type("TextFieldUsername", username);
		Commands.Type("TextFieldPassword", password);
		Commands.Call("LoginScene.ButtonLoginClick");
		Assert.True(Until(() => Application.loadedLevelName == "SceneGames"), "the login did not reach SceneGames");
		Player.Frame();
	}

	/// <summary>Runs frames until the condition holds; false after the timeout.</summary>
	public static bool Until(Func<bool> condition, float seconds = 10f)
	{
		return Player.RunUntil(condition, seconds);
	}

	/// <summary>The text of the label at a path, or null.</summary>
	public static string Label(string path)
	{
		GameObject go = Commands.Find(path);
		// A missing path gives null, but an object without a UILabel throws.
		return go == null ? null : go.GetComponent<UILabel>().text;
	}
}
