// The lobby (SceneGames): entry, server pushes, choosing a game, news, help, feedback and contact, home menu.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class LobbyTests
{
	// True once some active label of the scene shows the text.
	public static bool Shows(string text, float seconds = 10f)
	{
		// Polls each frame, through Play.Until, until the dump from Commands.Tree contains the
		// text. It returns false once the timeout passes, which is 10 seconds by default.
		return Play.Until(() => Commands.Tree("").Contains(text), seconds);
	}

	// A new account of the server stand-in, logged in to the lobby.
	public static string NewPlayer(long balance = 300000)
	{
		// The name is "lob" plus the first 8 hex digits of a new GUID, giving 11 characters in
		// all. Each call therefore makes a new account, so tests don't share balances or state.
		string name = "lob" + Guid.NewGuid().ToString("N").Substring(0, 8);
		lock (Play.Server.Sync)
		{
			GameServer.Account a = Play.Server.State.NewAccount(name, "123456");
			a.Balance = balance;
			a.Gender = 1;
		}
		// StartGame runs the splash up to SceneLogin. This has to happen before Login, which types
		// into SceneLogin's fields.
		Play.StartGame();
		Play.Login(name, "123456");
		return name;
	}

	// Runs frames for a while (a scene just loaded has not started yet).
	public static void Wait(float seconds)
	{
		// The condition is never true, so Until runs frames for the full time and returns false.
		// That result is ignored.
		Play.Until(() => false, seconds);
	}

	static GameServer.Session SessionOf(string name)
	{
		return Play.Server.SessionOf(name);
	}

	[Fact]
	public void EntryShowsBalancesTickerAndAnnouncements()
	{
		// The ticker entry is put on the server before the player starts, so it is there when the
		// lobby asks for it.
		lock (Play.Server.Sync) Play.Server.AnnounceTicker("Người may mắn", 3, 500000, "Chúc mừng Người may mắn");
		BemContext.GetInstance().lstHomeMsg.Clear();   // a fresh start of the app: the ticker is asked again
		string name = NewPlayer(234567);
		// The balance 234567 is expected to show as "234.567", with a dot between thousands.
		Assert.True(Shows("234.567"), "the Xu label");
		Assert.Equal(name, Play.Label("Button Info/Label"));
		Assert.True(Shows("Người may mắn vừa Ù TRÒN"), "the ticker");
		Assert.True(Shows("Chào mừng bạn đến với cổng game bài. Chúc bạn chơi vui!"), "the announcements");
	}

	[Fact]
	public void ServerPushesShowInTheLobby()
	{
		string name = NewPlayer(1000);
		// The transfer is made from SceneTranferXu, which this lobby handler must load first.
		Commands.Call("GamesScene.ButtonTransferClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTranferXu"));
		Commands.Type("InputIdReceive", "khongcoai");
		Commands.Type("InputReIdReceive", "khongcoai");
		Commands.Type("InputValue", "500");
		Commands.Type("InputDescription", "qua");
		Commands.Call("TransferXuScript.BtnDoTransferClick");
		Assert.True(Shows("Không tìm thấy người nhận"), "a refused request comes back as a toast");
		// The server pushes this message to the player's session unasked. It has to show while the
		// player is in the transfer scene.
		lock (Play.Server.Sync) Play.Server.MessageBox(SessionOf(name), "Bảo trì lúc 2 giờ");
		Assert.True(Shows("Bảo trì lúc 2 giờ"), "the message box");
	}

	[Fact]
	public void ChoosingAGameOpensItsTables()
	{
		NewPlayer();
		// Finds the button with buttonId 2 among the children of Scroll View and sends it OnClick,
		// as a tap would. First throws if no such button exists.
		UICamera.Notify(Commands.Find("Scroll View").GetComponentsInChildren<ButtonBaseScript>().First(b => b.buttonId == 2).gameObject, "OnClick", null);
		// This is checked right after the tap with no frames run in between. So the click handler
		// must set the game code at once, before SceneTables loads.
		Assert.Equal("tienlenmn", BemContext.GetInstance().mInfo.currentGameCode);
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTables"));
	}

	[Fact]
	public void NewsListAndDetail()
	{
		NewPlayer();
		// The home menu is opened first, so PanelHomeMenu exists for the next Call.
		Commands.Call("GamesScene.ButtonHomeMenuClick");
		Commands.Call("PanelHomeMenu.ButtonForumClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneNews"));
		Assert.True(Shows("Chuyển Xu"), "a news title");
		// Taps a news row, which should open that item's detail scene.
		Commands.Click("CellNews");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneNewsDetail"));
		Assert.True(Shows("Chào mừng bạn đến với cổng game bài. Chúc bạn chơi vui!"));
	}

	[Fact]
	public void HelpTabsAndHelpBox()
	{
		NewPlayer();
		Commands.Call("GamesScene.ButtonHomeMenuClick");
		Commands.Call("PanelHomeMenu.ButtonHelpClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneHelp"));
		Assert.True(Shows("Điều khoản sử dụng"), "the terms come first");
		// The rules tab is the ButtonToggle whose mTag is "phom", out of every ButtonToggle in the
		// scene. The tap goes through UICamera.Notify.
		UICamera.Notify(UnityEngine.Object.FindObjectsOfType(typeof(ButtonToggle)).Cast<ButtonToggle>().First(t => (string)t.mTag == "phom").gameObject, "OnClick", null);
		Assert.True(Shows("Phỏm: 9 lá"), "a game's rules");
		Commands.Call("HelpScene.ButtonBackClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneGames"));
		// Help is requested straight through the session while the lobby is showing. The help box
		// must therefore appear outside SceneHelp.
		BemContext.GetInstance().session.RequestHelp("xocdia");
		Assert.True(Shows("Xóc đĩa: đặt chẵn"), "help box from another scene");
	}

	[Fact]
	public void FeedbackAndContact()
	{
		string name = NewPlayer();
		Commands.Call("GamesScene.ButtonEmailClick");
		Commands.Type("PanelFeedback/Box/TextFeedback", "ngắn");
		Commands.Call("PanelFeedback.ButtonSendClick");
		Assert.True(Shows("Nội dung góp ý quá ngắn"));
		Commands.Type("PanelFeedback/Box/TextFeedback", "Trò chơi rất hay, cảm ơn");
		Commands.Call("PanelFeedback.ButtonSendClick");
		Assert.True(Play.Until(() => { lock (Play.Server.Sync) return Play.Server.Feedback.Any(f => f.StartsWith(name) && f.Contains("Trò chơi rất hay")); }));
		Commands.Call("GamesScene.ButtonPhoneClick");
		Assert.StartsWith("tel://", Application.lastOpenedURL);
		Commands.Call("GamesScene.ButtonFacebookClick");
		Assert.True(Play.Until(() => Application.lastOpenedURL.Contains("facebook.com")));
	}

	[Fact]
	public void HomeMenuReachesTheLobbyHandlers()
	{
		NewPlayer();
		Commands.Call("GamesScene.ButtonHomeMenuClick");
		Commands.Call("PanelHomeMenu.ButtonFeedbackClick");
		// The feedback panel's text box appearing shows the menu item reached the lobby's feedback
		// handler.
		Assert.True(Play.Until(() => Commands.Find("Box/TextFeedback") != null));
		Commands.Call("GamesScene.ButtonHomeMenuClick");
		Commands.Call("PanelHomeMenu.ButtonBackClick");
		// Back from the home menu leaves the lobby and returns to SceneLogin.
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneLogin"));
	}
}
