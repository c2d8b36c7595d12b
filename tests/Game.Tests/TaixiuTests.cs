// Tai xiu minigame: open from the floating button, bet (quick buttons and keypad), a round, my history /
// statistics / top, mini balance in and out, help, leave.
using System;
using System.Linq;
using bem.proto;
using UnityEngine;
using Xunit;

/// <summary>
/// Joins the same xunit "game" collection, so its tests never run in parallel with the table tests.
/// </summary>
[Collection("game")]
public class TaixiuTests
{
	/// <summary>
	/// xunit builds a new instance for each test, so these short timings are set again before every
	/// test.
	/// </summary>
	public TaixiuTests()
	{
		// short rounds: 6 s betting, 1 s shaking, 2 s pause
		GameServer.TaixiuSettings.BetSeconds = 6;
		GameServer.TaixiuSettings.ShakeSeconds = 1;
		GameServer.TaixiuSettings.WaitSeconds = 2;
	}

	static string Open()
	{
		string name = "tx" + Guid.NewGuid().ToString("N").Substring(0, 8);
		// Gives the account 1000 Vàng.
		lock (Play.Server.Sync) Play.Server.State.NewAccount(name, "123456").BalanceVip = 1000;
		Play.StartGame();
		Play.Login(name, "123456");
		// The floating button exists only after the login reaches the lobby, so the poll waits for
		// it.
		Assert.True(Play.Until(() => Commands.Find("PanelButtonMiniGame/ButtonMiniGame") != null), "the floating button");
		Commands.Click("PanelButtonMiniGame/ButtonMiniGame");
		Assert.True(Play.Until(() => GameObject.Find("PanelTaiXiu") != null), "the tai xiu panel opens");
		return name;
	}

	static void Move(string button, float share)
	{
		Commands.Call("PanelTaiXiu." + button);
		// The slider sets the share of the balance to move. In the tests, 0.1 moves 10.000 in, and
		// 0.2 moves 20.000 in and leaves 80.000 in the lobby.
		Commands.Find("PanelTaixiuBuyIn/Box/ControlSlider").GetComponent<UISlider>().value = share;
		Commands.Call("PanelTaixiuBuyin.ButtonOkClick");
		Assert.True(Play.Until(() => GameObject.Find("PanelTaixiuBuyIn") == null), "the popup closes");
	}

	static bool Shows(string path, string text, float seconds = 10f)
	{
		// Matches the label exactly, not just a part of it.
		return Play.Until(() => Play.Label(path) == text, seconds);
	}

	// Betting is open with at least 3 s left.
	static void WaitBetting()
	{
		Assert.True(Play.Until(() =>
		{
			string t = Play.Label("GameTaiXiu/Box/LabelTime");
			int left;
			// Takes the part after ':' as the seconds left. A label with no ':' gives IndexOf −1,
			// so the whole text is parsed.
			return t != null && int.TryParse(t.Substring(t.IndexOf(':') + 1), out left) && left >= 3;
		}, 20f), "betting opens");
	}

	static void Bet(string side, string quick)
	{
		Commands.Call("PanelTaiXiu.ButtonBet" + side + "Click");
		Commands.Call("PanelTaiXiu.Button" + quick + "Click");
		// The side must be picked before the quick amount, and the accept comes last.
		Commands.Call("PanelTaiXiu.ButtonGroupQuickAcceptClick");
	}

	static bool Sent(string name, long side, long money)
	{
		return Play.Server.WaitFor(r => r.Service == 246 && r.Username == name
			&& ((CommonVectorValue)r.Body).lstIntValue.SequenceEqual(new long[] { side, money, 0 }), 5000) != null;
	}

	[Fact]
	public void FloatingButtonOpensTheTableWithTheServersMinimumBets()
	{
		string name = Open();
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 322 && r.Username == name, 5000));
		Assert.StartsWith("#", Play.Label("GameTaiXiu/Box/LabelSession"));
		Assert.Equal("Xu: 0", Play.Label("GameTaiXiu/Box/LabelMyMoney"));
		WaitBetting();
		Commands.Call("PanelTaiXiu.ButtonBetTaiClick");
		// The X5 button shows five times the server's minimum Xu bet.
		Assert.Equal(BemUtil.FormatCurrencyAndRoundUp(5 * GameServer.TaixiuSettings.MinBetXu), Play.Label("GroupQuick/ButtonX5/Label"));
	}

	[Fact]
	public void BetsWithQuickButtonsAndKeypad()
	{
		string name = Open();
		Move("ButtonBuyInClick", 0.1f);
		// With a 0.1 share, the mini balance shows 10.000.
		Assert.True(Shows("GameTaiXiu/Box/LabelMyMoney", "Xu: 10.000"), "10.000 xu moved in");
		WaitBetting();
		Bet("Tai", "X1");
		Assert.True(Sent(name, 1, GameServer.TaixiuSettings.MinBetXu), "tai 1.000 sent");
		Assert.True(Shows("GameTaiXiu/Box/LabelMyMoneyTai", "1.000"));
		Commands.Call("PanelTaiXiu.ButtonBetXiuClick");
		Commands.Call("PanelTaiXiu.ButtonGroupNumberClick");
		Commands.Call("PanelTaiXiu.ButtonN2Click");
		// N2 followed by N000 builds 2000 on the keypad.
		Commands.Call("PanelTaiXiu.ButtonN000Click");
		Commands.Call("PanelTaiXiu.ButtonGroupNumverAcceptClick");
		Assert.True(Sent(name, 0, 2000), "xiu 2.000 sent");
		Assert.True(Shows("GameTaiXiu/Box/LabelMyMoneyXiu", "2.000"));
		// 10.000 − 1.000 − 2.000 leaves 7.000.
		Assert.True(Shows("GameTaiXiu/Box/LabelMyMoney", "Xu: 7.000"));
	}

	[Fact]
	public void ARoundShowsTheDiceTheHistoryAndThePayout()
	{
		string name = Open();
		Move("ButtonBuyInClick", 0.1f);
		Assert.True(Shows("GameTaiXiu/Box/LabelMyMoney", "Xu: 10.000"));
		WaitBetting();
		Bet("Tai", "X1");
		Assert.True(Sent(name, 1, GameServer.TaixiuSettings.MinBetXu));
		Bet("Xiu", "X1");
		Assert.True(Sent(name, 0, GameServer.TaixiuSettings.MinBetXu));
		// a tap on the lid asks for the room again (322, answered with 248): the panel keeps my bets and the round goes on
		Assert.True(Play.Until(() => Commands.Find("Taixiu/Bat") != null, 15f), "the lid");
		Player.Run(0.1f);   // a tap comes a frame after the lid shows: its Start sets onClick then
		Commands.Click("Taixiu/Bat");
		// The first 322 request came when the panel opened, so a count of 2 means the tap asked
		// again.
		Assert.True(Play.Until(() => Play.Server.Received.Count(r => r.Service == 322 && r.Username == name) == 2, 5f), "the room asked again");
		Assert.True(Shows("GameTaiXiu/Box/LabelMyMoneyTai", "1.000") && Shows("GameTaiXiu/Box/LabelMyMoney", "Xu: 8.000"), "my bets kept");
		Assert.True(Play.Until(() => Commands.Find("BoxResult/Tx3") != null, 15f), "the dice show");
		// Each die's sprite is named "taixiu_" plus its face, so the three faces add up to a sum
		// from 3 to 18.
		int sum = new[] { "Tx1", "Tx2", "Tx3" }.Sum(d => int.Parse(Commands.Find("BoxResult/" + d).GetComponent<UISprite>().spriteName.Substring("taixiu_".Length)));
		Assert.InRange(sum, 3, 18);
		Player.Run(1.5f);   // the bowl opens after 1 s, then the strip gets the round
		Transform strip = GameObject.Find("GameTaiXiu/Box/BoxHistory").transform;
		// The newest round is the strip's last child, and a sum of 11 or more shows as Tai.
		Assert.Equal(sum >= 11 ? "tx_tai" : "tx_xiu", strip.GetChild(strip.childCount - 1).GetComponent<UISprite>().spriteName);
		// one side wins 1.000 less the 2% fee, the other loses 1.000
		Assert.True(Shows("GameTaiXiu/Box/LabelMyMoney", "Xu: 9.980", 15f), "the payout");
	}

	[Fact]
	public void MyHistoryStatisticsAndTop()
	{
		string name = Open();
		Move("ButtonBuyInClick", 0.1f);
		Commands.Call("PanelTaiXiu.ButtonMoneyTypeClick");
		// After the money type switch, a full share moves the whole other balance in.
		Move("ButtonBuyInClick", 1f);
		WaitBetting();
		Bet("Xiu", "X1");   // 100 chip on xiu, 5.000 xu on tai: a win either way, so a place in the top
		Commands.Call("PanelTaiXiu.ButtonMoneyTypeClick");
		Bet("Tai", "X5");
		Assert.True(Sent(name, 1, 5 * GameServer.TaixiuSettings.MinBetXu));
		Assert.True(Play.Until(() => Commands.Find("BoxResult/Tx3") != null, 15f), "a round ends");
		Commands.Call("PanelTaiXiu.ButtonInfoClick");
		Assert.True(Play.Until(() => Play.Label("PanelTaixiuMyHistory/goScrollXu/CellTxMyHistory/LabelBet") == "Tài"), "my bet in my history");
		// The Tai bet of 5 × MinBetXu is shown as "5K".
		Assert.Equal("5K", Play.Label("PanelTaixiuMyHistory/goScrollXu/CellTxMyHistory/LabelMoneyBet"));
		Commands.Call("PanelTaiXiu.ButtonThongkeClick");
		Assert.True(Play.Until(() => Play.Label("PanelTaixiuThongke/Box/LabelTai/Label") != null), "the statistics");
		Assert.StartsWith("Tài ", Play.Label("PanelTaixiuThongke/Box/LabelTai/Label"));
		Commands.Call("PanelTaiXiu.ButtonTopClick");
		Assert.True(Play.Until(() => Commands.Find("CellTaixiuTop/LabelName") != null), "the top winners");
		// The account with the winning bet is expected first in the top list.
		Assert.Equal("1", Play.Label("CellTaixiuTop/LabelIndex"));
	}

	[Fact]
	public void MoneyInAndOutHelpAndLeave()
	{
		string name = Open();
		Move("ButtonBuyInClick", 0.2f);
		Assert.True(Shows("GameTaiXiu/Box/LabelMyMoney", "Xu: 20.000"));
		Assert.True(Shows("Button Xu/Label", "80.000"), "the lobby balance follows");
		Move("ButtonCashOutClick", 0.5f);
		Assert.True(Shows("GameTaiXiu/Box/LabelMyMoney", "Xu: 10.000"));
		// After the 0.5 share of 20.000 comes back out, 80.000 + 10.000 = 90.000 is in the lobby
		// balance on the server.
		lock (Play.Server.Sync) Assert.Equal(90000, Play.Server.State.Find(name).Balance);
		Commands.Call("PanelTaiXiu.ButtonHelpClick");
		Assert.True(Play.Until(() => (Play.Label("PanelGameHelpBox/Box/LabelContent") ?? "").StartsWith("Tài xỉu")), "the help");
		Commands.Call("PanelTaiXiu.ButtonCloseClick");
		Assert.True(Play.Until(() => GameObject.Find("PanelTaiXiu") == null), "the panel closes");
		// Closing the panel sends a service 321 request.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 321 && r.Username == name, 5000));
	}
}
