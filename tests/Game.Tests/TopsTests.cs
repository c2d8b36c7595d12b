// Top lists (rich, level per game, VIP), a ranked player's info, the events and an event's ranking.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class TopsTests
{
	// True once some active label of the scene shows the text.
	internal static bool Shows(string text, float seconds = 10f)
	{
		return Play.Until(() => Commands.Tree("").Contains(text), seconds);
	}

	// A new account of the server stand-in, logged in to the lobby.
	internal static string NewPlayer(long balance = 300000, long vang = 0)
	{
		string name = "pl" + Guid.NewGuid().ToString("N").Substring(0, 8);
		lock (Play.Server.Sync)
		{
			GameServer.Account a = Play.Server.State.NewAccount(name, "123456");
			a.Balance = balance;
			a.BalanceVip = vang;
			a.Gender = 1;
		}
		Play.StartGame();
		Play.Login(name, "123456");
		return name;
	}

	internal static T[] Objects<T>()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	// Accounts of the server stand-in, made as the test needs them; returns their names in the order given.
	static string[] Accounts(int count, Action<GameServer.Account, int> setup)
	{
		string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
		string[] names = new string[count];
		lock (Play.Server.Sync)
		{
			for (int i = 0; i < count; i++)
			{
				names[i] = "top" + tag + i;
				setup(Play.Server.State.NewAccount(names[i], "123456"), i);
			}
		}
		return names;
	}

	// The lobby's top button with this id, tapped (the buttons carry ButtonBaseScript ids 120-122).
	static void TapLobbyButton(int id)
	{
		GameObject button = new GameObject("Button Top");
		button.AddComponent<ButtonBaseScript>().buttonId = id;
		GameObject.Find("UI Root").GetComponent<GamesScene>().ButtonGameClick(button);
	}

	// The cells' name labels under a scroll view, top to bottom, of these accounts only (other tests add accounts too).
	static string[] Names(string scroll, string[] accounts)
	{
		string[] names = null;
		Play.Until(() => (names = Commands.Find(scroll).GetComponentsInChildren<UILabel>().Where(l => l.name == "LabelName" && accounts.Contains(l.text)).Select(l => l.text).ToArray()).Length >= accounts.Length);
		return names;
	}

	// Lets replies already on their way arrive.
	static void Settle()
	{
		Play.Until(() => false, 1f);
	}

	[Fact]
	public void TopRichListsTheRichestInOrder()
	{
		string[] rich = Accounts(3, (a, i) => a.Balance = 9000000000000 - i * 1000);
		NewPlayer();
		TapLobbyButton(121);
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTopRich"));
		Assert.Equal(rich, Names("Scroll View", rich));
		Assert.True(Shows("8.999.999.999.000"), "the second one's Xu");
		Assert.Equal("rich", ((bem.proto.CommonString)Play.Server.WaitFor(45, 5000).Body).value);
	}

	// A round of Ba cay played, then its tab of the level top (scene and lobby popup) lists the player.
	[Fact]
	public void TopLevelPerGameFollowsTheGameTab()
	{
		string me = Game4.Sit(Game4.BacayButton);
		Assert.True(Game4.ClickAction("Bắt đầu"));
		Assert.True(Play.Until(() => Game4.ClickAction("Lật tất")), "dealt");
		Assert.True(Play.Until(() => Game4.Action("Ván mới") != null, 20), "the result");
		Commands.Call("GameScriptFactory.ButtonBackClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTables"));
		Commands.Call("TablesScene.ButtonBackClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneGames"));
		Settle();
		TapLobbyButton(122);
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTopLevel"));
		Settle();
		Commands.Call("TopLevelScene.ButtonTopLevelClick");
		Settle();
		UICamera.Notify(Objects<ButtonToggle>().First(t => (string)t.mTag == "bacay").gameObject, "OnClick", null);
		Assert.Equal(new[] { me }, Names("ScrollLevel", new[] { me }));
		// the same list in the lobby's popup
		Commands.Call("TopLevelScene.ButtonBackClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneGames"));
		Commands.Call("GamesScene.ButtonTopLevelClick");
		Settle();
		UICamera.Notify(Objects<ButtonToggle>().First(t => (string)t.mTag == "bacay").gameObject, "OnClick", null);
		Assert.Equal(new[] { me }, Names("PanelTopLevel/Box/ScrollTop", new[] { me }));
	}

	[Fact]
	public void TopVipListsByVipLevel()
	{
		string[] vip = Accounts(2, (a, i) => { a.Vip = 5; a.Balance = 8000000000000 - i; });
		NewPlayer();
		TapLobbyButton(120);
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTopVip"));
		Assert.Equal(vip, Names("Scroll View", vip));
		Transform cell = Objects<CellTopVip>().First(c => c.protoUser.username == vip[0]).transform;
		int rank = int.Parse(cell.Find("LabelIndex").GetComponent<UILabel>().text);
		Assert.Equal(Math.Max(0, 6 - rank), Enumerable.Range(1, 5).Count(i => cell.Find("SpriteVip" + i).gameObject.activeSelf));
	}

	[Fact]
	public void ARankedPlayerOpensTheirInfo()
	{
		string[] rich = Accounts(1, (a, i) => { a.Balance = 9500000000000; a.BalanceVip = 4321; });
		NewPlayer();
		TapLobbyButton(121);
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTopRich"));
		Names("Scroll View", rich);
		UICamera.Notify(Objects<CellTopRich>().First(c => c.protoUser.username == rich[0]).gameObject, "OnClick", null);
		Assert.True(Play.Until(() => Commands.Find("PanelPlayerInfo") != null));
		Assert.Equal(rich[0], Play.Label("PanelPlayerInfo/Box/LabelName"));
		Assert.Equal("Đang offline", Play.Label("PanelPlayerInfo/Box/LabelPlaying"));
	}

	[Fact]
	public void EventsListWithCountdownAndOpenTheirPages()
	{
		NewPlayer();
		Commands.Run("load SceneEvent");
		Assert.True(Shows("Đua top Tiến lên"));
		Assert.True(Shows("Vòng quay vật phẩm"));
		Assert.True(Play.Until(() => Play.Label("CellEvent/LabelTime") != null && Play.Label("CellEvent/LabelTime").Contains("Ngày")), "the countdown");
		CellEventScript wheel = Objects<CellEventScript>().First(c => c.eventData.id == GameServer.EventSettings.ItemWheelEvent);
		Assert.Equal(GameServer.WheelSettings.ItemSpins, wheel.eventData.numberQuay);
		UICamera.Notify(wheel.gameObject, "OnClick", null);
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneWheelGameForItem"));
		Commands.Run("load SceneEvent");
		Assert.True(Shows("Vua Phỏm"));
		UICamera.Notify(Objects<CellEventScript>().First(c => c.eventData.id == 2).gameObject, "OnClick", null);
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTopEvent"));
		Assert.Equal(2, StaticData.eventId);
	}

	// A round of Phom played: its winner has a point in the Phom event's ranking (event 2), and so do I if it was me.
	[Fact]
	public void EventRankingShowsPointsAndMine()
	{
		GameServer.Table table = Game4.FreeTable(Game4.PhomButton);
		string bot;
		lock (Play.Server.Sync) bot = table.Seats.First(x => x.Bot).Account.ScreenName;
		string me = Game4.Sit(Game4.PhomButton, true, table);
		Assert.True(Game4.ClickAction("Bắt đầu"));
		Assert.True(Game4.PlayPhom(), "the round's result");
		StaticData.eventId = 2;
		Commands.Run("load SceneTopEvent");
		Assert.True(Play.Until(() => (Play.Label("LabelMyInfo") ?? "").EndsWith(" điểm")), "my points");
		bool won = Play.Label("LabelMyInfo") == "Hiện tại bạn đang được 1 điểm";
		Assert.True(won || Play.Label("LabelMyInfo") == "Hiện tại bạn đang được 0 điểm");
		string winner = won ? me : bot;
		Assert.Equal(new[] { winner }, Names("ScrollEvent", new[] { winner }));
	}
}
