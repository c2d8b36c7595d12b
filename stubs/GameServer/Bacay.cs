// Stand-in for the game server: Ba cây rounds (bacay, vipbacay) between clients and bots.
//
// The host (chủ bàn) is the bank. Before a round each other player sets a bet (70) between the table blind and
// 10 x blind (bots bet the blind). Each player gets three cards (render ids: rank = id / 4, A = 0 ... K = 12) and
// turns them face up (200), one or all at once; the round is settled when all cards are up, or 15 s after the deal
// (cards still down are turned up then). A hand is worth the sum of its cards mod 10 (A = 1, 10/J/Q/K = 0).
// Each player is compared with the host: a higher point wins the bet from the host, otherwise (a tie too) the
// player pays the bet to the host.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public class BacayRound : TurnRound
	{
		public readonly Dictionary<string, List<int>> Hands = new Dictionary<string, List<int>>(), Up = new Dictionary<string, List<int>>();
	}

	public class Bacay : TableGame
	{
		public const int FlipSeconds = 15;
		readonly Dictionary<Table, Dictionary<string, long>> bets = new Dictionary<Table, Dictionary<string, long>>();

		public override string[] Codes { get { return new[] { "bacay", "vipbacay" }; } }

		public static int Point(IEnumerable<int> cards) { return cards.Sum(c => Math.Min(c / 4 + 1, 10)) % 10; }

		public long Bet(Table t, string user)
		{
			Dictionary<string, long> b;
			long v;
			return bets.TryGetValue(t, out b) && b.TryGetValue(user, out v) ? Math.Max(v, t.Blind) : t.Blind;
		}

		// Three cards to each seat in the round: 54 int [my cards] (event 13); none turned up yet.
		public static void DealThree(Server server, Table t, BacayRound r)
		{
			List<int> deck = Enumerable.Range(0, 52).OrderBy(x => server.NextRandom(0, 1 << 30)).ToList();
			foreach (Seat s in t.Seats.Where(x => x.InRound))
			{
				r.Hands[s.Username] = deck.Take(3).ToList();
				r.Up[s.Username] = new List<int>();
				deck.RemoveRange(0, 3);
				server.Push(s.Username, 54, new CommonVectorValue { lstIntValue = r.Hands[s.Username].Select(x => (long)x).ToList() });
			}
		}

		public override void Start(Table t)
		{
			BacayRound r = new BacayRound();
			t.Round = r;
			DealThree(Server, t, r);
			foreach (Seat s in t.Seats.Where(x => x.InRound && !Server.Online(x))) Bot(t, r, s.Username, 1500);
			Server.After(FlipSeconds * 1000, () => { if (t.Round == r) Finish(t, r); });
		}

		// Bots (and seats with no player connected at the deal) turn all their cards up; a player whose connection drops
		// later keeps the cards down until the round ends.
		void Bot(Table t, BacayRound r, string user, int ms)
		{
			Server.After(ms, () =>
			{
				if (t.Round == r && r.Hands.ContainsKey(user)) Flip(t, r, user, r.Hands[user]);
			});
		}

		public override bool Request(Session s, Table t, Seat me, int service, byte[] body)
		{
			if (service != 70) return false;
			if (me.Username == t.Host) throw new RefusedException("Bạn đang là chủ bàn");
			if (t.Playing) throw new RefusedException("Ván đang chơi, hãy đặt cược ở ván sau");
			long bet = Server.Decode<CommonInt>(body).value;
			if (bet < t.Blind || bet > t.Blind * 10 || bet > t.Funds(me.Account)) throw new RefusedException("Mức cược không hợp lệ");
			if (!bets.ContainsKey(t)) bets[t] = new Dictionary<string, long>();
			bets[t][me.Username] = bet;
			Server.Broadcast(t, 70, new CommonVectorValue { lstStringValue = new List<string> { me.Username }, lstIntValue = new List<long> { bet } });
			return true;
		}

		public void FlipRequest(Table t, string user, List<int> cards)
		{
			BacayRound r = t.Round as BacayRound;
			if (r == null || !r.Hands.ContainsKey(user)) return;
			Flip(t, r, user, cards);
		}

		void Flip(Table t, BacayRound r, string user, List<int> cards)
		{
			List<int> up = cards.Where(c => r.Hands[user].Contains(c) && !r.Up[user].Contains(c)).Distinct().ToList();
			if (up.Count == 0) return;
			r.Up[user].AddRange(up);
			Server.Broadcast(t, 200, new CommonVectorValue { lstStringValue = new List<string> { user }, lstIntValue = up.Select(x => (long)x).ToList() });
			if (r.Up.Values.All(x => x.Count == 3)) Server.After(1000, () => { if (t.Round == r) Finish(t, r); });
		}

		void Finish(Table t, BacayRound r)
		{
			string host = r.Hands.ContainsKey(t.Host ?? "") ? t.Host : r.Hands.Keys.First();
			Account ha = t.SeatOf(host).Account;
			int hostPoint = Point(r.Hands[host]);
			GambResultResponse res = new GambResultResponse { hostPlayer = host };
			long hostWin = 0;
			foreach (string u in r.Hands.Keys.Where(u => u != host).ToList())
			{
				Account a = t.SeatOf(u).Account;
				int point = Point(r.Hands[u]);
				long bet = point > hostPoint ? Math.Min(Bet(t, u), t.Funds(ha) + hostWin) : -Math.Min(Bet(t, u), t.Funds(a));
				t.Pay(a, bet);
				hostWin -= bet;
				res.lstResult.Add(new GambPlayerResult { username = u, point = point, money = bet, balance = t.Funds(a), lstCardId = new List<int>(r.Hands[u]) });
			}
			t.Pay(ha, hostWin);
			res.lstResult.Insert(0, new GambPlayerResult { username = host, point = hostPoint, money = hostWin, balance = t.Funds(ha), lstCardId = new List<int>(r.Hands[host]) });
			Server.EndRound(t, res);
		}

		public override void Left(Table t, Seat seat)
		{
			BacayRound r = t.Round as BacayRound;
			if (r == null || !r.Hands.ContainsKey(seat.Username)) return;
			// a player who leaves loses the bet (the host leaving pays each player's bet)
			string host = t.Host;
			foreach (string u in r.Hands.Keys.Where(u => u != seat.Username && (seat.Username == host || u == host)).ToList())
			{
				long pay = Math.Min(Bet(t, seat.Username == host ? u : seat.Username), t.Funds(seat.Account));
				t.Pay(seat.Account, -pay);
				t.Pay(t.SeatOf(u).Account, pay);
			}
			r.Hands.Remove(seat.Username);
			r.Up.Remove(seat.Username);
			if (r.Hands.Count < 2) Server.After(500, () => { if (t.Round == r) Finish(t, r); });
		}

		// 222 -> 33 {int [0, cards already up, my three cards]}.
		public override void Resume(Session s, Table t, Seat me)
		{
			BacayRound r = t.Round as BacayRound;
			if (r == null || !r.Hands.ContainsKey(me.Username)) return;
			CommonVectorValue v = new CommonVectorValue();
			v.lstIntValue.Add(0);
			v.lstIntValue.Add(r.Up[me.Username].Count);
			// the cards already up first, as the client turns up the first ones
			v.lstIntValue.AddRange(r.Up[me.Username].Concat(r.Hands[me.Username].Where(c => !r.Up[me.Username].Contains(c))).Select(x => (long)x));
			Server.Send(s, 222, v);
		}

		public override void FillPlayer(Table t, Seat s, GambPlayer p)
		{
			p.blind = s.Username == t.Host ? 0 : Bet(t, s.Username);
			BacayRound r = t.Round as BacayRound;
			if (r != null && r.Up.ContainsKey(s.Username)) p.bacayLstShowCard = new List<int>(r.Up[s.Username]);
		}
	}

	public partial class Server
	{
		// 200: turn cards up {int [cards]} -> 200 {str [user], int [cards]} to those seated (event 15).
		[Service(200)]
		void BacayFlip(Session s, CommonVectorValue req)
		{
			Table t = TableOf(s);
			if (t != null && t.Game is Bacay) ((Bacay)t.Game).FlipRequest(t, s.Account.Username, req.lstIntValue.Select(x => (int)x).ToList());
			if (t != null && t.Game is Chuong) ((Chuong)t.Game).Flip(t, s.Account.Username, req.lstIntValue.Select(x => (int)x).ToList());   // Chuong.cs
		}
	}
}
