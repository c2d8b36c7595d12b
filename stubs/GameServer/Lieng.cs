// Stand-in for the game server: Liêng rounds (lieng, viplieng) between clients and bots.
//
// Each player puts the blind in the pot and gets three cards (render ids: rank = id / 4, A = 0 ... K = 12). In turn
// (seats 0, 9, 6, 3, starting after last round's winner) a player "tố" (76, an amount from the current bet up to
// current + 5 x blind; more than the current bet raises it, the same amount is "theo") or "úp bỏ" (78, folds).
// Each amount goes into the pot. The betting ends when every player still in has matched the last raise, or one
// player is left. Hands rank: sáp (three of a rank) > liêng (three ranks in a row, A-2-3 and Q-K-A too) > ảnh (J, Q, K
// only) > points (sum mod 10, A = 1, 10/J/Q/K = 0); equal kinds go by points, then by the highest card (A high).
// The best hand still in takes the whole pot.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public class LiengRound : TurnRound
	{
		public readonly List<string> Order = new List<string>(), In = new List<string>(), Pending = new List<string>();
		public readonly Dictionary<string, List<int>> Hands = new Dictionary<string, List<int>>();
		public readonly Dictionary<string, long> Put = new Dictionary<string, long>();
		public long Bet;
	}

	public class Lieng : TableGame
	{
		public const int MaxRaise = 5;
		public const int Anh = 1000, LiengRun = 2000, Sap = 3000, Folded = -1;
		static readonly int[] TurnSeats = { 0, 9, 6, 3 };
		protected virtual int[] Turns { get { return TurnSeats; } }   // seats in turn order (Chuong.cs: Lieng 9, 9 seats)
		readonly Dictionary<Table, string> lastWinner = new Dictionary<Table, string>();

		public override string[] Codes { get { return new[] { "lieng", "viplieng" }; } }

		// The hand's kind as the client titles it: 3000 sáp, 2000 liêng, 1000 ảnh, else the points.
		public static int Kind(List<int> cards)
		{
			List<int> ranks = cards.Select(c => c / 4).OrderBy(x => x).ToList();
			if (ranks.Distinct().Count() == 1) return Sap;
			if ((ranks[1] == ranks[0] + 1 && ranks[2] == ranks[1] + 1) || (ranks[0] == 0 && ranks[1] == 11 && ranks[2] == 12)) return LiengRun;
			if (ranks.All(r => r >= 10)) return Anh;
			return cards.Sum(c => Math.Min(c / 4 + 1, 10)) % 10;
		}

		// Orders hands: kind, then points, then the highest card (A high, then suit).
		public static long Score(List<int> cards)
		{
			int kind = Kind(cards);
			int points = cards.Sum(c => Math.Min(c / 4 + 1, 10)) % 10;
			int high = cards.Max(c => (c / 4 == 0 ? 13 : c / 4) * 4 + c % 4);
			return (kind >= Anh ? kind : 0) * 10000L + points * 100 + high;
		}

		public override void FillJoin(Table t, JoinTableResponse r)
		{
			r.maxTo = t.Blind * MaxRaise;
			r.speedType = MaxRaise;   // the client reads Liêng's raise limit (blinds) from speedType
		}

		public override void Start(Table t)
		{
			LiengRound r = new LiengRound();
			t.Round = r;
			List<int> deck = Enumerable.Range(0, 52).OrderBy(x => Server.NextRandom(0, 1 << 30)).ToList();
			foreach (int pos in Turns)
			{
				Seat s = t.SeatAt(pos);
				if (s == null || !s.InRound) continue;
				r.Order.Add(s.Username);
				r.Hands[s.Username] = deck.Take(3).ToList();
				deck.RemoveRange(0, 3);
				long ante = Math.Min(t.Blind, t.Funds(s.Account));
				t.Pay(s.Account, -ante);
				r.Put[s.Username] = ante;
			}
			r.In.AddRange(r.Order);
			r.Pending.AddRange(r.Order);
			string last;
			int at = lastWinner.TryGetValue(t, out last) ? r.Order.IndexOf(last) + 1 : 0;
			r.Turn = r.Order[Math.Max(0, at) % r.Order.Count];
			foreach (string u in r.Order)
			{
				CommonVectorValue v = new CommonVectorValue();
				v.lstStringValue.Add(r.Turn);
				v.lstIntValue.Add(0);
				v.lstIntValue.Add(Kind(r.Hands[u]));
				v.lstIntValue.AddRange(r.Hands[u].Select(x => (long)x));
				Server.Push(u, 54, v);
			}
			Schedule(t, r);
		}

		LiengRound Check(Table t, string user)
		{
			LiengRound r = t.Round as LiengRound;
			if (r == null || r.Turn != user) throw new RefusedException("Chưa đến lượt của bạn");
			return r;
		}

		public void ToRequest(Table t, string user, long amount) { To(t, Check(t, user), user, amount); }

		public void FoldRequest(Table t, string user) { Fold(t, Check(t, user), user); }

		void To(Table t, LiengRound r, string user, long amount)
		{
			Account a = t.SeatOf(user).Account;
			if (amount < r.Bet || amount > Math.Max(r.Bet + t.Blind * MaxRaise, 1000)) throw new RefusedException("Mức tố không hợp lệ");
			if (amount > t.Funds(a)) throw new RefusedException("Bạn không đủ tiền");
			t.Pay(a, -amount);
			r.Put[user] += amount;
			r.Pending.Remove(user);
			if (amount > r.Bet)
			{
				r.Bet = amount;
				r.Pending.Clear();
				r.Pending.AddRange(r.In.Where(u => u != user));
			}
			string next = NextTurn(r, user);
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.AddRange(new[] { user, next });
			v.lstIntValue.AddRange(new[] { r.Bet, amount });
			Server.Broadcast(t, 76, v);
			Moved(t, r);
		}

		void Fold(Table t, LiengRound r, string user)
		{
			r.In.Remove(user);
			r.Pending.Remove(user);
			string next = NextTurn(r, user);
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.AddRange(new[] { user, next });
			v.lstIntValue.Add(r.Bet);
			Server.Broadcast(t, 78, v);
			Moved(t, r);
		}

		// The next player still to act after this one, or "" when the betting is over.
		static string NextTurn(LiengRound r, string user)
		{
			r.Turn = null;
			if (r.In.Count > 1 && r.Pending.Count > 0)
			{
				int i = r.Order.IndexOf(user);
				for (int k = 1; k <= r.Order.Count && r.Turn == null; k++)
				{
					string u = r.Order[(i + k) % r.Order.Count];
					if (r.Pending.Contains(u)) r.Turn = u;
				}
			}
			return r.Turn ?? "";
		}

		void Moved(Table t, LiengRound r)
		{
			if (r.Turn == null) Server.After(1000, () => { if (t.Round == r) Finish(t, r); });
			else Schedule(t, r);
		}

		// Bots, and after Phom.HeldSeconds players whose connection dropped, follow the bet ("theo"), or fold when they
		// cannot pay it.
		void Schedule(Table t, LiengRound r)
		{
			Seat seat = r.Turn == null ? null : t.SeatOf(r.Turn);
			Server.After(seat == null || seat.Bot ? 700 : Phom.HeldSeconds * 1000, () =>
			{
				if (t.Round != r || r.Turn == null || Server.Online(t.SeatOf(r.Turn))) return;
				if (t.Funds(t.SeatOf(r.Turn).Account) >= r.Bet) To(t, r, r.Turn, r.Bet);
				else Fold(t, r, r.Turn);
			});
		}

		void Finish(Table t, LiengRound r)
		{
			string winner = r.In.OrderByDescending(u => Score(r.Hands[u])).First();
			long pot = r.Put.Values.Sum();
			t.Pay(t.SeatOf(winner).Account, pot);
			GambResultResponse res = new GambResultResponse { hostPlayer = t.Host ?? "" };
			foreach (string u in r.Order.Where(r.Put.ContainsKey))
			{
				Account a = t.SeatOf(u).Account;
				res.lstResult.Add(new GambPlayerResult { username = u, point = r.In.Contains(u) ? Kind(r.Hands[u]) : Folded, money = (u == winner ? pot : 0) - r.Put[u], balance = t.Funds(a), lstCardId = new List<int>(r.Hands[u]) });
			}
			lastWinner[t] = winner;
			Server.EndRound(t, res);
		}

		// A player who leaves folds; what was put in stays in the pot.
		public override void Left(Table t, Seat seat)
		{
			LiengRound r = t.Round as LiengRound;
			string u = seat.Username;
			if (r == null || !r.Order.Contains(u)) return;
			bool turn = r.Turn == u;
			r.In.Remove(u);
			r.Pending.Remove(u);
			if (turn || r.In.Count < 2) NextTurn(r, u);
			r.Order.Remove(u);
			Moved(t, r);
		}

		// 222 -> 33 {str [turn], int [0, current bet, my three cards]}.
		public override void Resume(Session s, Table t, Seat me)
		{
			LiengRound r = t.Round as LiengRound;
			if (r == null || !r.Hands.ContainsKey(me.Username)) return;
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.Add(r.Turn ?? "");
			v.lstIntValue.AddRange(new[] { 0, r.Bet });
			v.lstIntValue.AddRange(r.Hands[me.Username].Select(x => (long)x));
			Server.Send(s, 222, v);
		}

		public override void FillPlayer(Table t, Seat s, GambPlayer p)
		{
			LiengRound r = t.Round as LiengRound;
			long put;
			p.blind = r != null && r.Put.TryGetValue(s.Username, out put) ? put : t.Blind;
		}
	}

	public partial class Server
	{
		// 76: tố {CommonInt amount} -> 76 {str [user, next or ""], int [current bet, amount]} (event 25);
		// 78: úp bỏ -> 78 {str [user, next or ""], int [current bet]} (event 26); then the result (62).
		[Service(76)]
		void LiengTo(Session s, CommonInt req)
		{
			Table t = TableOf(s);
			if (t != null && t.Game is Lieng) Guard(s, () => ((Lieng)t.Game).ToRequest(t, s.Account.Username, req.value));
		}

		[Service(78)]
		void LiengFold(Session s)
		{
			Table t = TableOf(s);
			if (t != null && t.Game is Lieng) Guard(s, () => ((Lieng)t.Game).FoldRequest(t, s.Account.Username));
		}
	}
}
