using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The game servers the client may connect to: StreamingAssets/servers.txt ("host:port [name]" a line),
// or SERVER_SETTING when the host or a test sets it.
public class ServerManager
{
	// "host:port"; starts from the GAME_SERVER environment variable, the host may set it before the first scene.
	public static string SERVER_SETTING = Environment.GetEnvironmentVariable("GAME_SERVER");

	private static readonly ServerManager instance = new ServerManager();

	public volatile bool mConfigLoaded;
	public int choosenServer;

	private List<ServerInfo> mLstServer;
	private string mLoadedAddress;
	private volatile ServerInfo mServerCurrent;

	public static ServerManager GetInstance()
	{
		return instance;
	}

	// Loads the list once (again if SERVER_SETTING changed) and picks the chosen entry unless a server is already set.
	public void LoadDefaultServer()
	{
		if (mLstServer == null || mLoadedAddress != SERVER_SETTING)
		{
			mLoadedAddress = SERVER_SETTING;
			mLstServer = ReadServerList();
			choosenServer = 0;
			mServerCurrent = null;
		}
		if (mServerCurrent == null)
		{
			mServerCurrent = mLstServer[choosenServer];
		}
	}

	private List<ServerInfo> ReadServerList()
	{
		string text = string.IsNullOrEmpty(SERVER_SETTING)
			? File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "servers.txt"))
			: SERVER_SETTING;
		List<ServerInfo> list = new List<ServerInfo>();
		foreach (string raw in text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			string[] parts = line.Split(new char[] { ' ' }, 2);
			int colon = parts[0].LastIndexOf(':');
			string host = parts[0].Substring(0, colon);
			int port = int.Parse(parts[0].Substring(colon + 1));
			list.Add(new ServerInfo(host, port, list.Count, parts.Length > 1 ? parts[1].Trim() : parts[0], 0));
		}
		return list;
	}

	// Loads the server list for a scene; the connect thread waits on mConfigLoaded.
	public void LoadConfig1(BaseScene scene)
	{
		scene.StartCoroutine(LoadConfig());
	}

	private IEnumerator LoadConfig()
	{
		yield return null;
		LoadDefaultServer();
		mConfigLoaded = true;
	}

	public ServerInfo GetServerInfo()
	{
		return mServerCurrent;
	}

	public List<ServerInfo> GetListServerInfo()
	{
		return mLstServer;
	}

	public void ChoosenServer(int index)
	{
		choosenServer = index;
		mServerCurrent = mLstServer[index];
	}

	// A server the game server sends the client to (service 3510).
	public void ChangeServer(ServerInfo server)
	{
		mServerCurrent = server;
	}

	// After repeated failed connects: the last server that worked, then the one before it (saved by BaseScene.CheckToSaveServer).
	public void SwitchToDefaultServer_1()
	{
		SwitchTo(CommonPreference.GetInstance().GetServerDefault_1());
	}

	public void SwitchToDefaultServer_2()
	{
		SwitchTo(CommonPreference.GetInstance().GetServerDefault_2());
	}

	private void SwitchTo(ServerInfo server)
	{
		if (server != null)
		{
			mServerCurrent = server;
		}
	}
}
