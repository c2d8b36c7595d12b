// Table lists (list, filter and sort, join, create, invitation, help and back, resume) and the 4-seat table with
// Tien len and Sam (ready, start, play to the end, host menu, leave while playing), through the program as joined.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;
using UnityEngine;
using Xunit;

/// <summary>
/// Joins the xunit "game" collection, so its tests never run in parallel with the other classes in
/// that collection, which log fresh accounts into the same Play.Server.
/// </summary>
[Collection("game")]
public class TablesTests
{
	/// <summary>
	/// Lobby ButtonBaseScript ids. TienlenButton leads to the "tienlenmn" tables, TienlenDcButton
	/// to the "tienlenmndc" tables, and SamButton's list asks for the "sam" help.
	/// </summary>
	const int TienlenButton = 2, TienlenDcButton = 3, SamButton = 6;

	static bool Shows(string text, float seconds = 10f)
	{
		// Searches the dump of the whole scene tree, so any active label that contains the text
		// counts, including a longer one.
		return Play.Until(() => Commands.Tree("").Contains(text), seconds);
	}

	// A new account, logged in, on the table list of the game behind a lobby button (the Vàng room when it has Vàng).
	static string OpenTables(int gameButton, long balance = 300000, long vip = 0)
	{
		// Eight hex characters of a new GUID give each test its own account on the shared server
		// state.
		string name = "tbl" + Guid.NewGuid().ToString("N").Substring(0, 8);
		// Server state is read and written only under Play.Server.Sync, in this helper and in
		// every test below.
		lock (Play.Server.Sync)
		{
			GameServer.Account a = Play.Server.State.NewAccount(name, "123456");
			a.Balance = balance;
			a.BalanceVip = vip;
		}
		Play.StartGame();
		Play.Login(name, "123456");
		GameObject button = null;
		// The assignment inside the lambda keeps the found object, so the tap hits the button the
		// poll saw. The poll fails if no object carries a ButtonBaseScript with that id.
		Assert.True(Play.Until(() => (button = All().FirstOrDefault(g => g.GetComponents<ButtonBaseScript>().Any(b => b.buttonId == gameButton))) != null), "the game's lobby button");
		Tap(button);
		// Rows are drawn after the scene loads, so the poll waits for at least eight of them, not
		// only for the scene name.
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTables" && Rows().Count >= 8), "the table list");
		return name;
	}

	static IEnumerable<GameObject> All() { return Game4.All(); }

	// A tap on this very object (names repeat: rows, cards, buttons).
	static void Tap(GameObject go)
	{
		// Sends OnClick to this instance directly through NGUI, with no raycast, so the right row
		// or card gets it even when several share a name.
		UICamera.Notify(go, "OnClick", null);
	}

	// The rows on show, top first.
	static List<GameObject> Rows()
	{
		// A higher localPosition.y sits higher in the list, so index 0 is the top row.
		return All().Where(g => g.name == "CellGambTable").OrderByDescending(g => g.transform.localPosition.y).ToList();
	}

	static string Cell(GameObject row, string child)
	{
		// Transform.Find returns null for a missing child, so a row without that label ends the
		// test with an exception.
		return row.transform.Find(child).GetComponent<UILabel>().text;
	}

	static void ClickRow(int tableNumber)
	{
		// First throws when no row shows the number, which fails the test at the click.
		Tap(Rows().First(r => Cell(r, "LabelTableId") == tableNumber.ToString()));
	}

	static bool AtTable()
	{
		// The own avatar's name label shows that the seat is drawn, not only that SceneGame4 has
		// loaded.
		return Play.Until(() => Application.loadedLevelName == "SceneGame4" && Play.Label("Avatar6h/Label Name") != null);
	}

	[Fact]
	public void ListShowsTheTablesAndBalances()
	{
		OpenTables(TienlenButton);
		GameObject first = Rows()[0];
		Assert.Equal("1", Cell(first, "LabelTableId"));
		Assert.Equal("1.000", Cell(first, "LabelBlind"));
		// Row index 1 is compared with server table index 1, so the list is expected in server
		// order with four seats per table.
		lock (Play.Server.Sync) Assert.Equal(Play.Server.TablesOf("tienlenmn")[1].Seats.Count + "/4", Cell(Rows()[1], "LabelNumPlayer"));
		Assert.True(Shows(BemUtil.FormatCurrencyAndRoundUp(300000)), "the Xu balance");
		Commands.Call("TablesScene.ButtonVipClick");
		// WaitFor gives null after 5000 ms without a matching request, which NotNull then reports.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 354 && ((CommonString)r.Body).value == "viptienlenmn", 5000));
		// A count of 8 alone would already hold for the old list, so the first blind of "100" is
		// what shows the Vàng list has arrived.
		Assert.True(Play.Until(() => Rows().Count == 8 && Cell(Rows()[0], "LabelBlind") == "100"), "the Vàng room");
	}

	// Poker and xi to lists: TablesPokerScene with its pool of cells (the scene no code loads, opened by name).
	[Fact]
	public void PokerListShowsItsTables()
	{
		// Button 9 only gets a logged-in account with a list open. The poker list scene is then
		// loaded by name.
		OpenTables(9);
		Commands.Run("load ScenePokerTables");
		// Pooled cells have no screen order here, so their ids are sorted as numbers. This keeps
		// "10" from sorting before "2".
		Func<List<string>> ids = () => All().Where(g => g.name.StartsWith("CellGambPokerTable")).Select(g => Cell(g, "LabelTableId")).OrderBy(x => int.Parse(x)).ToList();
		Assert.True(Play.Until(() => ids().Count == 8), "the poker tables");
		Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8" }, ids());
		Commands.Call("TablesPokerScene.SortByBlind");
		Commands.Call("TablesPokerScene.ButtonRefreshClick");
		Assert.True(Play.Until(() => ids().Count == 8), "the list again after a refresh");
	}

	[Fact]
	public void FiltersAndSortsChangeTheList()
	{
		OpenTables(TienlenButton);
		Commands.Call("TablesScene.FilterThuong");
		// The count drops from 8 to 4 rows.
		Assert.True(Play.Until(() => Rows().Count == 4), "blinds up to 10K");
		Commands.Call("TablesScene.FilterAll");
		Commands.Call("TablesScene.SortByBlind");
		// The second call reverses the first one's order, which puts the highest blind, 2.000.000,
		// on top.
		Commands.Call("TablesScene.SortByBlind");
		Assert.True(Play.Until(() => Rows().Count == 8 && Cell(Rows()[0], "LabelBlind") == "2.000.000"), "highest blind first");
		Commands.Call("TablesScene.SortByStatus");
		// Only the count is checked after a sort by status.
		Assert.True(Play.Until(() => Rows().Count == 8));
		Commands.Call("TablesScene.SortById");
		Assert.True(Play.Until(() => Rows().Count == 8 && Cell(Rows()[0], "LabelTableId") == "1"), "by number");
	}

	[Fact]
	public void JoinPlainThenLockedThenByNumberThenQuick()
	{
		string name = OpenTables(TienlenButton);
		// Shown table numbers are server Ids plus one. Row 1 is TablesOf(...)[0], and the number 4
		// typed further down lands on Id 3.
		ClickRow(1);
		Assert.True(AtTable(), "joined table 1");
		string bot;
		lock (Play.Server.Sync) bot = Play.Server.TablesOf("tienlenmn")[0].Seats.First(x => x.Bot).Account.ScreenName;
		Assert.True(Shows(bot), "the bot seated there");
		Commands.Call("GameScriptFactory.ButtonBackClick");
		// Waiting for all eight rows again keeps the next ClickRow from reading a list that is
		// still being drawn.
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTables" && Rows().Count == 8));
		ClickRow(5);
		Commands.Type("PanelPassword/Box/TextPwd", "0000");
		Commands.Call("PanelPassword.ButtonDoneClick");
		// Row 5 asks for a password, and "0000" is turned down while the player stays on the list.
		Assert.True(Shows("Sai mật khẩu bàn"), "a wrong password is refused");
		ClickRow(5);
		Commands.Type("PanelPassword/Box/TextPwd", "1234");
		Commands.Call("PanelPassword.ButtonDoneClick");
		Assert.True(AtTable(), "the right password");
		Commands.Call("GameScriptFactory.ButtonBackClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTables" && Rows().Count == 8));
		// The go-to panel is opened first, so its text field exists before Commands.Type writes to
		// it.
		Commands.Call("TablesScene.ButtonGoToTableClick");
		Commands.Type("PanelGoTable/Box/TextTblId", "4");
		Commands.Call("PanelGoTable.ButtonGoToClick");
		Assert.True(AtTable(), "by number");
		// The typed number 4 maps to server Id 3, the same offset of one as row 1 and index 0.
		lock (Play.Server.Sync) Assert.Equal(3, Play.Server.TableOf(Play.Server.SessionOf(name)).Id);
		Commands.Call("GameScriptFactory.ButtonBackClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTables" && Rows().Count == 8));
		Commands.Call("TablesScene.ButtonQuickPlayClick");
		Assert.True(AtTable(), "quick play");
	}

	[Fact]
	public void CreatedTableIsJoinedAndListed()
	{
		string name = OpenTables(TienlenDcButton);
		Commands.Call("TablesScene.ButtonCreateTableClick");
		string shown = null;
		// The blind label is read before the create button is pressed, so the value compared at
		// the end is the one the player saw.
		Assert.True(Play.Until(() => !string.IsNullOrEmpty(shown = Play.Label("PanelCreateTable/Box/TextBlind/Label"))), "the slider's blind on show");
		Commands.Call("PanelCreateTable.ButtonCreateClick");
		Assert.True(AtTable(), "the creator sits at the new table");
		// The create request, service 350, carries the game's table-list id as its first string.
		GameServer.Request create = Play.Server.WaitFor(r => r.Service == 350 && r.Username == name, 5000);
		Assert.Equal("tienlenmndc", ((CommonVectorValue)create.Body).lstStringValue[0]);
		lock (Play.Server.Sync)
		{
			GameServer.Table t = Play.Server.TableOf(Play.Server.SessionOf(name));
			Assert.Equal(8, t.Id);
			// The label shown on the slider must match the blind the server stored, once that
			// blind is formatted with FormatCurrency.
			Assert.Equal(shown, BemUtil.FormatCurrency(t.Blind));
			Assert.Contains(t, Play.Server.TablesOf("tienlenmndc"));
		}
	}

	[Fact]
	public void InvitationOnTheListJoinsOnYes()
	{
		string name = OpenTables(TienlenButton);
		CommonVectorValue v = new CommonVectorValue();
		// The four strings are passed as they stand, and the second one is the text the box is
		// expected to show.
		v.lstStringValue.AddRange(new[] { "demo2", "Demo 2 mời bạn vào bàn 2", "tienlenmn", "" });
		v.lstIntValue.Add(1);
		lock (Play.Server.Sync) Play.Server.Push(name, 69, v);
		Assert.True(Shows("Demo 2 mời bạn vào bàn 2"), "the invitation box");
		// Calls the box's callback with the arguments 1 and 2. The join that follows is what the
		// test checks.
		Commands.Call("TablesScene.ConfirmInviteCallback 1 2");
		Assert.True(AtTable(), "joined the inviting table");
	}

	[Fact]
	public void HelpAndBackToTheLobby()
	{
		string name = OpenTables(SamButton);
		Commands.Call("TablesScene.ButtonHelpClick");
		// The help request, service 332, names the game of the list, here "sam".
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 332 && r.Username == name && ((CommonString)r.Body).value == "sam", 5000));
		Commands.Call("TablesScene.ButtonBackClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneGames"));
		// Leaving the list also sends a service 4 request from this account.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 4 && r.Username == name, 5000));
	}

	// Seated and dealt, then a new login of the same account: back at the table with the same cards. The login is
	// answered by the join alone (a login reply too would also open the lobby, and asks for the blinds a second time).
	[Fact]
	public void ResumeAfterReconnect()
	{
		string name = OpenTables(TienlenDcButton);
		ClickRow(1);
		Assert.True(AtTable());
		// Action 1 deals the hand, and the client shows 13 cards afterwards.
		Press(1);
		Assert.True(Play.Until(() => Cards().Count == 13), "dealt");
		// Restarts the client while the server keeps the seat and the dealt hand.
		Play.StartGame();
		// Counting starts here, so the check at the end only looks at requests made after the
		// restart.
		int before = Play.Server.Received.Count;
		Commands.Type("TextFieldUsername", name);
		Commands.Type("TextFieldPassword", "123456");
		Commands.Call("LoginScene.ButtonLoginClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneGame4" && Cards().Count > 0, 15), "back at the table");
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 222 && r.Username == name, 5000));
		// The one-second pause leaves time for any second request 152 to arrive before the count
		// is checked.
		LobbyTests.Wait(1);
		Assert.Single(Play.Server.Received.Skip(before), r => r.Service == 152 && r.Username == name);
	}

	// ---- at the table ----

	static List<GameObject> Cards()
	{
		GameObject panel = Commands.Find("PanelCard6h");
		// Cards are the direct children of PanelCard6h. With no panel the list is empty, so count
		// polls keep waiting instead of throwing.
		return panel == null ? new List<GameObject>() : All().Where(g => g.transform.parent == panel.transform).ToList();
	}

	// The action button (ButtonBaseScript) with this id on show, or null.
	static GameObject ActionButton(int id)
	{
		// Only buttons directly under PanelGameAction count, so lobby or menu buttons with the
		// same id are not matched.
		return All().FirstOrDefault(g => g.transform.parent != null && g.transform.parent.name == "PanelGameAction" && g.GetComponents<ButtonBaseScript>().Any(b => b.buttonId == id));
	}

	static void Press(int actionId)
	{
		GameObject b = null;
		// The captured button is the one tapped, and the failure message names the missing action
		// id.
		Assert.True(Play.Until(() => (b = ActionButton(actionId)) != null), "action " + actionId);
		Tap(b);
	}

	// Plays as a user until the result: drops the lowest card when leading, else skips.
	[Fact]
	public void TienlenRoundPlayedToTheEnd()
	{
		string name = OpenTables(TienlenDcButton);
		ClickRow(2);
		Assert.True(AtTable());
		// The balance label is read before the round, so a change at the end shows the result was
		// applied.
		string before = Play.Label("Avatar6h/Label Koin");
		Press(1);
		Assert.True(Play.Until(() => Cards().Count == 13), "13 cards dealt");
		DateTime end = DateTime.UtcNow.AddSeconds(120);
		// The loop stops once action 4 shows, which the asserts below take as the result, or after
		// 120 s.
		while (ActionButton(4) == null && DateTime.UtcNow < end)
		{
			// Continues when neither action 4 nor action 5 appeared within 5 s, or when 4 is
			// already up. The loop condition then ends the round or waits again.
			if (!Play.Until(() => ActionButton(4) != null || ActionButton(5) != null, 5) || ActionButton(4) != null) continue;
			// When action 6 is on show, it is taken instead of playing a card.
			if (ActionButton(6) != null) Press(6);
			else
			{
				// The leftmost card, with the smallest x, is taken as the lowest one.
				Tap(Cards().OrderBy(c => c.transform.localPosition.x).First());
				Press(5);
			}
			// Waiting for action 5 to go away keeps the next pass from acting twice on the same
			// turn.
			Play.Until(() => ActionButton(5) == null || ActionButton(4) != null, 5);
		}
		Assert.NotNull(ActionButton(4));
		// At least one service 57 or 72 request from this account must have reached the server
		// during the round.
		Assert.NotNull(Play.Server.WaitFor(r => (r.Service == 57 || r.Service == 72) && r.Username == name, 1000));
		Assert.True(Play.Until(() => Play.Label("Avatar6h/Label Koin") != before), "the new balance");
	}

	[Fact]
	public void SamAsksBaoOrBoThenPlays()
	{
		string name = OpenTables(SamButton);
		ClickRow(1);
		Assert.True(AtTable());
		Press(1);
		// Sam deals 10 cards instead of Tien len's 13.
		Assert.True(Play.Until(() => Cards().Count == 10), "10 cards in Sam");
		Press(1001);
		// Action 1001 sends service 85 with the value 1.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 85 && r.Username == name && ((CommonInt)r.Body).value == 1, 5000));
		Assert.True(Shows("Bỏ sâm"), "the pop on my seat");
	}

	[Fact]
	public void HostMenuSetsTheBlindAndLeavingWhilePlayingAsksFirst()
	{
		// A balance of 90000 makes the leave penalty at the end easy to check.
		string name = OpenTables(TienlenButton, 90000);
		ClickRow(3);
		Assert.True(AtTable());
		// Action 7 opens the host menu, PanelHostMenu.
		Press(7);
		Commands.Call("PanelHostMenu.ButtonSetBlindClick");
		Commands.Call("PanelKoinSlider.setCongClick");
		// Two steps up the slider set the blind to the 5.000 checked next, both on the label and
		// on the server.
		Commands.Call("PanelKoinSlider.setCongClick");
		Commands.Call("PanelKoinSlider.ButtonOkClick");
		Assert.True(Play.Until(() => Play.Label("LabelTableInfo").EndsWith("Cược:5.000")), "two blinds up");
		lock (Play.Server.Sync) Assert.Equal(5000, Play.Server.TableOf(Play.Server.SessionOf(name)).Blind);
		Assert.True(Play.Until(() => Commands.Find("PanelHostMenu") == null), "the menu closed");
		Press(7);
		// A click outside the menu closes it as well, so no panel is left behind before the round
		// starts.
		Commands.Call("PanelHostMenu.OutsideClick");
		Assert.True(Play.Until(() => Commands.Find("PanelHostMenu") == null), "no menu left behind");
		Press(1);
		Assert.True(Play.Until(() => Cards().Count == 13));
		Commands.Call("GameScriptFactory.ButtonBackClick");
		Assert.True(Shows("Bạn sẽ bị phạt nếu rời bàn"), "the penalty confirm");
		// The confirm box comes first, and the scene does not change until it is answered.
		Assert.Equal("SceneGame4", Application.loadedLevelName);
		Commands.Call("GameTienlen.ConfirmBoxClose 1 true");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTables"), "left after yes");
		// 90000 − 13 × 5000 = 90000 − 65000 = 25000 is left after the penalty.
		lock (Play.Server.Sync) Assert.Equal(90000 - 13 * 5000, Play.Server.State.Find(name).Balance);
	}

	// A second client at the same table (a bare K2 connection) receives the moves the first one makes.
	[Fact]
	public void SecondClientAtTheTableSeesTheMoves()
	{
		string name = OpenTables(TienlenButton);
		ClickRow(2);
		Assert.True(AtTable());
		// A raw socket to the local server plays the second seat, with no second client running.
		using (var other = new System.Net.Sockets.TcpClient("127.0.0.1", Play.Server.Port))
		{
			var stream = other.GetStream();
			Action<int, object> send = (service, msg) =>
			{
				var body = new System.IO.MemoryStream();
				if (msg != null) new BmLibSerializer().Serialize(body, msg);
				// The header is ten bytes: 'K', '2', two zeros, the service as two big-endian
				// bytes, two zeros, then the body length as two big-endian bytes. For example,
				// service 354 becomes 0x01 0x62.
				byte[] b = body.ToArray(), head = { (byte)'K', (byte)'2', 0, 0, (byte)(service >> 8), (byte)service, 0, 0, (byte)(b.Length >> 8), (byte)b.Length };
				stream.Write(head, 0, 10);
				stream.Write(b, 0, b.Length);
			};
			var login = new CommonVectorValue();
			// The password is encrypted with BemUtil.EncryptNew and the server's LoginSeed before
			// it is sent.
			login.lstStringValue.AddRange(new[] { "demo2", BemUtil.EncryptNew("123456", Play.Server.LoginSeed) });
			send(1, login);
			send(354, new CommonString { value = "tienlenmn" });
			var join = new CommonVectorValue();
			join.lstStringValue.Add("");
			// Table index 1 is the same table as ClickRow(2) above, since shown numbers are
			// indexes plus one.
			join.lstIntValue.Add(1);
			send(51, join);
			Assert.True(Shows("Demo2"), "the second player seated on my table");
			// A request with no body, since send skips serializing a null message.
			send(53, null);
			Assert.True(Shows("Sẵn sàng"), "demo2 ready");
			Press(1);
			Assert.True(Play.Until(() => Cards().Count == 13));
			// whatever I do first (drop or skip) reaches demo2 as 57 or 72 naming me
			var seen = new System.Text.StringBuilder();
			// The reader thread keeps demo2's hand and the cards of the current trick here.
			List<int> hand = new List<int>(), trick = new List<int>();
			var reader = new System.Threading.Thread(() =>
			{
				try
				{
					byte[] h = new byte[10];
					while (true)
					{
						// Read may return fewer bytes than asked, so the loop gathers all ten
						// header bytes.
						for (int got = 0; got < 10; ) got += stream.Read(h, got, 10 - got);
						// The length is read from bytes 6–9 as one big-endian 32-bit number. This
						// matches the writer's header for bodies under 65,536 bytes.
						int service = (h[4] << 8) | h[5], len = (h[6] << 24) | (h[7] << 16) | (h[8] << 8) | h[9];
						byte[] b = new byte[len];
						for (int got = 0; got < len; ) got += stream.Read(b, got, len - got);
						// The body of every other service is still read in full first, which keeps
						// the next header in line.
						if (service != 54 && service != 57 && service != 72) continue;
						var v = (CommonVectorValue)new BmLibSerializer().Deserialize(new System.IO.MemoryStream(b), null, typeof(CommonVectorValue));
						// The main thread reads seen while this thread writes it, so both sides
						// lock it.
						lock (seen) seen.Append(service + ":" + v.lstStringValue[0] + ";");
						// demo2 plays too: the lowest card when leading, else a skip
						if (service == 54) hand = v.lstIntValue.Select(x => (int)x).ToList();
						if (service == 57) trick = v.lstIntValue.Select(x => (int)x).ToList();
						// Only demo2's own plays are taken out of its hand.
						if (service == 57 && v.lstStringValue[0] == "demo2") hand.RemoveAll(trick.Contains);
						if (service == 72 && v.lstIntValue[0] == 1) trick.Clear();
						// Service 54 names the next player in its first string, and 57 and 72 name
						// it in their second.
						string next = service == 54 ? v.lstStringValue[0] : v.lstStringValue[1];
						if (next != "demo2") continue;
						// With a trick on the table demo2 skips; otherwise it leads its lowest
						// card.
						if (trick.Count > 0) send(72, null);
						else send(57, new CommonVectorValue { lstIntValue = new List<long> { hand.Min() } });
					}
				}
				catch (Exception) { }
			});
			// A background thread does not keep the test process alive after the test ends.
			reader.IsBackground = true;
			reader.Start();
			Assert.True(Play.Until(() => ActionButton(5) != null, 30), "my turn");
			if (ActionButton(6) != null) Press(6);
			else
			{
				Tap(Cards().OrderBy(c => c.transform.localPosition.x).First());
				Press(5);
			}
			// Each record is "service:firstString;", so ":" + name + ";" matches only a 57 or 72
			// whose first string is my name.
			Assert.True(Play.Until(() => { lock (seen) return seen.ToString().Contains(":" + name + ";"); }, 10), "demo2 saw my move");
		}
	}

	// Chat both ways, the invite list, and the host's quick mode.
	[Fact]
	public void ChatInviteAndQuickMode()
	{
		// A balance of 50000 Vàng is given as the third argument.
		string name = OpenTables(TienlenDcButton, 300000, 50000);
		ClickRow(3);
		Assert.True(AtTable());
		Commands.Call("GameScriptFactory.ButtonChatClick");
		Commands.Type("PanelChat/Box/TextChat", "xin chao");
		Commands.Call("PanelChat.ButtonSendClick");
		// The chat goes out as service 50 with the typed text.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 50 && r.Username == name && ((CommonString)r.Body).value == "xin chao", 5000));
		Assert.True(Shows("xin chao"), "my bubble");
		string bot;
		lock (Play.Server.Sync) bot = Play.Server.TableOf(Play.Server.SessionOf(name)).Seats.First(x => x.Bot).Username;
		// The server pushes service 50 with the bot's username and the text, which appears as that
		// seat's bubble.
		lock (Play.Server.Sync) Play.Server.Push(name, 50, new CommonVectorValue { lstStringValue = new List<string> { bot, "chao ban" } });
		Assert.True(Shows("chao ban"), "the other player's bubble");
		Commands.Call("GameScriptFactory.ButtonInviteClick");
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 87 && r.Username == name, 5000));
		Press(7);
		Commands.Call("PanelHostMenu.ButtonToggleQuickPlayClick");
		// Switching quick mode on sends service 91 with the value 1.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 91 && r.Username == name && ((CommonInt)r.Body).value == 1, 5000));
		Assert.True(Shows("Chế độ chơi nhanh, 15s/lượt"), "the quick mode toast");
	}

	// Tien len ids (rank 3..2, suits s c d h) and render ids (rank A..K, suits s c h d) map one to one.
	[Fact]
	public void CardIdMapsAreInverse()
	{
		// Creates a GameTienlen without running its constructor, so its private mapping methods
		// can run outside a scene.
		object game = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(GameTienlen));
		// Looks up the non-public instance method by name and calls it with one card id.
		Func<string, int, int> map = (m, id) => (int)typeof(GameTienlen).GetMethod(m, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(game, new object[] { id });
		Assert.Equal(8, map("MapCardTienlenToRender", 0));    // 3 of spades
		Assert.Equal(6, map("MapCardTienlenToRender", 51));   // 2 of hearts
		// Fifty-two inputs giving 52 distinct outputs shows the map never sends two ids to the
		// same card.
		Assert.Equal(52, Enumerable.Range(0, 52).Select(t => map("MapCardTienlenToRender", t)).Distinct().Count());
		Assert.All(Enumerable.Range(0, 52), t => Assert.Equal(t, map("MapCardRenderToTienlen", map("MapCardTienlenToRender", t))));
	}

	// The result's thoi bits and big-win codes become effects on the seats.
	[Fact]
	public void ResultIsDecodedIntoEffects()
	{
		string name = OpenTables(TienlenButton, 300000, 50000);
		ClickRow(1);
		Assert.True(AtTable());
		GambResultResponse res = new GambResultResponse();
		// A point of 1 | 16 = 17 sets two bits, and the test expects both thoi effects from them.
		// Money −5000 and balance 295000 go with this result.
		res.lstResult.Add(new GambPlayerResult { username = name, point = 1 | 16, money = -5000, balance = 295000 });
		// Service 62 is pushed straight to this session, with no round being played.
		lock (Play.Server.Sync) Play.Server.Push(name, 62, res);
		Assert.True(Play.Until(() => Commands.Tree("").Contains("Thối 2") && Commands.Tree("").Contains("Thối 4 đôi thông"), 15), "thoi 2 and thoi 4 doi thong");
		// The seat balance shown comes from the result's balance field.
		Assert.True(Shows(BemUtil.FormatCurrencyAndRoundUp(295000)), "the balance from the result");
	}
}
