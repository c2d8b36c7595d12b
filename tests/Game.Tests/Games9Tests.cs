// The 9-seat games and poker (Xoc dia, Bau cua, Ba cay chuong, Lieng 9, Poker, Xi to, the poker tutorial),
// through the program as joined, and the client's own rules of these games.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;
using UnityEngine;
using Xunit;

/// <summary>
/// Every class in the "game" collection shares Play.Server and the one running client, so xUnit
/// runs them one after another. Static settings changed here, such as the round timings, stay set
/// for the tests that follow.
/// </summary>
[Collection("game")]
public class Games9Tests
{
	/// <summary>
	/// Lobby buttonId values that JoinTable and the tutorial test look up to open each game's table
	/// list.
	/// </summary>
	const int XocdiaButton = 100, BaucuaButton = 111, PokerButton = 9, Lieng9Button = 51, ChuongButton = 8, XitoButton = 110;

	/// <summary>
	/// Delegates to Game4.All, so these tests search the same set of scene objects as Game4's
	/// helpers.
	/// </summary>
	static IEnumerable<GameObject> All() { return Game4.All(); }

	/// <summary>
	/// Builds the object's hierarchy path by putting each parent's name and a slash in front, up to
	/// the root; a button B under A under Root gives "Root/A/B". Action and PlayButton match on it,
	/// and Commands.Click takes it.
	/// </summary>
	static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	// A new account (Xu, or Vàng when vip > 0), logged in, joined to table 1 of the game behind a lobby button; returns the username.
	static string JoinTable(int gameButton, string scene, long balance = 1000000, int tableNumber = 1, long vip = 0)
	{
		// A random eight-character suffix gives every call a fresh account, so the balances
		// asserted later start from the given value and do not carry over from other tests.
		string name = "g9" + Guid.NewGuid().ToString("N").Substring(0, 8);
		// Server state is changed only while holding Play.Server.Sync, as every read and write of
		// server state in these tests does.
		lock (Play.Server.Sync) { GameServer.Account a = Play.Server.State.NewAccount(name, "123456"); a.Balance = balance; a.BalanceVip = vip; }
		Play.StartGame();
		Play.Login(name, "123456");
		GameObject button = null;
		// Polls until a scene object carries a ButtonBaseScript with that buttonId; the assignment
		// inside the lambda keeps the found object for the click below.
		Assert.True(Play.Until(() => (button = All().FirstOrDefault(g => g.GetComponents<ButtonBaseScript>().Any(b => b.buttonId == gameButton))) != null), "the lobby button");
		UICamera.Notify(button, "OnClick", null);
		GameObject row = null;
		// The row is taken only once SceneTables is loaded and its LabelTableId text equals the
		// table number, so tableNumber 2 picks that table's row rather than the first row shown.
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTables" && (row = All().FirstOrDefault(g => g.name == "CellGambTable" && g.transform.Find("LabelTableId").GetComponent<UILabel>().text == tableNumber.ToString())) != null), "the table list");
		UICamera.Notify(row, "OnClick", null);
		Assert.True(Play.Until(() => Application.loadedLevelName == scene), "the table");
		return name;
	}

	// Taps the action button (PanelGameAction) with this id.
	static void Action(int id)
	{
		// First throws when nothing matches, and the search does not check whether the button's
		// parent is active, which PlayButton does.
		UICamera.Notify(All().First(g => g.GetComponents<ButtonBaseScript>().Any(x => x.buttonId == id) && PathOf(g).Contains("PanelGameAction")), "OnClick", null);
	}

	static int BowlState()
	{
		// The state field of the DiaView on GamePlay/Dia; the Xoc dia and Bau cua tests compare it
		// with STATE_SHAKE and STATE_CLOSE to follow a round.
		return Commands.Find("GamePlay/Dia").GetComponent<DiaView>().state;
	}

	static long Balance(string name)
	{
		// Reads the server's balance, not the client's label, so the asserts check what the server
		// settled.
		lock (Play.Server.Sync) return Play.Server.State.Find(name).Balance;
	}

	/// <summary>
	/// Shortens the bowl games' phase timings so that a whole round fits in the 15 to 20 second
	/// waits used below. The fields are static, so they stay set for later tests.
	/// </summary>
	static void ShortRounds()
	{
		GameServer.BowlSettings.BetSeconds = 6;
		GameServer.BowlSettings.HostSeconds = 1;
		GameServer.BowlSettings.ResultSeconds = 2;
	}

	[Fact]
	public void XocdiaRoundWithBetsCancelDoubleAndResult()
	{
		ShortRounds();
		string me = JoinTable(XocdiaButton, "SceneGameXocdia");
		// The label shows the table number and the blind, with dots as thousands separators.
		Assert.True(Play.Until(() => Play.Label("AnchorTop/LabelTableInfo") == "Bàn:1\nCược:1.000"), "the table's name and blind");
		Assert.True(Play.Until(() => BowlState() == DiaView.STATE_SHAKE), "a round starts");
		// X5 picks a 5.000 chip, so each door tap below bets 5.000; two doors take 10.000 from the
		// server balance, as the assert after the labels checks.
		Commands.Call("GameXocdia.ButtonKoinX5Click");
		Commands.Call("GameXocdia.ButtonChanClick");
		Commands.Call("GameXocdia.Button4LeClick");
		Assert.True(Play.Until(() => Play.Label("BetChan/MyMoney") == "5.000" && Play.Label("Bet4Do/MyMoney") == "5.000"), "my bets on two doors");
		Assert.Equal(1000000 - 10000, Balance(me));
		// Cancel returns both bets: both doors read 0, and the balance label is back to 1.000.000.
		Action(1);   // cancel
		Assert.True(Play.Until(() => Play.Label("BetChan/MyMoney") == "0" && Play.Label("Bet4Do/MyMoney") == "0"), "cancelled");
		Assert.Equal("1.000.000", Play.Label("BoardMyKoin/Label"));
		Commands.Call("GameXocdia.ButtonLeClick");
		Assert.True(Play.Until(() => Play.Label("BetLe/MyMoney") == "5.000"));
		Action(3);   // double
		Assert.True(Play.Until(() => Play.Label("BetLe/MyMoney") == "10.000"), "doubled");
		// Waits up to 15 s for the bowl to close, when the coins are shown and the payout is made.
		Assert.True(Play.Until(() => BowlState() == DiaView.STATE_CLOSE, 15), "the result");
		// the coins in the bowl give the point; the doors that win are lit
		XocdiaVIew bowl = Commands.Find("GamePlay/Bat").GetComponent<XocdiaVIew>();
		// Counts the red coin sprites. An odd count means the odd (Le) door wins, and that door's
		// sprite turns to the border sprite.
		int reds = new[] { bowl.chanle_1, bowl.chanle_2, bowl.chanle_3, bowl.chanle_4 }.Count(c => c.GetComponent<UISprite>().spriteName == "xd_red");
		bool odd = reds % 2 == 1;
		Assert.Equal(odd ? "bg_game_xocdia_slot_border_img" : "bg_game_xocdia_bet_slot_img", Commands.Find("GamePlay/BetLe").GetComponent<UISprite>().spriteName);
		// With 10.000 on Le already taken from 1.000.000, a win pays it back doubled (990.000 +
		// 20.000 = 1.010.000) and a loss leaves 990.000, which gives 1.000.000 ± 10.000.
		long expected = 1000000 + (odd ? 10000 : -10000);
		Assert.Equal(expected, Balance(me));
		Assert.True(Play.Until(() => Play.Label("BoardMyKoin/Label") == BemUtil.FormatCurrency(expected), 5), "the balance after the result");
		// becoming the bank
		Commands.Call("GameXocdia.ButtonLamCaiClick");
		GameServer.Table table = Play.Server.TablesOf("xocdia")[0];
		// Waits up to 5 s for the server's per-table state to name me as Banker.
		Assert.True(Play.Until(() => { lock (Play.Server.Sync) return ((GameServer.Xocdia)table.Game).Of(table).Banker == me; }, 5), "the bank");
		// My name on Avatar0 and no GamePlay/NhaCai object show that the client has switched to my
		// bank.
		Assert.True(Play.Until(() => Play.Label("Avatar0/Label Name") == me && Commands.Find("GamePlay/NhaCai") == null), "my avatar as the bank");
		// the next round: the bot bets 100.000 on odd against my bank
		GameServer.Xocdia game = (GameServer.Xocdia)table.Game;
		// The bot's bet is placed from the test only when betting is open and RoundBanker is me.
		// Returning true right after one Bet stops the polling, so the bet is made once.
		Assert.True(Play.Until(() =>
		{
			lock (Play.Server.Sync)
			{
				if (!game.Of(table).Betting || game.Of(table).RoundBanker != me) return false;
				game.Bet(table, table.Seats.First(x => x.Bot), 1, 100000);
				return true;
			}
		}, 20), "a round I bank");
		// The bank's balance before its choice and the payout, so the last wait can see any
		// change.
		long bank = Balance(me);
		// betting closed: the bank sells the even door (its bets go back)
		GameObject sell = null;
		// PlayButton returns null until button 11's group is shown, so this wait ends when the
		// bank's choices appear.
		Assert.True(Play.Until(() => (sell = PlayButton(11)) != null, 20), "the bank's choices");
		UICamera.Notify(sell, "OnClick", null);
		// Requires that the server gets my service 206 request within 5000 ms of the tap.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 206 && r.Username == me, 5000));
		Assert.True(Play.Until(() => Play.Label("BetChan/SumMoney") == "0", 5), "the even door sold");
		// the result: the bank's own balance as it is now
		Assert.True(Play.Until(() => Balance(me) != bank && Play.Label("BoardMyKoin/Label") == BemUtil.FormatCurrency(Balance(me)), 15), "the bank's new balance");
	}

	[Fact]
	public void XocdiaHelpPagesTurnInTheVangRoom()
	{
		// The game code is checked to be "vipxocdia" before the help is opened, so the pages are
		// tested in that room.
		JoinTable(XocdiaButton, "SceneGameXocdia", vip: 100000);
		Assert.Equal("vipxocdia", BemContext.GetInstance().mInfo.currentGameCode);
		Commands.Call("GameScriptFactory.ButtonGuideClick");
		PanelGameHelpHistoryXocdia help = null;
		// The help panel is found by its component, and its bgr sprite name tells which page
		// shows, starting at xd_help_1.
		Assert.True(Play.Until(() => (help = All().SelectMany(g => g.GetComponents<PanelGameHelpHistoryXocdia>()).FirstOrDefault()) != null && help.bgr.GetComponent<UISprite>().spriteName == "xd_help_1"), "the xoc dia help");
		// NextHistory and PreviewHistory step the page forward and back by one.
		Commands.Call("PanelGameHelpHistoryXocdia.NextHistory");
		Assert.Equal("xd_help_2", help.bgr.GetComponent<UISprite>().spriteName);
		Commands.Call("PanelGameHelpHistoryXocdia.PreviewHistory");
		Assert.Equal("xd_help_1", help.bgr.GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void BaucuaRoundWithBetsCancelDoubleResultAndHistory()
	{
		ShortRounds();
		string me = JoinTable(BaucuaButton, "SceneGameBauCua");
		Assert.True(Play.Until(() => Play.Label("AnchorTop/LabelTableInfo") == "Bàn:1\nCược:1.000"), "the table's name and blind");
		// In Bau cua, the start of a round shows as the SpriteTime object appearing under
		// GamePlay/Dia.
		Assert.True(Play.Until(() => Commands.Find("GamePlay/Dia/SpriteTime") != null, 15), "a round starts");
		// With no chip chosen, each tap bets 1.000, as the labels show, so two taps on Huou give
		// 2.000.
		Commands.Call("GameBaucua.ButtonHuouClick");
		Commands.Call("GameBaucua.ButtonHuouClick");
		Commands.Call("GameBaucua.ButtonCuaClick");
		Assert.True(Play.Until(() => Play.Label("BetHuou/MyMoney") == "2.000" && Play.Label("BetCua/MyMoney") == "1.000"), "my bets on two symbols");
		Action(1);   // cancel
		Assert.True(Play.Until(() => Play.Label("BetHuou/MyMoney") == "0" && Play.Label("BetCua/MyMoney") == "0"), "cancelled");
		// X10 picks a 10.000 chip. Double then turns each 10.000 into 20.000, so 40.000 is out of
		// the balance.
		Commands.Call("GameBaucua.ButtonKoinX10Click");
		Commands.Call("GameBaucua.ButtonBauClick");
		Commands.Call("GameBaucua.ButtonTomClick");
		Assert.True(Play.Until(() => Play.Label("BetBau/MyMoney") == "10.000" && Play.Label("BetTom/MyMoney") == "10.000"));
		Action(3);   // double
		Assert.True(Play.Until(() => Play.Label("BetBau/MyMoney") == "20.000" && Play.Label("BetTom/MyMoney") == "20.000"), "doubled");
		Assert.Equal(1000000 - 40000, Balance(me));
		// The bowl first goes to SHAKE as betting closes, then to CLOSE with the dice shown.
		// Waiting for the two states in turn checks that order.
		Assert.True(Play.Until(() => BowlState() == DiaView.STATE_SHAKE, 15), "betting closed");
		Assert.True(Play.Until(() => BowlState() == DiaView.STATE_CLOSE, 15), "the result");
		// the three dice shown decide the payout: 20.000 per bau or tom shown, each bet lost when its symbol is not shown
		BauCuaView bowl = Commands.Find("GamePlay/Bat").GetComponent<BauCuaView>();
		// Reads each die face from the sprite under the vi_ object's SpriteVi child.
		List<string> dice = new[] { bowl.vi_1, bowl.vi_2, bowl.vi_3 }.Select(v => v.transform.Find("SpriteVi").GetComponent<UISprite>().spriteName).ToList();
		long expected = 1000000 - 40000;
		foreach (string face in new[] { "x_bau", "x_tom" })
		{
			int n = dice.Count(d => d == face);
			// A symbol shown n times returns its 20.000 stake plus 20.000 per die. For example,
			// dice x_bau, x_bau, x_cua give 20.000 × 3 = 60.000 for bau and nothing for tom, so
			// 960.000 + 60.000 = 1.020.000.
			if (n > 0) expected += 20000 * (n + 1);
		}
		Assert.Equal(expected, Balance(me));
		Assert.True(Play.Until(() => Play.Label("BoardMyKoin/Label") == BemUtil.FormatCurrency(expected), 5), "the balance after the result");
		Commands.Call("GameBaucua.ButtonHistoryClick");
		// The history popup lists rounds in CellHistorySicbo cells, and the first cell's number is
		// 1.
		Assert.True(Play.Until(() => Play.Label("CellHistorySicbo/Label_Stt") == "1"), "the history popup");
	}

	// My GROUP_PLAY button with this id, when it shows.
	static GameObject PlayButton(int id)
	{
		// Searches like Action, but also requires the button's parent to be active in the
		// hierarchy. It returns null instead of throwing, so it can be polled inside Play.Until.
		return All().FirstOrDefault(g => g.GetComponents<ButtonBaseScript>().Any(x => x.buttonId == id) && PathOf(g).Contains("PanelGameAction") && g.transform.parent.gameObject.activeInHierarchy);
	}

	[Fact]
	public void PokerBuyInAndHandToShowdown()
	{
		// The poker timings are static and stay set for later tests; XitoHandToItsResult sets them
		// again.
		GameServer.PokerSettings.NextHandSeconds = 1;
		GameServer.PokerSettings.BotSeconds = 0;
		GameServer.PokerSettings.PauseSeconds = 60;
		string me = JoinTable(PokerButton, "ScenePokerGame9");
		Assert.True(Play.Until(() => Commands.Find("Avatar_3") != null), "the seats");
		// Taps seat 3's avatar to sit there; the buy-in popup that opens is found by its
		// component.
		Commands.Call("GamePoker9.ClickOnAvatar true 3");
		PanelBuyIn buyIn = null;
		Assert.True(Play.Until(() => (buyIn = All().SelectMany(g => g.GetComponents<PanelBuyIn>()).FirstOrDefault()) != null), "the buy-in popup");
		// A slider value of 0 selects the smallest buy-in, which the input label shows as 20.000.
		buyIn.transform.Find("Box/ControlSlider").GetComponent<UISlider>().value = 0f;
		Assert.Equal("20.000", buyIn.transform.Find("Box/TextInput/Label").GetComponent<UILabel>().text);
		buyIn.ButtonOkClick();
		Assert.True(Play.Until(() => Play.Label("Avatar_3/PanelMain/Label Koin") == "20.000"), "my stack on my seat");
		// The buy-in leaves the server balance at once: 1.000.000 − 20.000 = 980.000.
		Assert.Equal(1000000 - 20000, Balance(me));
		// check or call on every street until the showdown
		GameServer.Table table = Play.Server.TablesOf("poker")[0];
		GameServer.PokerTable poker = ((GameServer.Poker)table.Game).Of(table);
		// Four passes, one for each street (pre-flop, flop, turn, river). Each pass waits for my
		// turn and taps button 1.
		for (int street = 0; street < 4; street++)
		{
			GameObject call = null;
			// My turn is read from the server's hand, and the button must also be shown, so the
			// tap is not sent before the client offers it.
			Assert.True(Play.Until(() => { lock (Play.Server.Sync) return poker.Hand != null && poker.Hand.Turn == me && (call = PlayButton(1)) != null; }, 20), "my turn");
			if (street == 1)
			{
				// the pre-flop bets went to the first common pot (2 x big blind)
				PokerDeck deck = Commands.Find("PanelDeck").GetComponent<PokerDeck>();
				// Checked on the second pass, once the pre-flop bets are collected. The pot is
				// polled for up to 5 s rather than read once.
				Assert.True(Play.Until(() => deck.htbCommonBlindPot[0] == 4000, 5), "the common pot");
			}
			UICamera.Notify(call, "OnClick", null);
			int n = street + 1;
			// Counts my 506 and 507 requests. The count must equal the pass number, so every tap
			// sent exactly one.
			Assert.True(Play.Until(() => Play.Server.Received.Count(r => r.Username == me && (r.Service == 506 || r.Service == 507)) == n, 5), "my check or call");
		}
		// Waits up to 30 s for my service 517 request before the stack is read.
		Assert.True(Play.Until(() => Play.Server.Received.Any(r => r.Service == 517 && r.Username == me), 30), "the hand ends and the table resets");
		long stack;
		lock (Play.Server.Sync) stack = poker.Stack[me];
		// The stack depends on who wins the hand, so any of the listed outcomes is accepted. The
		// label must then show that same stack in the client's rounded format.
		Assert.True(stack == 0 || stack == 18000 || stack == 20000 || stack == 22000 || stack == 40000, "stack " + stack);
		Assert.Equal(BemUtil.FormatCurrencyAndRoundUp(stack), Play.Label("Avatar_3/PanelMain/Label Koin"));
		// a street whose three pots are still empty: the one bet after them goes to its pot once
		GamePoker9 game = Commands.Find("UI Root").GetComponent<GamePoker9>();
		PokerDeck pokerDeck = Commands.Find("PanelDeck").GetComponent<PokerDeck>();
		// The pot value is taken before the call, so the check below is on the 700 added, whatever
		// the hand left in that pot.
		long before = pokerDeck.htbCommonBlindPot[2];
		// ChipToCommonPot is an enumerator, so it runs as a coroutine on the scene's GamePoker9
		// component.
		game.StartCoroutine(game.ChipToCommonPot(new List<long> { 3, 0, 0, 0, 0, 2, 700 }, 0));
		Assert.True(Play.Until(() => pokerDeck.htbCommonBlindPot[2] == before + 700, 5), "the bet in its pot");
		// stand up: the stack goes back to the balance
		Commands.Call("GamePoker9.ButtonStandUpClick");
		// ButtonStandUp disappearing marks me as standing. The stack then returns to the balance:
		// 980.000 + stack.
		Assert.True(Play.Until(() => Commands.Find("ButtonStandUp") == null, 10), "stood up");
		Assert.Equal(1000000 - 20000 + stack, Balance(me));
	}

	[Fact]
	public void PokerBestHand()
	{
		// the tutorial's hand: hole 10, 23 and the board 27, 29, 32, 38, 3 make a straight 6..10
		Assert.Equal(new List<int> { PokerData.STRAIGHT, 23, 27, 29, 32, 38 }, PokerData.findMaxType(new List<int> { 10, 23, 27, 29, 32, 38, 3 }));
		// two trips (fives and nines): the full house of nines over fives
		List<int> full = PokerData.findMaxType(new List<int> { 16, 17, 18, 32, 33, 34, 45 });
		// findMaxType returns the hand type first and then five cards. Going by the checks below,
		// a card's rank is its value / 4: 16, 17 and 18 share rank 4, and 32, 33 and 34 share rank
		// 8.
		Assert.Equal(PokerData.FULL_HOUSE, full[0]);
		// The trips are compared after sorting, so their order in the result does not matter.
		Assert.Equal(new List<int> { 32, 33, 34 }, full.Skip(3).OrderBy(x => x).ToList());
		Assert.Equal(2, full.Skip(1).Take(2).Count(c => c / 4 == 4));
	}

	static GameObject Sprite(string name, Transform parent = null)
	{
		// SetParent with false keeps the default local position instead of the world one. Each
		// call gives a bare object with a UISprite for a view to recolour.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.AddComponent<UISprite>();
		return go;
	}

	[Fact]
	public void BowlResultsShownAsCoinsAndDice()
	{
		// Xoc dia: point 0 four red, 1 three red, 2 four white, 3 one red, 4 two red
		XocdiaVIew bowl = new GameObject("Bat").AddComponent<XocdiaVIew>();
		// The four coin objects the view sets are built by hand, so no scene is needed.
		bowl.chanle_1 = Sprite("c1"); bowl.chanle_2 = Sprite("c2"); bowl.chanle_3 = Sprite("c3"); bowl.chanle_4 = Sprite("c4");
		// reds[point] is the red count the view must show for each point from 0 to 4; for example,
		// point 3 shows one red of the four.
		int[] reds = { 4, 3, 0, 1, 2 };
		for (int point = 0; point < 5; point++)
		{
			bowl.ShowChanle(point);
			Assert.Equal(reds[point], new[] { bowl.chanle_1, bowl.chanle_2, bowl.chanle_3, bowl.chanle_4 }.Count(c => c.GetComponent<UISprite>().spriteName == "xd_red"));
		}
		// Bau cua: the point's three digits are the dice, 1 huou ... 6 tom
		GameObject bc = new GameObject("BatBc");
		bc.AddComponent<TweenPosition>();
		BauCuaView dice = bc.AddComponent<BauCuaView>();
		// The vi_1 to vi_3 fields are set by reflection from their names. Each gets a
		// BauCuaViScript and a SpriteVi child whose sprite the view sets.
		foreach (string v in new[] { "vi_1", "vi_2", "vi_3" })
		{
			GameObject vi = new GameObject(v);
			vi.AddComponent<BauCuaViScript>();
			Sprite("SpriteVi", vi.transform);
			typeof(BauCuaView).GetField(v).SetValue(dice, vi);
		}
		dice.chanle_1 = Sprite("b1"); dice.chanle_2 = Sprite("b2"); dice.chanle_3 = Sprite("b3"); dice.chanle_4 = Sprite("b4");
		// 526 splits into the dice 5, 2 and 6, which the assert expects as x_cua, x_bau and x_tom.
		dice.ShowViBC(526);
		Assert.Equal(new[] { "x_cua", "x_bau", "x_tom" }, new[] { dice.vi_1, dice.vi_2, dice.vi_3 }.Select(v => v.transform.Find("SpriteVi").GetComponent<UISprite>().spriteName).ToArray());
	}

	[Fact]
	public void Lieng9RoundToResultAndNewGame()
	{
		// The start delay is cut to 1 s, so the round begins soon after joining.
		GameServer.NineSettings.StartSeconds = 1;
		string me = JoinTable(Lieng9Button, "SceneGame9");
		GameServer.Table table = Play.Server.TablesOf("lieng9p")[0];
		// the round starts by itself; I follow ("Theo") whenever it is my turn, until the result
		Func<bool> myTurn = () => { lock (Play.Server.Sync) return table.Round is GameServer.LiengRound r && r.Turn == me; };
		int follows = 0;
		while (true)
		{
			// Button 4 showing means the result. Button 9 is tapped only when the server also says
			// it is my turn.
			Assert.True(Play.Until(() => PlayButton(4) != null || myTurn() && PlayButton(9) != null, 20), "my turn or the result");
			if (PlayButton(4) != null) break;
			UICamera.Notify(PlayButton(9), "OnClick", null);
			follows++;
			int n = follows;
			// Waits for the count of my service 76 requests to reach the number of follows, then
			// for the turn to pass, so the next loop does not tap the same turn twice.
			Assert.True(Play.Until(() => Play.Server.Received.Count(r => r.Username == me && r.Service == 76) == n, 5));
			Assert.True(Play.Until(() => !myTurn(), 5));
		}
		UICamera.Notify(PlayButton(4), "OnClick", null);   // "Ván mới"
		Assert.True(follows > 0 || table.Host != me, "I followed the bet");
		// a new game starts
		Assert.True(Play.Until(() => { lock (Play.Server.Sync) return table.Playing; }, 10), "a new game");
	}

	// The amount slider popup (PanelSetBlind) on show: picks a value (0 = min) and taps OK.
	static void Slide(float value)
	{
		// The popup is found by its PanelKoinSlider component. The slider value is a fraction of
		// the range, so 0 picks the minimum.
		PanelKoinSlider slider = null;
		Assert.True(Play.Until(() => (slider = All().SelectMany(g => g.GetComponents<PanelKoinSlider>()).FirstOrDefault()) != null), "the amount popup");
		slider.transform.Find("Box/ControlSlider").GetComponent<UISlider>().value = value;
		slider.ButtonOkClick();
		// Waits up to 2 s for the popup to be destroyed, since a destroyed Unity object compares
		// equal to null. The result of this wait is not asserted.
		Play.Until(() => slider == null, 2);
	}

	[Fact]
	public void ChuongRoundWithBetSideBetAndResult()
	{
		// Bet and flip phases of 4 s each leave time for the taps below before the server moves
		// on.
		GameServer.NineSettings.StartSeconds = 1;
		GameServer.NineSettings.BetSeconds = 4;
		GameServer.NineSettings.FlipSeconds = 4;
		string me = JoinTable(ChuongButton, "SceneGame3CayChuong", 1000000, 2);
		GameServer.Table table = Play.Server.TablesOf("bacaychuong")[1];
		GameServer.Chuong chuong = (GameServer.Chuong)table.Game;
		// The bank must be another player, because the expected balance below settles me against
		// the bank.
		Assert.NotEqual(me, chuong.Bank(table));
		// "Đặt cược": 5.500 (half way from the blind to 10 x blind)
		Assert.True(Play.Until(() => PlayButton(6) != null, 15), "the betting");
		// Button 6 opens the amount popup. Slide(0.5) picks 1.000 + 0.5 × 9.000 = 5.500.
		UICamera.Notify(PlayButton(6), "OnClick", null);
		Slide(0.5f);
		Assert.True(Play.Until(() => Play.Server.Received.Any(r => r.Username == me && r.Service == 70)), "my bet");
		// the other player offers me a side bet of 1.000; I accept with the confirm button of its box
		string other;
		lock (Play.Server.Sync)
		{
			// The offer comes from a seat that is neither mine nor the bank's, and it is made on
			// the server with my seat position and 1.000.
			GameServer.Seat o = table.Seats.First(x => x.Username != me && x.Username != chuong.Bank(table));
			other = o.Username;
			chuong.Offer(table, o, table.SeatOf(me).Position, 1000);
		}
		BoxPrivateBet box = null;
		// Of the BoxPrivateBet objects, only the one whose ButtonConfirm is active is taken.
		Assert.True(Play.Until(() => (box = All().SelectMany(g => g.GetComponents<BoxPrivateBet>()).FirstOrDefault(b => b.ButtonConfirm.activeInHierarchy)) != null, 5), "the offer");
		// A PopChatScript moved off the origin shows that the offer's bubble has been placed by an
		// avatar.
		Assert.True(Play.Until(() => All().SelectMany(g => g.GetComponents<PopChatScript>()).Any(p => p.transform.localPosition != Vector3.zero), 5), "the offer's words by its avatar");
		// Clicked through Commands.Click by its hierarchy path.
		Commands.Click(PathOf(box.ButtonConfirm));
		Assert.True(Play.Until(() => box.confirmed && box.LabelMoney.text == "1.000", 5), "the side bet agreed");
		// the cards, all turned up, and the result against the bank
		Assert.True(Play.Until(() => PlayButton(7) != null, 10), "the deal");
		// The round is kept so the result can be read from its Hands after table.Round moves on.
		GameServer.ChuongRound round = (GameServer.ChuongRound)table.Round;
		UICamera.Notify(PlayButton(7), "OnClick", null);
		Assert.True(Play.Until(() => Play.Server.Received.Any(r => r.Username == me && r.Service == 200)), "my cards up");
		Assert.True(Play.Until(() => { lock (Play.Server.Sync) return table.Round != round; }, 10), "the result");
		int mine = GameServer.Bacay.Point(round.Hands[me]), bank = GameServer.Bacay.Point(round.Hands[round.Bank]), theirs = GameServer.Bacay.Point(round.Hands[other]);
		// The main bet wins 5.500 only when my point beats the bank's, so a tie loses it. The side
		// bet moves 1.000 either way and nothing on a tie. For example, mine 7, bank 7 and other 5
		// give 1.000.000 − 5.500 + 1.000 = 995.500.
		long expected = 1000000 + (mine > bank ? 5500 : -5500) + (mine > theirs ? 1000 : mine < theirs ? -1000 : 0);
		Assert.Equal(expected, Balance(me));
		// My seat is Avatar1, as NineSeatTableSeatsInviteBalanceAndLeave checks.
		Assert.True(Play.Until(() => Play.Label("Avatar1/Label Koin") == BemUtil.FormatCurrencyAndRoundUp(expected), 5), "my balance on my seat");
	}

	[Fact]
	public void PokerTutorialToItsEndThenATable()
	{
		// Logs in without JoinTable, because the tutorial is reached from the poker table list,
		// not from a table.
		string me = "g9" + Guid.NewGuid().ToString("N").Substring(0, 8);
		lock (Play.Server.Sync) Play.Server.State.NewAccount(me, "123456").Balance = 1000000;
		Play.StartGame();
		Play.Login(me, "123456");
		GameObject button = null;
		Assert.True(Play.Until(() => (button = All().FirstOrDefault(g => g.GetComponents<ButtonBaseScript>().Any(b => b.buttonId == PokerButton))) != null), "the lobby button");
		UICamera.Notify(button, "OnClick", null);
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTables"), "the poker tables");
		// no code opens the poker table list with the tutorial button: opened as the host's "load" does
		Commands.Run("load ScenePokerTables");
		Assert.True(Play.Until(() => Application.loadedLevelName == "ScenePokerTables"));
		// The help button on the poker table list loads the tutorial scene.
		Commands.Call("TablesPokerScene.ButtonHelpClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "ScenePokerTutorial"), "the tutorial");
		Assert.True(Play.Until(() => Play.Label("TxtHelp") != null && Play.Label("TxtHelp").StartsWith("Chào mừng bạn")), "step 1");
		bool lastStep = false;
		// Each poll taps Next while the tutorial is loaded. lastStep is latched with |=, so seeing
		// "Chơi ngay" once is enough, even after the scene has changed to the table.
		Assert.True(Play.Until(() =>
		{
			lastStep |= Play.Label("ButtonNext/Label") == "Chơi ngay";
			if (Application.loadedLevelName == "ScenePokerTutorial") Commands.Call("GambPokerHelp.ButtonNextClick");
			return Application.loadedLevelName == "ScenePokerGame9";
		}, 90), "the steps, then a table");
		Assert.True(lastStep, "the last step offers to play");
		Assert.Contains(Play.Server.Received, r => r.Username == me && r.Service == 351);
	}

	[Fact]
	public void XitoHandToItsResult()
	{
		// The same poker timings as PokerBuyInAndHandToShowdown, plus a 5 s limit for choosing the
		// card to show.
		GameServer.PokerSettings.NextHandSeconds = 1;
		GameServer.PokerSettings.BotSeconds = 0;
		GameServer.PokerSettings.PauseSeconds = 60;
		GameServer.Xito.ChooseSeconds = 5;
		string me = JoinTable(XitoButton, "ScenePokerGame9");
		Assert.True(Play.Until(() => Commands.Find("Avatar_3") != null), "the seats");
		// not seated yet: each seat has its own place round the table, none at the middle
		Assert.True(Play.Until(() => All().Where(g => g.name.StartsWith("Avatar_")).Count(g => g.transform.localPosition != Vector3.zero) == 5, 3), "the seats laid out");
		Commands.Call("GameXito.ClickOnAvatar true 3");
		PanelBuyIn buyIn = null;
		Assert.True(Play.Until(() => (buyIn = All().SelectMany(g => g.GetComponents<PanelBuyIn>()).FirstOrDefault()) != null), "the buy-in popup");
		buyIn.transform.Find("Box/ControlSlider").GetComponent<UISlider>().value = 0f;
		buyIn.ButtonOkClick();
		GameServer.Table table = Play.Server.TablesOf("xito")[0];
		GameServer.PokerTable xito = ((GameServer.Poker)table.Game).Of(table);
		// the deal: I choose the card to show
		PanelChooseCard choose = null;
		Assert.True(Play.Until(() => (choose = All().SelectMany(g => g.GetComponents<PanelChooseCard>()).FirstOrDefault()) != null, 15), "the card to show");
		// card2Click picks the second card, and the server must then get my service 518 request.
		choose.card2Click();
		Assert.True(Play.Until(() => Play.Server.Received.Any(r => r.Username == me && r.Service == 518)), "my choice");
		// follow or check in every round until the result
		GameServer.PokerHand hand;
		// The hand is kept; the server's Hand changing from it marks the result.
		lock (Play.Server.Sync) hand = xito.Hand;
		int acts = 0;
		while (true)
		{
			GameObject call = null;
			// The number of betting rounds is not fixed, so each pass waits for either the hand
			// changing or my turn with button 1 shown.
			Assert.True(Play.Until(() => { lock (Play.Server.Sync) return xito.Hand != hand || hand.Turn == me && (call = PlayButton(1)) != null; }, 20), "my turn or the result");
			if (xito.Hand != hand) break;
			UICamera.Notify(call, "OnClick", null);
			int n = ++acts;
			Assert.True(Play.Until(() => Play.Server.Received.Count(r => r.Username == me && (r.Service == 506 || r.Service == 507)) == n, 5), "my check or follow");
		}
		Assert.Equal(5, hand.Hole[me].Count);
		long stack;
		lock (Play.Server.Sync) stack = xito.Stack[me];
		// The stack is read after the result and must show on MyAvatar in the rounded format
		// within 10 s.
		Assert.True(Play.Until(() => Play.Label("MyAvatar/Label Koin") == BemUtil.FormatCurrencyAndRoundUp(stack), 10), "my stack after the result");
	}

	[Fact]
	public void NineSeatTableSeatsInviteBalanceAndLeave()
	{
		GameServer.NineSettings.StartSeconds = 1;
		string me = JoinTable(ChuongButton, "SceneGame3CayChuong");
		GameServer.Table table = Play.Server.TablesOf("bacaychuong")[0];
		// my seat is at the bottom (Avatar1), the others turned round from theirs
		Assert.True(Play.Until(() => Play.Label("Avatar1/Label Name") == me), "me at the bottom");
		string bot;
		int botSeat, mySeat;
		lock (Play.Server.Sync)
		{
			GameServer.Seat b = table.Seats.First(x => x.Bot);
			bot = b.Account.ScreenName;
			botSeat = b.Position;
			mySeat = table.SeatOf(me).Position;
		}
		// Seats are turned so that mine is Avatar1, and a seat shows on Avatar((seat − mySeat + 9)
		// % 9 + 1). For example, mySeat 7 and botSeat 2 give (2 − 7 + 9) % 9 + 1 = 5, so Avatar5.
		Assert.Equal(bot, Play.Label("Avatar" + ((botSeat - mySeat + 9) % 9 + 1) + "/Label Name"));
		// invite: nobody free to invite
		Commands.Call("GameScriptFactory.ButtonInviteClick");
		// Only the service 87 request from me is checked.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 87 && r.Username == me, 5000));
		// balance
		lock (Play.Server.Sync) Play.Server.State.Find(me).Balance = 1234000;
		BemContext.GetInstance().session.UpdateBalance();
		Assert.True(Play.Until(() => Play.Label("Avatar1/Label Koin") == BemUtil.FormatCurrencyAndRoundUp(1234000)), "my balance");
		// leave (confirmed while a round is on)
		Commands.Call("GameScriptFactory.ButtonBackClick");
		// The scene may not change at once while a round is on. If it is still loaded after 1 s,
		// the confirm box is answered.
		Play.Until(() => Application.loadedLevelName != "SceneGame3CayChuong", 1);
		if (Application.loadedLevelName == "SceneGame3CayChuong") Commands.Call("GameBacayChuong.ConfirmBoxClose 1 true");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTables"), "back to the tables");
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 52 && r.Username == me, 5000));
		// The seat is freed on the server, so SeatOf(me) is null.
		lock (Play.Server.Sync) Assert.Null(table.SeatOf(me));
	}
}
