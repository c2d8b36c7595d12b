// Stand-in for the game server: the table rooms of every card game (list, join, create, quick join, invite,
// leave, kick, ready, start, host settings, table chat, reconnection into a held seat) and the bots that fill seats.
//
// Tables live per game code ("tienlenmn", "viptienlenmn", ...); ids count from 0 inside a code (the client shows
// id+1). A session's room is the code it last listed (354), quick-joined (351) or created in (350); a join (51)
// looks the id up in that room. Each code gets TableSettings.Seeds tables the first time it is asked for.
// Vip codes play for BalanceVip (Vàng), the others for Balance (Xu).
// Host: the first human seated (bots only host a table no human sits at). Bots are always ready; a start (54)
// with a single player seats a bot first. A seat whose client drops during a round is held: a bot plays it
// until the owner logs in again, who is then sent the join (51, turn = game code) and resumes (222).
//
// HOW A GAME PLUGS IN: subclass TableGame (any file) and list its codes in Codes; it is found by reflection.
// Services 54 (start), 57 (drop: two body shapes), 70 (blind or bet) and 222 (resume) are shared by several
// games: Tables.cs routes them to TableGame.Start/Request/Resume, so never mark them [Service]. A service only
// one game uses gets a [Service] handler in a `partial class Server` of that game's file (Tienlen.cs: 72, 85);
// TableOf(s) finds the sender's table, Broadcast/EndRound/After do the rest.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public static class TableSettings
	{
		// blind, bots seated, password ("" none), quick; a vip code uses the blind / 10 (Vàng).
		public static readonly object[][] Seeds = {
			new object[] { 1000L, 1, "", false }, new object[] { 1000L, 2, "", false }, new object[] { 5000L, 1, "", true },
			new object[] { 10000L, 0, "", false }, new object[] { 20000L, 1, "1234", false }, new object[] { 100000L, 3, "", false },
			new object[] { 500000L, 1, "", false }, new object[] { 2000000L, 1, "", false } };
		public const long BotBalance = 100000000;
		public const int QuickSeconds = 15, NormalSeconds = 30;
		public static bool InstantWins = true;   // Tien len's instant wins at the deal (tests that play a hand turn them off)
		public static readonly string[] BotNames = { "An", "Bình", "Chi", "Dũng", "Hà", "Khoa", "Lan", "Minh", "Nam", "Phúc", "Quang", "Tâm" };
	}

	public partial class Session
	{
		public string Room;   // game code of the table list this session looks at
		public Table Table;   // the table it sits at
	}

	public class Seat
	{
		public Account Account;
		public int Position;
		public bool Bot, Ready, InRound;
		public string Username { get { return Account.Username; } }
	}

	public class Table
	{
		public int Id, MaxPlayer;
		public string GameCode, Password = "", Host;
		public long Blind;
		public bool Quick, Playing, Seeded;
		public TableGame Game;
		public object Round;   // the game's state of the round in play
		public readonly List<Seat> Seats = new List<Seat>();

		public bool Vip { get { return GameCode.StartsWith("vip"); } }
		public long Funds(Account a) { return Vip ? a.BalanceVip : a.Balance; }
		public void Pay(Account a, long delta) { if (Vip) a.BalanceVip += delta; else a.Balance += delta; }
		public Seat SeatOf(string username) { return Seats.FirstOrDefault(x => x.Username == username); }
		public Seat SeatAt(int position) { return Seats.FirstOrDefault(x => x.Position == position); }

		public GambTable ToProto()
		{
			return new GambTable { id = Id, maxPlayer = MaxPlayer, numPlayer = Seats.Count, blind = Blind, isPlaying = Playing ? 1 : 0, isLocked = Password != "" ? 1 : 0, isQuick = Quick ? 1 : 0 };
		}

		public GambPlayer ToPlayer(Seat s)
		{
			Account a = s.Account;
			GambPlayer p = new GambPlayer { username = a.Username, screenName = a.ScreenName, seatPosition = s.Position, balance = Funds(a), balanceVip = a.BalanceVip, isPlaying = s.InRound ? 1 : 0, isHost = s.Username == Host ? 1 : 0, imgAvatar = a.Avatar, gender = a.Gender, quiter = a.Vip, desc = "", blind = Blind };
			Game.FillPlayer(this, s, p);
			return p;
		}
	}

	// A game's rules at a table. The default (no game written yet) refuses to start.
	public class TableGame
	{
		public Server Server;
		public virtual string[] Codes { get { return new string[0]; } }
		public virtual int[] Positions(string code) { return code.StartsWith("solo") ? new[] { 6, 0 } : new[] { 0, 3, 6, 9 }; }
		public virtual void Start(Table t) { throw new RefusedException("Trò chơi này chưa có ở máy chủ thử"); }
		public virtual bool Request(Session s, Table t, Seat me, int service, byte[] body) { return false; }
		public virtual void Resume(Session s, Table t, Seat me) { }
		public virtual void Left(Table t, Seat seat) { }   // a seat in the round goes away (before it is removed)
		public virtual void FillPlayer(Table t, Seat s, GambPlayer p) { }
		public virtual void FillJoin(Table t, JoinTableResponse r) { r.maxTo = t.Blind * 10; }
		public virtual void FillLeave(Table t, Seat seat, bool kicked, CommonVectorValue v) { }   // the leave message (52) as the game's client reads it
		public virtual int TickerType(Table t, GambPlayerResult r) { return -1; }   // a win the lobby ticker names (RecordMatch), or -1
	}

	// The round of a game played in turns: whose turn it is, and whether the cards on the table were just cleared.
	public class TurnRound
	{
		public string Turn;
		public bool NewTrick;
	}

	// Thrown by a handler to refuse a request with a toast.
	public class RefusedException : Exception
	{
		public RefusedException(string message) : base(message) { }
	}

	public partial class Server
	{
		readonly Dictionary<string, List<Table>> tables = new Dictionary<string, List<Table>>();
		Dictionary<string, TableGame> games;
		int botCount;

		TableGame GameFor(string code)
		{
			if (games == null)
			{
				games = new Dictionary<string, TableGame>();
				foreach (Type type in typeof(TableGame).Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(TableGame)) && !x.IsAbstract))
				{
					TableGame g = (TableGame)Activator.CreateInstance(type);
					g.Server = this;
					foreach (string c in g.Codes) games[c] = g;
				}
			}
			TableGame game;
			return games.TryGetValue(code, out game) ? game : new TableGame { Server = this };
		}

		// The tables of a game code, seeded on first use.
		public List<Table> TablesOf(string code)
		{
			List<Table> list;
			if (!tables.TryGetValue(code, out list))
			{
				tables[code] = list = new List<Table>();
				foreach (object[] seed in TableSettings.Seeds)
				{
					long blind = code.StartsWith("vip") ? (long)seed[0] / 10 : (long)seed[0];
					Table t = NewTable(code, blind, 0, (string)seed[2], (bool)seed[3]);
					t.Seeded = true;
					for (int i = 0; i < (int)seed[1] && t.Seats.Count < t.MaxPlayer; i++) SeatBot(t);
				}
			}
			return list;
		}

		Table NewTable(string code, long blind, int maxPlayer, string pwd, bool quick)
		{
			List<Table> list = TablesOf(code);
			TableGame game = GameFor(code);
			int seats = game.Positions(code).Length;
			Table t = new Table { Id = list.Count == 0 ? 0 : list.Max(x => x.Id) + 1, GameCode = code, Blind = blind, Game = game, Password = pwd ?? "", Quick = quick,
				MaxPlayer = maxPlayer >= 2 && maxPlayer <= seats ? maxPlayer : seats };
			list.Add(t);
			return t;
		}

		public Table TableOf(Session s)
		{
			return s.Table != null && s.Table.SeatOf(s.Account == null ? null : s.Account.Username) != null ? s.Table : null;
		}

		Seat SeatBot(Table t)
		{
			string name = TableSettings.BotNames[botCount % TableSettings.BotNames.Length];
			Account a = State.Add(new Account { Username = "bot" + (++botCount), ScreenName = "Bot" + name, Balance = TableSettings.BotBalance, BalanceVip = TableSettings.BotBalance, Gender = 1 + botCount % 2 });
			return Sit(t, a, true);
		}

		Seat Sit(Table t, Account a, bool bot)
		{
			int pos = t.Game.Positions(t.GameCode).First(p => t.SeatAt(p) == null);
			Seat seat = new Seat { Account = a, Position = pos, Bot = bot, Ready = bot };
			t.Seats.Add(seat);
			if (t.Host == null || (!bot && t.SeatOf(t.Host).Bot)) t.Host = a.Username;
			return seat;
		}

		// Every human seated at the table who is online, but the one named.
		public void Broadcast(Table t, int service, object message, string except = null)
		{
			foreach (Seat x in t.Seats.ToArray())
			{
				if (!x.Bot && x.Username != except) Push(x.Username, service, message);
			}
		}

		public bool Online(Seat s)
		{
			return !s.Bot && SessionOf(s.Username) != null;
		}

		JoinTableResponse JoinReply(Table t, Seat me, IEnumerable<Seat> players)
		{
			JoinTableResponse r = new JoinTableResponse { tableName = (t.Id + 1).ToString(), blind = t.Blind, speedType = me.Position, turn = t.GameCode };
			foreach (Seat x in players) r.lstPlayer.Add(t.ToPlayer(x));
			t.Game.FillJoin(t, r);
			return r;
		}

		// Runs a handler body; a refusal becomes a toast.
		void Guard(Session s, Action action)
		{
			try { action(); }
			catch (RefusedException e) { Toast(s, e.Message); }
		}

		// Runs a handler body at the sender's table of game G and their seat; nothing when not at one.
		void AtGame<G>(Session s, Action<Table, Seat, G> action) where G : TableGame
		{
			Guard(s, () =>
			{
				Table t = TableOf(s);
				G g = t == null ? null : t.Game as G;
				if (g != null) action(t, t.SeatOf(s.Account.Username), g);
			});
		}

		// ---- the table list ----

		// 354: game code -> ListGambTableResponse, sent in parts of 5 tables (event 51).
		[Service(354)]
		void ListTables(Session s, CommonString req)
		{
			s.Room = req.value ?? "";
			List<Table> list = TablesOf(s.Room);
			for (int i = 0; i == 0 || i < list.Count; i += 5)
			{
				ListGambTableResponse r = new ListGambTableResponse { gameCode = s.Room };
				r.lstTable.AddRange(list.Skip(i).Take(5).Select(x => x.ToProto()));
				Send(s, 354, r);
			}
		}

		// 4: back to the lobby.
		[Service(4)]
		void LeaveRoom(Session s)
		{
			s.Room = null;
		}

		// 51: {str [password], int [tableId]} or {int [roomId, tableId]} -> JoinTableResponse to the joiner
		// (event 7), and the joiner alone to those seated (event 7); refused with a toast, or for want of money with
		// "not enough money" (63999).
		[Service(51)]
		void JoinTable(Session s, CommonVectorValue req)
		{
			Guard(s, () =>
			{
				if (s.Account == null || req.lstIntValue.Count == 0) throw new RefusedException("Bàn không tồn tại");
				int id = (int)req.lstIntValue[req.lstIntValue.Count - 1];
				string pwd = req.lstStringValue.Count > 0 ? req.lstStringValue[0] ?? "" : "";
				Table t = s.Room == null ? null : TablesOf(s.Room).FirstOrDefault(x => x.Id == id);
				if (t == null) throw new RefusedException("Bàn " + (id + 1) + " không tồn tại");
				if (t.Password != "" && pwd != t.Password) throw new RefusedException("Sai mật khẩu bàn");
				Join(s, t);
			});
		}

		void Join(Session s, Table t)
		{
			if (t.SeatOf(s.Account.Username) != null) { Send(s, 51, JoinReply(t, t.SeatOf(s.Account.Username), t.Seats)); return; }
			if (t.Seats.Count >= t.MaxPlayer) throw new RefusedException("Bàn đã đủ người chơi");
			if (t.Funds(s.Account) < t.Blind) { NotEnoughMoney(s, t.Vip ? 1 : 0, "Bạn không đủ " + (t.Vip ? "Vàng" : "Xu") + " để vào bàn này"); return; }
			if (s.Table != null) LeaveTable(s);
			Seat me = Sit(t, s.Account, false);
			s.Table = t;
			Send(s, 51, JoinReply(t, me, t.Seats));
			Broadcast(t, 51, JoinReply(t, me, new[] { me }), me.Username);
			// the scene is loaded by then: show who is ready
			After(1500, () => SendReady(t, s));
		}

		void SendReady(Table t, Session to)
		{
			CommonVectorValue v = new CommonVectorValue();
			foreach (Seat x in t.Seats.Where(x => x.Ready && x.Username != t.Host)) { v.lstStringValue.Add(x.Username); v.lstIntValue.Add(1); }
			if (v.lstIntValue.Count > 0 && to.Table == t && !t.Playing) Send(to, 53, v);
		}

		// 350: {int [numPlayer, blind, quick], str [gameCode, password]} -> a new table, joined at once (51).
		[Service(350)]
		void CreateTable(Session s, CommonVectorValue req)
		{
			Guard(s, () =>
			{
				string code = req.lstStringValue.Count > 0 && req.lstStringValue[0] != "" ? req.lstStringValue[0] : s.Room;
				long blind = req.lstIntValue.Count > 1 ? req.lstIntValue[1] : 0;
				if (s.Account == null || code == null) throw new RefusedException("Không tạo được bàn");
				if (blind <= 0 || FundsIn(s, code) < blind) throw new RefusedException("Bạn không đủ tiền để tạo bàn mức cược này");
				s.Room = code;
				Table t = NewTable(code, blind, (int)req.lstIntValue[0], req.lstStringValue.Count > 1 ? req.lstStringValue[1] : "", req.lstIntValue.Count > 2 && req.lstIntValue[2] == 1);
				Join(s, t);
			});
		}

		long FundsIn(Session s, string code)
		{
			return code.StartsWith("vip") ? s.Account.BalanceVip : s.Account.Balance;
		}

		// 351: game code -> 68 CommonInt table id (event 138) of an open table the player can afford, made if none;
		// "not enough money" (63999) when no blind is affordable.
		[Service(351)]
		void QuickJoin(Session s, CommonString req)
		{
			if (s.Account == null) return;
			s.Room = req.value ?? s.Room ?? "";
			long funds = FundsIn(s, s.Room);
			Table t = TablesOf(s.Room).Where(x => x.Password == "" && x.Seats.Count < x.MaxPlayer && x.Blind <= funds)
				.OrderByDescending(x => x.Seats.Count(y => !y.Bot)).ThenByDescending(x => x.Seats.Count).FirstOrDefault();
			if (t == null)
			{
				long blind = TablesOf(s.Room).Select(x => x.Blind).Where(b => b <= funds).DefaultIfEmpty(0).Min();
				bool vip = s.Room.StartsWith("vip");
				if (blind == 0) { NotEnoughMoney(s, vip ? 1 : 0, "Bạn không đủ " + (vip ? "Vàng" : "Xu") + " để chơi"); return; }
				t = NewTable(s.Room, blind, 0, "", false);
			}
			Send(s, 68, new CommonInt { value = t.Id });
		}

		// ---- at the table ----

		// 52: leave -> 52 {str [leaver, host, turn], int [kicked, endRound]} to those seated (event 8).
		[Service(52)]
		void LeaveTableService(Session s)
		{
			LeaveTable(s);
		}

		void LeaveTable(Session s)
		{
			Table t = TableOf(s);
			s.Table = null;
			if (t != null) Unseat(t, t.SeatOf(s.Account.Username), false);
		}

		public void Unseat(Table t, Seat seat, bool kicked)
		{
			if (t.Playing && seat.InRound) t.Game.Left(t, seat);
			t.Seats.Remove(seat);
			if (t.Host == seat.Username)
			{
				Seat next = t.Seats.FirstOrDefault(x => !x.Bot) ?? t.Seats.FirstOrDefault();
				t.Host = next == null ? null : next.Username;
			}
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.AddRange(new[] { seat.Username, t.Host ?? "", t.Playing ? TurnOf(t) : "" });
			v.lstIntValue.Add(kicked ? 1 : 0);
			v.lstIntValue.Add(t.Round is TurnRound && ((TurnRound)t.Round).NewTrick ? 1 : 0);
			t.Game.FillLeave(t, seat, kicked, v);
			Broadcast(t, 52, v);
			if (kicked && !seat.Bot) Push(seat.Username, 52, v);
			if (!t.Seeded && !t.Seats.Any(x => !x.Bot)) TablesOf(t.GameCode).Remove(t);
		}

		// The username whose turn it is, as the game keeps it (TurnRound.Turn), or "".
		public string TurnOf(Table t)
		{
			TurnRound r = t.Round as TurnRound;
			return r == null || r.Turn == null ? "" : r.Turn;
		}

		// 53: toggle ready -> 53 {str [user], int [1/0]} to those seated (event 11).
		[Service(53)]
		void ToggleReady(Session s)
		{
			Table t = TableOf(s);
			if (t == null || t.Playing) return;
			Seat me = t.SeatOf(s.Account.Username);
			me.Ready = !me.Ready;
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.Add(me.Username);
			v.lstIntValue.Add(me.Ready ? 1 : 0);
			Broadcast(t, 53, v);
		}

		// 54: the host starts: every other player must be ready; alone, a bot sits down first. The game deals.
		[Service(54)]
		void StartGame(Session s)
		{
			Guard(s, () =>
			{
				Table t = TableOf(s);
				if (t == null || t.Playing) return;
				if (t.Host != s.Account.Username) throw new RefusedException("Chỉ chủ bàn mới được bắt đầu");
				if (t.Seats.Count < 2)
				{
					Seat bot = SeatBot(t);
					Broadcast(t, 51, JoinReply(t, bot, new[] { bot }));
				}
				if (t.Seats.Any(x => x.Username != t.Host && !x.Ready)) throw new RefusedException("Còn người chơi chưa sẵn sàng");
				foreach (Seat x in t.Seats) x.InRound = true;
				t.Playing = true;
				try { t.Game.Start(t); }
				catch (RefusedException) { t.Playing = false; foreach (Seat x in t.Seats) x.InRound = false; throw; }
			});
		}

		// Ends a round: result 62 to those seated (event 14); players are no longer in the round, humans not ready.
		// Each player's result goes to the records (RecordResult).
		public void EndRound(Table t, GambResultResponse result)
		{
			foreach (GambPlayerResult x in result.lstResult) RecordResult(t, x.username, x.money, t.Game.TickerType(t, x));
			t.Playing = false;
			t.Round = null;
			foreach (Seat x in t.Seats)
			{
				x.InRound = false;
				x.Ready = x.Bot;
			}
			Broadcast(t, 62, result);
			// seats held for players who never came back are given up
			foreach (Seat x in t.Seats.Where(x => !x.Bot && SessionOf(x.Username) == null).ToList()) Unseat(t, x, false);
		}

		// 57 and 70 go to the game; 70 is the host's table blind when the game does not take it.
		[Service(57)]
		void Drop(Session s, byte[] body) { RouteToGame(s, 57, body); }

		[Service(70)]
		void SetBlind(Session s, byte[] body)
		{
			Guard(s, () =>
			{
				Table t = TableOf(s);
				if (t == null || RouteToGame(s, 70, body)) return;
				if (t.Host != s.Account.Username || t.Playing) throw new RefusedException("Chỉ chủ bàn mới được đổi mức cược khi chưa chơi");
				long blind = Decode<CommonInt>(body).value;
				if (blind <= 0 || blind > t.Funds(s.Account)) throw new RefusedException("Mức cược không hợp lệ");
				t.Blind = blind;
				Broadcast(t, 70, new CommonVectorValue { lstIntValue = new List<long> { blind } });
			});
		}

		bool RouteToGame(Session s, int service, byte[] body)
		{
			Table t = TableOf(s);
			if (t == null) return false;
			bool done = false;
			Guard(s, () => done = t.Game.Request(s, t, t.SeatOf(s.Account.Username), service, body));
			return done;
		}

		public static T Decode<T>(byte[] body) where T : new()
		{
			return (T)Decode(body, typeof(T));
		}

		// 222: resume -> the game sends its state (event 33).
		[Service(222)]
		void Resume(Session s)
		{
			Table t = TableOf(s);
			if (t != null && t.Playing) t.Game.Resume(s, t, t.SeatOf(s.Account.Username));
		}

		// 60: the host kicks a player -> 52 with kicked = 1 (also to the kicked one, who goes back to the list).
		[Service(60)]
		void Kick(Session s, CommonString req)
		{
			Guard(s, () =>
			{
				Table t = TableOf(s);
				if (t == null) return;
				if (t.Host != s.Account.Username) throw new RefusedException("Chỉ chủ bàn mới được kick");
				Seat seat = t.SeatOf(req.value);
				if (seat == null || seat.Username == t.Host) return;
				if (t.Playing && seat.InRound) throw new RefusedException("Không thể kick khi đang chơi");
				Session other = SessionOf(seat.Username);
				if (other != null) other.Table = null;
				Unseat(t, seat, true);
			});
		}

		// 73: the host's table password -> 73 CommonString (event 10, toast).
		[Service(73)]
		void SetPassword(Session s, CommonString req)
		{
			Table t = TableOf(s);
			if (t == null || t.Host != s.Account.Username) return;
			t.Password = req.value ?? "";
			Send(s, 73, new CommonString { value = t.Password == "" ? "Đã bỏ mật khẩu bàn" : "Đã đặt mật khẩu bàn" });
		}

		// 74: the host's number of players -> 74 CommonString (event 9, toast).
		[Service(74)]
		void SetNumPlayer(Session s, CommonInt req)
		{
			Table t = TableOf(s);
			if (t == null || t.Host != s.Account.Username) return;
			int n = (int)req.value;
			if (n < Math.Max(2, t.Seats.Count) || n > t.Game.Positions(t.GameCode).Length)
			{
				Send(s, 74, new CommonString { value = "Không thể đặt " + n + " người chơi" });
				return;
			}
			t.MaxPlayer = n;
			Send(s, 74, new CommonString { value = "Bàn chơi " + n + " người" });
		}

		// 91: quick mode 0/1 -> 91 {int [mode, seconds per turn]} to those seated (event 29).
		[Service(91)]
		void SetQuick(Session s, CommonInt req)
		{
			Table t = TableOf(s);
			if (t == null || t.Host != s.Account.Username) return;
			t.Quick = req.value == 1;
			Broadcast(t, 91, new CommonVectorValue { lstIntValue = new List<long> { t.Quick ? 1 : 0, t.Quick ? TableSettings.QuickSeconds : TableSettings.NormalSeconds } });
		}

		// 50: table chat -> 50 {str [sender, message]} to the others seated (event 16).
		[Service(50)]
		void Chat(Session s, CommonString req)
		{
			Table t = TableOf(s);
			if (t == null) return;
			Broadcast(t, 50, new CommonVectorValue { lstStringValue = new List<string> { s.Account.Username, req.value ?? "" } }, s.Account.Username);
		}

		// 87: players to invite -> 87 {str [username, screenName]..., int [balance]...} (event 141): online, in the
		// same room, not seated.
		[Service(87)]
		void InviteList(Session s)
		{
			Table t = TableOf(s);
			if (t == null) return;
			CommonVectorValue v = new CommonVectorValue();
			foreach (Session x in sessions.Where(x => x.Account != null && x != s && x.Room == t.GameCode && TableOf(x) == null).Take(10))
			{
				v.lstStringValue.Add(x.Account.Username);
				v.lstStringValue.Add(x.Account.ScreenName);
				v.lstIntValue.Add(t.Funds(x.Account));
			}
			Send(s, 87, v);
		}

		// 67: invite a player -> 69 {str [inviter, message, game code, password], int [tableId]} to that player (event 142).
		[Service(67)]
		void Invite(Session s, CommonString req)
		{
			Table t = TableOf(s);
			if (t == null) return;
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.AddRange(new[] { s.Account.Username, s.Account.ScreenName + " mời bạn vào bàn " + (t.Id + 1) + ", cược " + BemUtil.FormatCurrency(t.Blind), t.GameCode, t.Password });
			v.lstIntValue.Add(t.Id);
			if (!Push(req.value, 69, v)) Toast(s, "Người chơi không còn trực tuyến");
		}

		// A login while a seat is held in a running round is answered by the join again (51, turn = game code;
		// SceneLogin's join case) in place of the login reply (Login.cs).
		bool BackToSeat(Session s)
		{
			Table t = tables.Values.SelectMany(x => x).FirstOrDefault(x => x.SeatOf(s.Account.Username) != null);
			if (t == null) return false;
			s.Room = t.GameCode;
			s.Table = t;
			Send(s, 51, JoinReply(t, t.SeatOf(s.Account.Username), t.Seats));
			return true;
		}

		// Logout or dropped connection: outside a round the seat is given up; in a round it is held (bots play it).
		[Service(Closed)]
		void GoneFromTable(Session s)
		{
			Table t = TableOf(s);
			s.Table = null;
			if (t == null) return;
			Seat seat = t.SeatOf(s.Account.Username);
			if (!(t.Playing && seat.InRound)) Unseat(t, seat, false);
		}
	}
}
