// Stand-in for the game server: the Xoc dia rounds, and the bowl rounds it shares with Bau cua (Baucua.cs).
//
// HOW A ROUND IS DECIDED
// Rounds run by themselves while a human sits at the table: start (201), betting for BetSeconds, betting closed
// (205), HostSeconds more (the banker may sell a door), the result (62), the history (209), ResultSeconds pause.
// Bets are taken from the balance at once (202) on six doors; cancel (199) gives back this round's bets, double
// (197) adds the same again, retry (198) places last round's bets again. Seats are 0..8.
// The bank is the server, or a player who asked to bank (208) when no one did: that banker pays the winners
// and takes the losing bets; "sell a door" (206: 2 even, 3 odd, 1 cover all) gives that door's bets back.
// A player who leaves during a round loses the bets on the table.
// Xoc dia: four coins, each red or white at even chance. Doors: 0 even (chan), 1 odd (le), 2 four white,
// 3 four red, 4 three white one red, 5 three red one white. Point sent: 0 four red, 1 three red, 2 four white,
// 3 one red, 4 two red. Even and odd pay 1 to 1, four of a colour 15 to 1, three and one 3 to 1 (the fair odds).
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public static class BowlSettings
	{
		public static int BetSeconds = 15, HostSeconds = 5, ResultSeconds = 6;   // tests may shorten them
		public const long MinBankerBlinds = 50;   // a banker needs 50 x blind
	}

	// What a table keeps across rounds.
	public class BowlTable
	{
		public string Banker, RoundBanker;
		public bool Running, Betting, Selling;
		public int RoundId;
		public Dictionary<string, long[]> Bets = new Dictionary<string, long[]>(), LastBets = new Dictionary<string, long[]>();
		public readonly List<long> History = new List<long>();
	}

	public abstract class BowlGame : TableGame
	{
		readonly Dictionary<Table, BowlTable> tables = new Dictionary<Table, BowlTable>();

		public BowlTable Of(Table t)
		{
			BowlTable b;
			if (!tables.TryGetValue(t, out b)) tables[t] = b = new BowlTable();
			return b;
		}

		// The roll: the point sent to clients (62 lstResult[].point) and what each door pays per unit (-1 loses).
		public abstract int Roll(out long[] pays);
		public abstract void AddHistory(BowlTable b, int point);
		public abstract CommonVectorValue HistoryMessage(BowlTable b);

		public override int[] Positions(string code) { return new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }; }
		public override void Start(Table t) { throw new RefusedException("Ván chơi tự bắt đầu"); }

		public override void FillPlayer(Table t, Seat s, GambPlayer p) { p.isHost = s.Username == Of(t).Banker ? 1 : 0; }

		public override void FillJoin(Table t, JoinTableResponse r)
		{
			BowlTable b = Of(t);
			Seat banker = b.Banker == null ? null : t.SeatOf(b.Banker);
			r.speedType = BowlSettings.ResultSeconds * 10000 + BowlSettings.BetSeconds * 100 + BowlSettings.HostSeconds;
			r.olpCurrentQuestionNumber = banker == null ? -1 : banker.Position;
			r.maxTo = t.MaxPlayer;
			if (!b.Running)
			{
				b.Running = true;
				int id = ++b.RoundId;
				Server.After(2000, () => StartRound(t, id));
			}
		}

		// 52 as these clients read it: int [kicked, leaver's seat, banker's seat or -1].
		public override void FillLeave(Table t, Seat seat, bool kicked, CommonVectorValue v)
		{
			BowlTable b = Of(t);
			b.Bets.Remove(seat.Username);
			if (b.Banker == seat.Username) b.Banker = null;
			if (b.RoundBanker == seat.Username) b.RoundBanker = null;
			Seat banker = b.Banker == null ? null : t.SeatOf(b.Banker);
			v.lstIntValue = new List<long> { kicked ? 1 : 0, seat.Position, banker == null ? -1 : banker.Position };
		}

		void StartRound(Table t, int id)
		{
			BowlTable b = Of(t);
			if (id != b.RoundId) return;
			if (!t.Seats.Any(x => Server.Online(x)) || !Server.TablesOf(t.GameCode).Contains(t)) { b.Running = false; return; }
			t.Playing = true;
			foreach (Seat x in t.Seats) x.InRound = true;
			b.RoundBanker = b.Banker;
			b.Bets = new Dictionary<string, long[]>();
			b.Betting = true;
			Server.Broadcast(t, 201, new CommonVectorValue());
			foreach (Seat bot in t.Seats.Where(x => x.Bot && x.Username != b.RoundBanker))
			{
				int n = Server.NextRandom(0, 3);
				for (int i = 0; i < n; i++)
				{
					Server.After(Server.NextRandom(500, Math.Max(600, BowlSettings.BetSeconds * 500)), () =>
					{
						if (id == b.RoundId && b.Betting && t.Seats.Contains(bot)) Bet(t, bot, Server.NextRandom(0, 6), t.Blind * new[] { 1, 1, 5, 10 }[Server.NextRandom(0, 4)]);
					});
				}
			}
			Server.After(BowlSettings.BetSeconds * 1000, () => CloseBets(t, id));
		}

		void CloseBets(Table t, int id)
		{
			BowlTable b = Of(t);
			if (id != b.RoundId) return;
			b.Betting = false;
			b.Selling = b.RoundBanker != null;
			Server.Broadcast(t, 205, new CommonVectorValue());
			Server.After(BowlSettings.HostSeconds * 1000, () => Finish(t, id));
		}

		void Finish(Table t, int id)
		{
			BowlTable b = Of(t);
			if (id != b.RoundId) return;
			b.Selling = false;
			long[] pays;
			int point = Roll(out pays);
			GambResultResponse result = new GambResultResponse();
			long bankerNet = 0;
			Seat banker = b.RoundBanker == null ? null : t.SeatOf(b.RoundBanker);
			foreach (Seat x in t.Seats.Where(x => x != banker))
			{
				long[] bets;
				long net = 0;
				if (b.Bets.TryGetValue(x.Username, out bets))
				{
					for (int d = 0; d < 6; d++)
					{
						if (bets[d] == 0) continue;
						if (pays[d] < 0) net -= bets[d];
						else { net += bets[d] * pays[d]; t.Pay(x.Account, bets[d] * (pays[d] + 1)); }
					}
				}
				bankerNet -= net;
				result.lstResult.Add(new GambPlayerResult { username = x.Username, balance = t.Funds(x.Account), money = net, point = point, tlThoi = x.Position });
			}
			if (banker != null)
			{
				t.Pay(banker.Account, bankerNet);
				result.lstResult.Add(new GambPlayerResult { username = banker.Username, balance = t.Funds(banker.Account), money = bankerNet, point = point, tlThoi = banker.Position });
			}
			if (result.lstResult.Count == 0) result.lstResult.Add(new GambPlayerResult { point = point });
			AddHistory(b, point);
			if (b.Bets.Count > 0) b.LastBets = b.Bets;
			b.Bets = new Dictionary<string, long[]>();
			Server.EndRound(t, result);
			// the banker's client takes its own new balance from the balance push (25, event 32), not from the result
			if (banker != null) Server.Push(banker.Username, 25, new CommonVectorValue { lstIntValue = new List<long> { banker.Account.Balance, banker.Account.BalanceVip } });
			Server.Broadcast(t, 209, HistoryMessage(b));
			Server.After(BowlSettings.ResultSeconds * 1000, () => StartRound(t, id));
		}

		// Totals of every door, then the recipient's own bets.
		CommonVectorValue Totals(BowlTable b, Seat to)
		{
			CommonVectorValue v = new CommonVectorValue();
			for (int d = 0; d < 6; d++) v.lstIntValue.Add(b.Bets.Values.Sum(x => x[d]));
			long[] mine;
			if (!b.Bets.TryGetValue(to.Username, out mine)) mine = new long[6];
			v.lstIntValue.AddRange(mine);
			return v;
		}

		void SendEach(Table t, int service, Func<Seat, CommonVectorValue> make)
		{
			foreach (Seat x in t.Seats.ToArray()) if (!x.Bot) Server.Push(x.Username, service, make(x));
		}

		long[] BetsOf(BowlTable b, Seat s)
		{
			long[] bets;
			if (!b.Bets.TryGetValue(s.Username, out bets)) b.Bets[s.Username] = bets = new long[6];
			return bets;
		}

		void CheckBetting(Table t, Seat s)
		{
			BowlTable b = Of(t);
			if (!b.Betting) throw new RefusedException("Chưa đến lúc đặt cược");
			if (s.Username == b.RoundBanker) throw new RefusedException("Nhà cái không được đặt cược");
		}

		// 202 to each human: int [total0..5, mine0..5, bettor's seat, door, amount, bettor's balance].
		public void Bet(Table t, Seat s, int door, long amount)
		{
			CheckBetting(t, s);
			if (door < 0 || door > 5 || amount <= 0) throw new RefusedException("Cửa cược không hợp lệ");
			if (amount > t.Funds(s.Account)) throw new RefusedException("Bạn không đủ tiền để đặt cược");
			BowlTable b = Of(t);
			BetsOf(b, s)[door] += amount;
			t.Pay(s.Account, -amount);
			SendEach(t, 202, x =>
			{
				CommonVectorValue v = Totals(b, x);
				v.lstIntValue.AddRange(new[] { s.Position, door, amount, t.Funds(s.Account) });
				return v;
			});
		}

		// 199 / 197 to each human: int [total0..5, mine0..5, player's seat, player's balance].
		void SendChange(Table t, Seat s, int service)
		{
			BowlTable b = Of(t);
			SendEach(t, service, x =>
			{
				CommonVectorValue v = Totals(b, x);
				v.lstIntValue.AddRange(new[] { (long)s.Position, t.Funds(s.Account) });
				return v;
			});
		}

		public void Cancel(Table t, Seat s)
		{
			CheckBetting(t, s);
			BowlTable b = Of(t);
			long[] bets;
			if (!b.Bets.TryGetValue(s.Username, out bets)) throw new RefusedException("Bạn chưa đặt cược");
			t.Pay(s.Account, bets.Sum());
			b.Bets.Remove(s.Username);
			SendChange(t, s, 199);
		}

		public void Double(Table t, Seat s)
		{
			CheckBetting(t, s);
			BowlTable b = Of(t);
			long[] bets;
			if (!b.Bets.TryGetValue(s.Username, out bets)) throw new RefusedException("Bạn chưa đặt cược");
			if (bets.Sum() > t.Funds(s.Account)) throw new RefusedException("Bạn không đủ tiền để gấp đôi");
			t.Pay(s.Account, -bets.Sum());
			for (int d = 0; d < 6; d++) bets[d] *= 2;
			SendChange(t, s, 197);
		}

		public void Retry(Table t, Seat s)
		{
			CheckBetting(t, s);
			BowlTable b = Of(t);
			long[] last;
			if (!b.LastBets.TryGetValue(s.Username, out last)) throw new RefusedException("Ván trước bạn không đặt cược");
			if (last.Sum() > t.Funds(s.Account)) throw new RefusedException("Bạn không đủ tiền để đặt lại");
			for (int d = 0; d < 6; d++) if (last[d] > 0) Bet(t, s, d, last[d]);
		}

		// 208: bank from now on (208 int [seat] to all).
		public void AskBank(Table t, Seat s)
		{
			BowlTable b = Of(t);
			if (b.Banker == s.Username) throw new RefusedException("Bạn đang làm cái");
			if (b.Banker != null) throw new RefusedException("Bàn đã có người làm cái");
			if (t.Funds(s.Account) < t.Blind * BowlSettings.MinBankerBlinds) throw new RefusedException("Bạn cần ít nhất " + BemUtil.FormatCurrency(t.Blind * BowlSettings.MinBankerBlinds) + " để làm cái");
			if (b.Betting && b.Bets.ContainsKey(s.Username)) throw new RefusedException("Bạn đang đặt cược, hãy đợi hết ván");
			b.Banker = s.Username;
			if (!b.Betting && !b.Selling) b.RoundBanker = s.Username;
			Server.Broadcast(t, 208, new CommonVectorValue { lstIntValue = new List<long> { s.Position } });
		}

		// 206: the banker sells a door while betting is closed: 206 to each human:
		// int [total0..5, mine0..5, 0, balances by the recipient's screen seat 0..8, type].
		public void SellDoor(Table t, Seat s, int type)
		{
			BowlTable b = Of(t);
			if (!b.Selling || s.Username != b.RoundBanker) throw new RefusedException("Chỉ nhà cái mới được bán cửa lúc này");
			int door = type == 2 ? 0 : type == 3 ? 1 : -1;
			b.Selling = false;
			if (door >= 0)
			{
				foreach (Seat x in t.Seats)
				{
					long[] bets;
					if (!b.Bets.TryGetValue(x.Username, out bets) || bets[door] == 0) continue;
					t.Pay(x.Account, bets[door]);
					bets[door] = 0;
				}
			}
			SendEach(t, 206, to =>
			{
				CommonVectorValue v = Totals(b, to);
				v.lstIntValue.Add(0);
				for (int i = 0; i < 9; i++)
				{
					Seat x = t.SeatAt((to.Position + i) % 9);
					v.lstIntValue.Add(x == null ? 0 : t.Funds(x.Account));
				}
				v.lstIntValue.Add(type);
				return v;
			});
		}
	}

	public class Xocdia : BowlGame
	{
		// door -> units paid per unit bet when it wins
		static readonly long[] Odds = { 1, 1, 15, 15, 3, 3 };
		// red count -> point
		static readonly int[] PointOfReds = { 2, 3, 4, 1, 0 };

		public override string[] Codes { get { return new[] { "xocdia", "vipxocdia" }; } }

		// The doors that win for a point (0 four red, 1 three red, 2 four white, 3 one red, 4 two red).
		public static int[] WinningDoors(int point)
		{
			switch (point)
			{
				case 0: return new[] { 0, 3 };
				case 1: return new[] { 1, 5 };
				case 2: return new[] { 0, 2 };
				case 3: return new[] { 1, 4 };
				default: return new[] { 0 };
			}
		}

		public override int Roll(out long[] pays)
		{
			int reds = 0;
			for (int i = 0; i < 4; i++) reds += Server.NextRandom(0, 2);
			int point = PointOfReds[reds];
			int[] win = WinningDoors(point);
			pays = new long[6];
			for (int d = 0; d < 6; d++) pays[d] = win.Contains(d) ? Odds[d] : -1;
			return point;
		}

		// 209: int [even count, odd count, 0 even / 1 odd ...] (the last 40).
		public override void AddHistory(BowlTable b, int point)
		{
			b.History.Add(point == 1 || point == 3 ? 1 : 0);
			if (b.History.Count > 40) b.History.RemoveAt(0);
		}

		public override CommonVectorValue HistoryMessage(BowlTable b)
		{
			CommonVectorValue v = new CommonVectorValue();
			v.lstIntValue.Add(b.History.Count(x => x == 0));
			v.lstIntValue.Add(b.History.Count(x => x == 1));
			v.lstIntValue.AddRange(b.History);
			return v;
		}
	}

	public partial class Server
	{
		[Service(202)]
		void BowlBet(Session s, CommonVectorValue req)
		{
			AtGame<BowlGame>(s, (t, me, g) => g.Bet(t, me, req.lstIntValue.Count > 0 ? (int)req.lstIntValue[0] : -1, req.lstIntValue.Count > 1 ? req.lstIntValue[1] : 0));
		}

		[Service(199)]
		void BowlCancel(Session s) { AtGame<BowlGame>(s, (t, me, g) => g.Cancel(t, me)); }

		[Service(197)]
		void BowlDouble(Session s) { AtGame<BowlGame>(s, (t, me, g) => g.Double(t, me)); }

		[Service(198)]
		void BowlRetry(Session s) { AtGame<BowlGame>(s, (t, me, g) => g.Retry(t, me)); }

		[Service(208)]
		void BowlBank(Session s) { AtGame<BowlGame>(s, (t, me, g) => g.AskBank(t, me)); }

		[Service(206)]
		void BowlSell(Session s, CommonInt req) { AtGame<BowlGame>(s, (t, me, g) => g.SellDoor(t, me, (int)req.value)); }

		// 209: the history again.
		[Service(209)]
		void BowlHistory(Session s) { AtGame<BowlGame>(s, (t, me, g) => Send(s, 209, g.HistoryMessage(g.Of(t)))); }
	}
}
