// Stand-in for the game server: Mậu binh rounds (bing, vipbing) between clients and bots.
//
// Each player gets 13 cards (render ids: rank = id / 4, A = 0 ... K = 12) and arranges them in three chi: chi 1 (5
// cards), chi 2 (5) and chi 3 (3); "xếp xong" / "xếp lại" (98) send the arrangement, chi 1 first. Bots arrange at once
// (the best 5 cards for chi 1, the best 5 of the rest for chi 2). The chi are compared when everyone is done, or 60 s
// after the deal (a player who sent nothing keeps the order dealt, read as the client reads it).
// A chi's kind is the client's own MaubinhChiChecker.checkChi (0 thùng phá sảnh ... 8 mậu thầu, lower is better);
// equal kinds go by rank counts, then ranks (A high; A-2-3-4-5 is the lowest sảnh). A hand is "binh lủng" when chi 1
// is below chi 2 or chi 2 below chi 3: it loses every chi to every other hand that is not lủng.
// Chi by chi each pair of players settles 1 blind; a player who wins all three chi against another is paid 3 more
// (sập 3 chi: the loser's result point is 22; winning so against every other player is "ăn sập cả làng", 23).
// A 13-card special hand at the deal (rồng cuốn, sảnh rồng, năm đôi một sám, lục phế bôn) wins at once (97):
// every other player pays it 6 blinds.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public class MaubinhRound
	{
		public readonly List<string> Order = new List<string>();
		public readonly Dictionary<string, List<int>> Dealt = new Dictionary<string, List<int>>(), Arranged = new Dictionary<string, List<int>>();
		public readonly HashSet<string> Done = new HashSet<string>();
		public bool Comparing;
	}

	public class Maubinh : TableGame
	{
		public const int ArrangeSeconds = 60, ChiSeconds = 3;
		static readonly int[] TurnSeats = { 0, 9, 6, 3 };

		public override string[] Codes { get { return new[] { "bing", "vipbing" }; } }

		// ---- the rules ----

		// A chi's strength: higher is better.
		public static long Strength(List<int> chi)
		{
			int kind = MaubinhChiChecker.checkChi(new List<int>(chi));
			List<int> ranks = chi.Select(c => c / 4 == 0 ? 13 : c / 4).ToList();
			if ((kind == MaubinhChiChecker.BINH_SANH || kind == MaubinhChiChecker.BINH_THUNG_PHA_SANH) && ranks.Contains(13) && ranks.Contains(1)) ranks = ranks.Select(x => x == 13 ? 0 : x).ToList();
			long v = 9 - kind;
			foreach (IGrouping<int, int> g in ranks.GroupBy(x => x).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key))
				for (int i = 0; i < g.Count(); i++) v = v * 14 + g.Key;
			for (int i = chi.Count; i < 5; i++) v *= 14;
			return v;
		}

		// Chi 1, 2, 3 of an arrangement (chi 1 first).
		public static List<int>[] Chis(List<int> cards)
		{
			return new[] { cards.Take(5).ToList(), cards.Skip(5).Take(5).ToList(), cards.Skip(10).Take(3).ToList() };
		}

		public static bool Lung(List<int> cards)
		{
			List<int>[] c = Chis(cards);
			return Strength(c[0]) < Strength(c[1]) || Strength(c[1]) < Strength(c[2]);
		}

		// The special 13-card hand (the client's BINH_* code), or -1.
		public static int Special(List<int> cards)
		{
			int ranks = cards.Select(c => c / 4).Distinct().Count();
			if (ranks == 13) return cards.All(c => c % 4 == cards[0] % 4) ? MaubinhChiChecker.BINH_RONG_CUON : MaubinhChiChecker.BINH_SANH_RONG;
			List<int> counts = cards.GroupBy(c => c / 4).Select(g => g.Count()).ToList();
			if (counts.Count(n => n == 2) == 5 && counts.Count(n => n == 3) == 1) return MaubinhChiChecker.BINH_NAM_DOI_MOT_SAM;
			if (counts.Sum(n => n / 2) == 6) return MaubinhChiChecker.BINH_LUC_PHE_BON;
			return -1;
		}

		// A bot's arrangement: the best 5 for chi 1, the best 5 of the rest for chi 2.
		public static List<int> Arrange(List<int> cards)
		{
			List<int> chi1 = Best5(cards);
			List<int> rest = cards.Where(c => !chi1.Contains(c)).ToList();
			List<int> chi2 = Best5(rest);
			return chi1.Concat(chi2).Concat(rest.Where(c => !chi2.Contains(c))).ToList();
		}

		static List<int> Best5(List<int> cards)
		{
			List<int> best = null;
			long top = -1;
			int n = cards.Count;
			for (int mask = 0; mask < 1 << n; mask++)
			{
				if (System.Numerics.BitOperations.PopCount((uint)mask) != 5) continue;
				List<int> pick = Enumerable.Range(0, n).Where(i => (mask & (1 << i)) != 0).Select(i => cards[i]).ToList();
				long s = Strength(pick);
				if (s > top) { top = s; best = pick; }
			}
			return best;
		}

		// ---- the round ----

		public override void Start(Table t)
		{
			MaubinhRound r = new MaubinhRound();
			t.Round = r;
			List<int> deck = Enumerable.Range(0, 52).OrderBy(x => Server.NextRandom(0, 1 << 30)).ToList();
			foreach (int pos in TurnSeats)
			{
				Seat s = t.SeatAt(pos);
				if (s == null || !s.InRound) continue;
				r.Order.Add(s.Username);
				r.Dealt[s.Username] = deck.Take(13).ToList();
				deck.RemoveRange(0, 13);
				Server.Push(s.Username, 54, new CommonVectorValue { lstIntValue = r.Dealt[s.Username].Select(x => (long)x).ToList() });
			}
			string special = r.Order.FirstOrDefault(u => Special(r.Dealt[u]) >= 0);
			if (special != null)
			{
				Server.After(1500, () => { if (t.Round == r) SpecialWin(t, r, special); });
				return;
			}
			Server.After(1000, () =>
			{
				if (t.Round != r) return;
				foreach (string u in r.Order.Where(u => !Server.Online(t.SeatOf(u)))) SetArranged(t, r, u, Arrange(r.Dealt[u]), true);
			});
			Server.After(ArrangeSeconds * 1000, () => { if (t.Round == r && !r.Comparing) Compare(t, r); });
		}

		public void ArrangeRequest(Table t, string user, List<int> req)
		{
			MaubinhRound r = t.Round as MaubinhRound;
			if (r == null || r.Comparing || !r.Dealt.ContainsKey(user) || req.Count != 14) return;
			List<int> cards = req.Skip(1).ToList();
			if (cards.Distinct().Count() != 13 || cards.Any(c => !r.Dealt[user].Contains(c))) throw new RefusedException("Bài xếp không hợp lệ");
			SetArranged(t, r, user, cards, req[0] == 1);
		}

		void SetArranged(Table t, MaubinhRound r, string user, List<int> cards, bool done)
		{
			r.Arranged[user] = cards;
			if (done) r.Done.Add(user); else r.Done.Remove(user);
			Server.Broadcast(t, 98, new CommonVectorValue { lstStringValue = new List<string> { user }, lstIntValue = new List<long> { done ? 1 : 0 } });
			if (r.Done.Count == r.Order.Count) { r.Comparing = true; Server.After(1000, () => { if (t.Round == r) Compare(t, r); }); }
		}

		// As the client reads a hand it has not arranged: the cards in reverse order.
		List<int> Hand(MaubinhRound r, string u)
		{
			List<int> h;
			if (r.Arranged.TryGetValue(u, out h)) return h;
			h = new List<int>(r.Dealt[u]);
			h.Reverse();
			return h;
		}

		void Compare(Table t, MaubinhRound r)
		{
			r.Comparing = true;
			Dictionary<string, long> net = r.Order.ToDictionary(u => u, u => 0L);
			Dictionary<string, int> point = r.Order.ToDictionary(u => u, u => 0);
			Dictionary<string, bool> lung = r.Order.ToDictionary(u => u, u => Lung(Hand(r, u)));
			int[,] wins = new int[r.Order.Count, r.Order.Count];
			for (int chi = 0; chi < 3; chi++)
			{
				CommonVectorValue v = new CommonVectorValue();
				foreach (string u in r.Order)
				{
					List<int> cards = Chis(Hand(r, u))[chi];
					long diff = 0;
					for (int j = 0; j < r.Order.Count; j++)
					{
						string o = r.Order[j];
						if (o == u) continue;
						int c = Beat(Hand(r, u), lung[u], Hand(r, o), lung[o], chi);
						diff += c * t.Blind;
						if (c > 0) wins[r.Order.IndexOf(u), j]++;
					}
					net[u] += diff;
					v.lstIntValue.AddRange(cards.Select(x => (long)x));
					v.lstStringValue.AddRange(new[] { u, (lung[u] ? MaubinhChiChecker.BINH_BINH_LUNG : MaubinhChiChecker.checkChi(new List<int>(cards))).ToString(), "", diff.ToString() });
				}
				Server.After(chi * ChiSeconds * 1000, () => { if (t.Round == r) Server.Broadcast(t, 99, v); });
			}
			// sập 3 chi: 3 more blinds
			for (int i = 0; i < r.Order.Count; i++)
			{
				int swept = 0;
				for (int j = 0; j < r.Order.Count; j++)
				{
					if (wins[i, j] < 3) continue;
					swept++;
					net[r.Order[i]] += 3 * t.Blind;
					net[r.Order[j]] -= 3 * t.Blind;
					point[r.Order[j]] = MaubinhChiChecker.BINH_SAP_BA_CHI;
				}
				if (swept >= 2 && swept == r.Order.Count - 1) point[r.Order[i]] = MaubinhChiChecker.BINH_AN_SAP_CA_LANG;
			}
			Server.After(3 * ChiSeconds * 1000, () => { if (t.Round == r) Settle(t, r, net, point); });
		}

		// +1 when a's chi beats b's, -1 when it loses, 0 for a tie.
		static int Beat(List<int> a, bool lungA, List<int> b, bool lungB, int chi)
		{
			if (lungA != lungB) return lungA ? -1 : 1;
			if (lungA) return 0;
			return Math.Sign(Strength(Chis(a)[chi]) - Strength(Chis(b)[chi]));
		}

		// Pays what each one won or lost (a loser pays no more than the funds: the winners share it).
		void Settle(Table t, MaubinhRound r, Dictionary<string, long> net, Dictionary<string, int> point)
		{
			r.Order.RemoveAll(u => t.SeatOf(u) == null);   // left while the chi were compared (and paid then)
			foreach (string u in r.Order.Where(u => net[u] < 0).ToList())
			{
				long can = t.Funds(t.SeatOf(u).Account);
				if (-net[u] <= can) continue;
				long cut = -net[u] - can;
				net[u] = -can;
				List<string> winners = r.Order.Where(x => net[x] > 0).ToList();
				foreach (string w in winners) net[w] -= cut / winners.Count;
			}
			GambResultResponse res = new GambResultResponse { hostPlayer = t.Host ?? "" };
			foreach (string u in r.Order)
			{
				Account a = t.SeatOf(u).Account;
				t.Pay(a, net[u]);
				res.lstResult.Add(new GambPlayerResult { username = u, money = net[u], balance = t.Funds(a), point = point[u], lstCardId = Hand(r, u) });
			}
			Server.EndRound(t, res);
		}

		void SpecialWin(Table t, MaubinhRound r, string winner)
		{
			r.Comparing = true;
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.AddRange(new[] { winner, Special(r.Dealt[winner]).ToString() });
			v.lstIntValue.AddRange(r.Dealt[winner].Select(x => (long)x));
			Server.Broadcast(t, 97, v);
			Dictionary<string, long> net = r.Order.ToDictionary(u => u, u => u == winner ? 0L : -6 * t.Blind);
			net[winner] = 6 * t.Blind * (r.Order.Count - 1);
			Server.After(2000, () => { if (t.Round == r) Settle(t, r, net, r.Order.ToDictionary(u => u, u => 0)); });
		}

		// A player who leaves pays 6 blinds, shared by the others; the round goes on without the hand.
		public override void Left(Table t, Seat seat)
		{
			MaubinhRound r = t.Round as MaubinhRound;
			string u = seat.Username;
			if (r == null || !r.Order.Contains(u)) return;
			List<string> others = r.Order.Where(x => x != u).ToList();
			long pay = Math.Min(6 * t.Blind, t.Funds(seat.Account));
			t.Pay(seat.Account, -pay);
			foreach (string o in others) t.Pay(t.SeatOf(o).Account, pay / others.Count);
			if (r.Comparing) return;   // the comparison already sent keeps the hand
			r.Order.Remove(u);
			r.Done.Remove(u);
			if (r.Order.Count < 2) Settle(t, r, r.Order.ToDictionary(x => x, x => 0L), r.Order.ToDictionary(x => x, x => 0));
			else if (r.Done.Count == r.Order.Count) { r.Comparing = true; Server.After(1000, () => { if (t.Round == r) Compare(t, r); }); }
		}
	}

	public partial class Server
	{
		// 98: {int [1 done / 0 arranging again, 13 cards chi 1 first]} -> 98 {str [user], int [flag]} to those seated
		// (event 261); then chi 1, 2, 3 compared, 99 {int [each player's chi cards], str [user, kind, "", money] per
		// player} (event 262), a 97 for a special hand (event 263), and the result (62).
		[Service(98)]
		void BinhArrange(Session s, CommonVectorValue req)
		{
			Table t = TableOf(s);
			if (t != null && t.Game is Maubinh) Guard(s, () => ((Maubinh)t.Game).ArrangeRequest(t, s.Account.Username, req.lstIntValue.Select(x => (int)x).ToList()));
		}
	}
}
