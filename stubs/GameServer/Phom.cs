// Stand-in for the game server: Phỏm rounds (phom, vipphom, solophom) between clients and bots.
//
// Cards are the client's render ids: rank = id / 4 (A = 0 ... K = 12), suit = id % 4; a card is worth rank + 1 points.
// A phỏm is three or four cards of one rank, or three or more cards of one suit in a row (A only low).
// Deal: the first player (last round's winner, else the lowest card) gets 10 cards, the others 9; turns go through
// seats 0, 9, 6, 3. On a turn a player draws from the deck (55) or eats the last card dropped (56, two hand cards that
// make a phỏm with it, each eaten card in a different phỏm), then drops one card (57; an eaten card cannot be dropped,
// nor a card without which an eaten card is left out of every phỏm).
// The dropper of an eaten card pays the eater 1 blind, 4 blinds for the fourth (last) drop.
// After a player's fourth drop the server asks for the hạ (59): the phỏm laid down (58) must hold every eaten card;
// then, if a card of the hand fits a phỏm already laid down by another player, it asks for the gửi (64 -> 61).
// Ù (63): a player who holds 10 cards with at least 9 of them in phỏm wins at once: each other player pays 5 blinds,
// or the player whose card was just eaten pays for all of them (đền).
// When every player has laid down, the result: a player without a phỏm is "cháy"; the fewest leftover points wins
// (cháy players rank last); the 2nd pays the winner 1 blind, the 3rd 2, the 4th 3, a cháy player 4.
// A player who leaves during the round pays 4 blinds to those left; with one player left, that player wins.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public class PhomRound : TurnRound
	{
		public const int Draw = 55, Drop = 57, Ha = 58, Gui = 61;
		public int Stage;
		public readonly List<string> Order = new List<string>();
		public readonly Dictionary<string, List<int>> Hands = new Dictionary<string, List<int>>(), Drops = new Dictionary<string, List<int>>(),
			Eaten = new Dictionary<string, List<int>>();
		public readonly Dictionary<string, List<List<int>>> Phoms = new Dictionary<string, List<List<int>>>();
		public readonly Dictionary<string, int> DropCount = new Dictionary<string, int>();
		public readonly List<string> Laid = new List<string>();
		public List<int> Deck;
		public int LastDrop = -1;
		public string LastDropper, FedBy;
	}

	public class Phom : TableGame
	{
		public const int HeldSeconds = 10;
		static readonly int[] TurnSeats = { 0, 9, 6, 3 };
		readonly Dictionary<Table, string> lastWinner = new Dictionary<Table, string>();

		public override string[] Codes { get { return new[] { "phom", "vipphom", "solophom" }; } }

		// ---- the rules ----

		public static int Points(IEnumerable<int> cards) { return cards.Sum(c => c / 4 + 1); }

		public static bool IsPhom(List<int> cards)
		{
			if (cards.Count < 3 || cards.Distinct().Count() != cards.Count) return false;
			List<int> c = cards.OrderBy(x => x).ToList();
			if (c.All(x => x / 4 == c[0] / 4)) return c.Count <= 4;
			return Enumerable.Range(1, c.Count - 1).All(i => c[i] == c[i - 1] + 4);
		}

		// Every phỏm that can be made from these cards.
		static List<List<int>> Candidates(List<int> cards)
		{
			List<List<int>> list = new List<List<int>>();
			foreach (IGrouping<int, int> g in cards.GroupBy(x => x / 4))
			{
				List<int> same = g.ToList();
				if (same.Count == 4) list.Add(same);
				for (int skip = 0; same.Count >= 3 && skip < same.Count; skip++)
				{
					if (same.Count == 3 && skip > 0) break;
					list.Add(same.Where((x, i) => same.Count == 3 || i != skip).ToList());
				}
			}
			foreach (int c in cards)
			{
				List<int> run = new List<int> { c };
				while (cards.Contains(run.Last() + 4))
				{
					run.Add(run.Last() + 4);
					if (run.Count >= 3) list.Add(new List<int>(run));
				}
			}
			return list;
		}

		// The phỏm set with the fewest leftover points (then the most cards in phỏm) where each eaten card is in a
		// different phỏm; null when the eaten cards cannot all be placed.
		public static List<List<int>> BestPhoms(List<int> hand, List<int> eaten)
		{
			List<List<int>> cands = Candidates(hand).Where(p => p.Count(eaten.Contains) <= 1).ToList();
			List<List<int>> best = null, cur = new List<List<int>>();
			int bestPoints = int.MaxValue, bestUsed = -1;
			Search(hand, eaten, cands, 0, cur, ref best, ref bestPoints, ref bestUsed);
			return best;
		}

		static void Search(List<int> hand, List<int> eaten, List<List<int>> cands, int from, List<List<int>> cur,
			ref List<List<int>> best, ref int bestPoints, ref int bestUsed)
		{
			List<int> used = cur.SelectMany(x => x).ToList();
			if (eaten.All(used.Contains))
			{
				int points = Points(hand.Where(x => !used.Contains(x)));
				if (points < bestPoints || (points == bestPoints && used.Count > bestUsed))
				{
					best = cur.Select(x => new List<int>(x)).ToList();
					bestPoints = points;
					bestUsed = used.Count;
				}
			}
			for (int i = from; i < cands.Count; i++)
			{
				if (cands[i].Any(used.Contains)) continue;
				cur.Add(cands[i]);
				Search(hand, eaten, cands, i + 1, cur, ref best, ref bestPoints, ref bestUsed);
				cur.RemoveAt(cur.Count - 1);
			}
		}

		// Whether these phỏm, all from the hand and no card twice, hold each eaten card once per phỏm.
		public static bool ValidLaydown(List<List<int>> phoms, List<int> hand, List<int> eaten)
		{
			List<int> all = phoms.SelectMany(x => x).ToList();
			return phoms.All(IsPhom) && all.Distinct().Count() == all.Count && all.All(hand.Contains)
				&& eaten.All(all.Contains) && phoms.All(p => p.Count(eaten.Contains) <= 1);
		}

		// Whether a card extends a phỏm laid down.
		public static bool Fits(List<int> phom, int card)
		{
			if (phom.Contains(card)) return false;
			bool set = phom.All(x => x / 4 == phom[0] / 4);
			if (set) return card / 4 == phom[0] / 4;
			return card == phom.Min() - 4 || card == phom.Max() + 4;
		}

		// ---- the round ----

		public override void Start(Table t)
		{
			PhomRound r = new PhomRound();
			t.Round = r;
			r.Deck = Enumerable.Range(0, 52).OrderBy(x => Server.NextRandom(0, 1 << 30)).ToList();
			foreach (int pos in TurnSeats)
			{
				Seat seat = t.SeatAt(pos);
				if (seat != null && seat.InRound) r.Order.Add(seat.Username);
			}
			string first;
			if (!lastWinner.TryGetValue(t, out first) || !r.Order.Contains(first)) first = null;
			foreach (string u in r.Order)
			{
				r.Hands[u] = r.Deck.Take(9).ToList();
				r.Deck.RemoveRange(0, 9);
				r.Drops[u] = new List<int>();
				r.Eaten[u] = new List<int>();
				r.DropCount[u] = 0;
			}
			if (first == null) first = r.Order.OrderBy(u => r.Hands[u].Min()).First();
			r.Hands[first].Add(r.Deck[0]);
			r.Deck.RemoveAt(0);
			r.Turn = first;
			r.Stage = PhomRound.Drop;
			foreach (string u in r.Order)
			{
				CommonVectorValue v = new CommonVectorValue();
				v.lstIntValue.AddRange(r.Hands[u].Select(x => (long)x));
				v.lstStringValue.Add(first);
				Server.Push(u, 54, v);
			}
			Schedule(t, r);
		}

		PhomRound Check(Table t, string user, int stage)
		{
			PhomRound r = t.Round as PhomRound;
			if (r == null || r.Turn != user || (stage != 0 && r.Stage != stage)) throw new RefusedException("Chưa đến lượt của bạn");
			return r;
		}

		public override bool Request(Session s, Table t, Seat me, int service, byte[] body)
		{
			if (service != 57) return false;
			DropCard(t, Check(t, me.Username, PhomRound.Drop), me.Username, (int)Server.Decode<CommonInt>(body).value);
			return true;
		}

		public void Handle(Table t, string user, int service, byte[] body)
		{
			switch (service)
			{
				case 55: DrawCard(t, Check(t, user, PhomRound.Draw), user); break;
				case 56: Eat(t, Check(t, user, PhomRound.Draw), user, Server.Decode<CommonVectorValue>(body).lstIntValue.Select(x => (int)x).ToList()); break;
				case 58: Laydown(t, Check(t, user, PhomRound.Ha), user, Phoms(body)); break;
				case 61: Send(t, Check(t, user, PhomRound.Gui), user, Server.Decode<CommonVectorValue>(body).lstIntValue.Select(x => (int)x).ToList()); break;
				case 63: U(t, Check(t, user, PhomRound.Drop), user, Phoms(body)); break;
			}
		}

		static List<List<int>> Phoms(byte[] body)
		{
			return Server.Decode<PhomListBo>(body).listPhom.Select(p => p.lstIntValue.Select(x => (int)x).ToList()).ToList();
		}

		void DrawCard(Table t, PhomRound r, string user)
		{
			if (r.Deck.Count == 0) { Finish(t, r); return; }
			int card = r.Deck[0];
			r.Deck.RemoveAt(0);
			r.Hands[user].Add(card);
			r.Stage = PhomRound.Drop;
			r.FedBy = null;
			Server.Push(user, 55, new CommonVectorValue { lstIntValue = new List<long> { card }, lstStringValue = new List<string> { user } });
			Server.Broadcast(t, 55, new CommonVectorValue { lstStringValue = new List<string> { user } }, user);
			Schedule(t, r);
		}

		void Eat(Table t, PhomRound r, string user, List<int> two)
		{
			List<int> hand = r.Hands[user];
			if (r.LastDrop < 0 || r.LastDropper == user || two.Count != 2 || two.Any(c => !hand.Contains(c) || r.Eaten[user].Contains(c))
				|| !IsPhom(new List<int>(two) { r.LastDrop })
				|| BestPhoms(new List<int>(hand) { r.LastDrop }, new List<int>(r.Eaten[user]) { r.LastDrop }) == null)
				throw new RefusedException("Không thể ăn quân này");
			int card = r.LastDrop;
			string loser = r.LastDropper;
			r.Drops[loser].Remove(card);
			hand.Add(card);
			r.Eaten[user].Add(card);
			r.LastDrop = -1;
			r.Stage = PhomRound.Drop;
			r.FedBy = loser;
			Account la = t.SeatOf(loser).Account, wa = t.SeatOf(user).Account;
			long pay = Math.Min(t.Blind * (r.DropCount[loser] == 4 ? 4 : 1), t.Funds(la));
			t.Pay(la, -pay);
			t.Pay(wa, pay);
			CommonVectorValue v = new CommonVectorValue();
			v.lstIntValue.AddRange(new long[] { card, pay, t.Funds(wa), t.Funds(la), -1, pay });
			v.lstStringValue.AddRange(new[] { user, "", "" });
			Server.Broadcast(t, 56, v);
			Schedule(t, r);
		}

		void DropCard(Table t, PhomRound r, string user, int card)
		{
			List<int> hand = r.Hands[user];
			if (!hand.Contains(card)) throw new RefusedException("Bạn không có quân bài này");
			if (r.Eaten[user].Contains(card)) throw new RefusedException("Không được đánh quân đã ăn");
			if (BestPhoms(hand.Where(c => c != card).ToList(), r.Eaten[user]) == null) throw new RefusedException("Không được đánh quân nằm trong phỏm của quân đã ăn");
			hand.Remove(card);
			r.Drops[user].Add(card);
			r.DropCount[user]++;
			r.LastDrop = card;
			r.LastDropper = user;
			bool last = r.DropCount[user] == 4;
			string next = last ? user : Next(r, user);
			r.Turn = next;
			r.Stage = last ? PhomRound.Ha : PhomRound.Draw;
			Server.Broadcast(t, 57, new CommonVectorValue { lstIntValue = new List<long> { card }, lstStringValue = new List<string> { user, next } });
			if (last) Server.Push(user, 59, null);
			Schedule(t, r);
		}

		static string Next(PhomRound r, string user)
		{
			return r.Order[(r.Order.IndexOf(user) + 1) % r.Order.Count];
		}

		void Laydown(Table t, PhomRound r, string user, List<List<int>> phoms)
		{
			List<int> hand = r.Hands[user];
			if (!ValidLaydown(phoms, hand, r.Eaten[user])) throw new RefusedException("Phỏm hạ không hợp lệ");
			foreach (int c in phoms.SelectMany(x => x)) hand.Remove(c);
			r.Phoms[user] = phoms.Select(p => p.OrderBy(x => x).ToList()).ToList();
			r.Laid.Add(user);
			bool canSend = phoms.Count > 0 && hand.Any(c => Targets(r, user).Any(p => Fits(p.Value, c)));
			PhomListBo bo = new PhomListBo { userHa = user, turn = canSend ? "" : AfterLaydown(r, user) };
			foreach (List<int> p in phoms) bo.listPhom.Add(new CommonVectorValue { lstIntValue = p.Select(x => (long)x).ToList() });
			Server.Broadcast(t, 58, bo);
			if (canSend)
			{
				r.Stage = PhomRound.Gui;
				Server.Push(user, 64, null);
			}
			Moved(t, r);
		}

		// The phỏm laid down by the others, with their owner.
		static IEnumerable<KeyValuePair<string, List<int>>> Targets(PhomRound r, string user)
		{
			return r.Phoms.Where(x => x.Key != user).SelectMany(x => x.Value.Select(p => new KeyValuePair<string, List<int>>(x.Key, p)));
		}

		// Next turn after a player has laid down (and sent), or "" when all have.
		static string AfterLaydown(PhomRound r, string user)
		{
			r.Stage = r.Laid.Count == r.Order.Count ? 0 : PhomRound.Draw;
			if (r.Stage == 0) return "";
			r.Turn = Next(r, user);
			return r.Turn;
		}

		void Send(Table t, PhomRound r, string user, List<int> cards)
		{
			List<int> hand = r.Hands[user];
			PhomSendCardResponse resp = new PhomSendCardResponse { username = user };
			List<int> left = cards.Distinct().OrderBy(x => x).ToList();
			if (left.Any(c => !hand.Contains(c))) throw new RefusedException("Bạn không có quân bài này");
			Dictionary<List<int>, string> placed = new Dictionary<List<int>, string>();
			bool moved = true;
			while (left.Count > 0 && moved)
			{
				moved = false;
				foreach (int c in left.ToList())
				{
					KeyValuePair<string, List<int>> target = Targets(r, user).FirstOrDefault(p => Fits(p.Value, c));
					if (target.Value == null) continue;
					target.Value.Add(c);
					target.Value.Sort();
					hand.Remove(c);
					left.Remove(c);
					PhomSendCard sc = resp.lstSendCard.FirstOrDefault(x => x.toUser == target.Key);
					if (sc == null) resp.lstSendCard.Add(sc = new PhomSendCard { toUser = target.Key });
					sc.lstCardId.Add(c);
					moved = true;
				}
			}
			if (left.Count > 0)
			{
				// undo: the cards did not all fit
				foreach (PhomSendCard sc in resp.lstSendCard) foreach (int c in sc.lstCardId) { foreach (List<int> p in r.Phoms[sc.toUser]) p.Remove(c); hand.Add(c); }
				throw new RefusedException("Không gửi được quân này");
			}
			resp.turn = AfterLaydown(r, user);
			Server.Broadcast(t, 61, resp);
			Moved(t, r);
		}

		// After a hạ or gửi: ends the round when all have laid down, else lets the bots move.
		void Moved(Table t, PhomRound r)
		{
			if (r.Stage == 0) Server.After(1000, () => { if (t.Round == r) Finish(t, r); });
			else Schedule(t, r);
		}

		void U(Table t, PhomRound r, string user, List<List<int>> phoms)
		{
			List<int> hand = r.Hands[user];
			if (r.Laid.Contains(user) || hand.Count < 10 || !ValidLaydown(phoms, hand, r.Eaten[user]) || phoms.Sum(p => p.Count) < 9)
				throw new RefusedException("Bạn chưa ù");
			// each other player pays 5 blinds, or the one who fed the last eaten card pays for all (đền)
			string payer = r.FedBy != null && r.Order.Contains(r.FedBy) ? r.FedBy : null;
			Dictionary<string, long> lost = r.Order.Where(u => u != user).ToDictionary(u => u, u => 0L);
			foreach (string u in lost.Keys.ToList())
			{
				string p = payer ?? u;
				long pay = Math.Min(5 * t.Blind, t.Funds(t.SeatOf(p).Account) - lost[p]);
				lost[p] += pay;
			}
			Account wa = t.SeatOf(user).Account;
			t.Pay(wa, lost.Values.Sum());
			GambResultResponse res = new GambResultResponse { hostPlayer = t.Host ?? "" };
			res.lstResult.Add(new GambPlayerResult { username = user, money = lost.Values.Sum(), bigWinner = 2, lstCardId = new List<int>(hand) });
			foreach (string u in lost.Keys)
			{
				Account a = t.SeatOf(u).Account;
				t.Pay(a, -lost[u]);
				res.lstResult.Add(new GambPlayerResult { username = u, money = -lost[u], balance = t.Funds(a), bigWinner = u == payer ? 1 : 0, point = Points(r.Hands[u]), lstCardId = new List<int>(r.Hands[u]) });
			}
			res.lstResult[0].balance = t.Funds(wa);
			lastWinner[t] = user;
			Server.EndRound(t, res);
		}

		void Finish(Table t, PhomRound r)
		{
			foreach (string u in r.Order.Where(u => !r.Phoms.ContainsKey(u)))
			{
				List<List<int>> best = BestPhoms(r.Hands[u], r.Eaten[u]) ?? new List<List<int>>();
				foreach (int c in best.SelectMany(x => x)) r.Hands[u].Remove(c);
				r.Phoms[u] = best;
			}
			List<string> rank = r.Order.OrderBy(u => r.Phoms[u].Count == 0 ? 1 : 0).ThenBy(u => Points(r.Hands[u])).ThenBy(u => r.Laid.IndexOf(u) < 0 ? 99 : r.Laid.IndexOf(u)).ToList();
			string winner = rank[0];
			Account wa = t.SeatOf(winner).Account;
			GambResultResponse res = new GambResultResponse { hostPlayer = t.Host ?? "" };
			long won = 0;
			for (int i = 1; i < rank.Count; i++)
			{
				string u = rank[i];
				Account a = t.SeatOf(u).Account;
				bool burnt = r.Phoms[u].Count == 0;
				long pay = Math.Min(t.Blind * (burnt ? 4 : i), t.Funds(a));
				t.Pay(a, -pay);
				won += pay;
				res.lstResult.Add(new GambPlayerResult { username = u, money = -pay, balance = t.Funds(a), point = burnt ? 1000 : Points(r.Hands[u]), lstCardId = new List<int>(r.Hands[u]) });
			}
			t.Pay(wa, won);
			res.lstResult.Insert(0, new GambPlayerResult { username = winner, money = won, balance = t.Funds(wa), point = r.Phoms[winner].Count == 0 ? 1000 : Points(r.Hands[winner]), lstCardId = new List<int>(r.Hands[winner]) });
			lastWinner[t] = winner;
			Server.EndRound(t, res);
		}

		public override void Left(Table t, Seat seat)
		{
			PhomRound r = t.Round as PhomRound;
			string u = seat.Username;
			if (r == null || !r.Order.Contains(u)) return;
			List<string> others = r.Order.Where(x => x != u).ToList();
			long pay = Math.Min(4 * t.Blind, t.Funds(seat.Account));
			t.Pay(seat.Account, -pay);
			foreach (string o in others) t.Pay(t.SeatOf(o).Account, pay / others.Count);
			if (r.Turn == u)
			{
				r.Turn = Next(r, u);
				r.Stage = r.Laid.Contains(r.Turn) ? PhomRound.Ha : PhomRound.Draw;
			}
			r.Order.Remove(u);
			r.Laid.Remove(u);
			r.Phoms.Remove(u);
			if (r.LastDropper == u) r.LastDrop = -1;
			if (r.Order.Count == 1) Server.After(500, () => { if (t.Round == r) Finish(t, r); });
			else if (r.Laid.Count == r.Order.Count) Server.After(500, () => { if (t.Round == r) Finish(t, r); });
			else Schedule(t, r);
		}

		// ---- bots (and, after HeldSeconds, players whose connection dropped): draw, drop the highest card outside the best phỏm, lay down the
		// best phỏm, send every card that fits ----

		void Schedule(Table t, PhomRound r)
		{
			Seat seat = r.Turn == null ? null : t.SeatOf(r.Turn);
			Server.After(seat == null || seat.Bot ? 500 : HeldSeconds * 1000, () =>
			{
				if (t.Round != r || r.Turn == null || Server.Online(t.SeatOf(r.Turn))) return;
				string u = r.Turn;
				List<int> hand = r.Hands[u];
				switch (r.Stage)
				{
					case PhomRound.Draw: DrawCard(t, r, u); break;
					case PhomRound.Drop:
						List<List<int>> best = BestPhoms(hand, r.Eaten[u]) ?? new List<List<int>>();
						List<int> free = hand.Where(c => !best.Any(p => p.Contains(c))).ToList();
						if (free.Count == 0) free = hand.Where(c => !r.Eaten[u].Contains(c) && BestPhoms(hand.Where(x => x != c).ToList(), r.Eaten[u]) != null).ToList();
						if (free.Count == 0) free = hand.Where(c => !r.Eaten[u].Contains(c)).ToList();
						DropCard(t, r, u, free.OrderByDescending(c => c / 4).First());
						break;
					case PhomRound.Ha: Laydown(t, r, u, BestPhoms(hand, r.Eaten[u]) ?? new List<List<int>>()); break;
					case PhomRound.Gui: Send(t, r, u, hand.Where(c => Targets(r, u).Any(p => Fits(p.Value, c))).ToList()); break;
				}
			});
		}

		// 222 -> 33 {int [turn index into seats 0, 9, 6, 3 or -1, my stage, -1, hand..., -1, my drops..., -1, eaten..., -2,
		// phỏm laid down separated by -2], str [last card dropped]}.
		public override void Resume(Session s, Table t, Seat me)
		{
			PhomRound r = t.Round as PhomRound;
			if (r == null || !r.Order.Contains(me.Username)) return;
			string u = me.Username;
			CommonVectorValue v = new CommonVectorValue();
			v.lstIntValue.Add(r.Turn == null ? -1 : Array.IndexOf(TurnSeats, t.SeatOf(r.Turn).Position));
			if (r.Turn == u) v.lstIntValue.Add(r.Stage);
			v.lstIntValue.Add(-1);
			v.lstIntValue.AddRange(r.Hands[u].Select(x => (long)x));
			v.lstIntValue.Add(-1);
			v.lstIntValue.AddRange(r.Drops[u].Select(x => (long)x));
			v.lstIntValue.Add(-1);
			v.lstIntValue.AddRange(r.Eaten[u].Select(x => (long)x));
			if (r.Phoms.ContainsKey(u)) foreach (List<int> p in r.Phoms[u]) { v.lstIntValue.Add(-2); v.lstIntValue.AddRange(p.Select(x => (long)x)); }
			else v.lstIntValue.Add(-2);
			v.lstStringValue.Add(r.LastDrop.ToString());
			Server.Send(s, 222, v);
		}

		// An Ù (bigWinner bit 2) is a ticker line: 6 in Xu, 7 in Vàng.
		public override int TickerType(Table t, GambPlayerResult r) { return (r.bigWinner & 2) != 0 ? (t.Vip ? 7 : 6) : -1; }

		public override void FillPlayer(Table t, Seat s, GambPlayer p)
		{
			PhomRound r = t.Round as PhomRound;
			if (r == null || !r.Order.Contains(s.Username)) return;
			p.phomLstPlayCard = new List<int>(r.Drops[s.Username]);
			p.phomLstStealCard = new List<int>(r.Eaten[s.Username]);
			List<List<int>> phoms;
			if (r.Phoms.TryGetValue(s.Username, out phoms)) p.bacayLstShowCard = phoms.SelectMany(x => x.Concat(new[] { -1 })).ToList();
		}
	}

	public partial class Server
	{
		// 55 draw, 56 eat {int [two hand cards]}, 58 hạ PhomListBo, 61 gửi {int [cards]} (empty: no gửi), 63 ù PhomListBo.
		// Replies to those seated: 55 {int [card] (the drawer only), str [drawer]} (event 19); 56 {int [card, paid,
		// eater's balance, dropper's balance, -1, paid], str [eater, "", ""]} (event 20); 58 PhomListBo {userHa, turn}
		// (event 22); 61 PhomSendCardResponse (event 24); 63 ends the round (62). 57 (drop) -> {int [card], str [dropper,
		// next]} (event 18); the fourth drop keeps the turn and asks the dropper for the hạ (59, event 21); gửi asked by 64
		// (event 23).
		[Service(55)] void PhomDraw(Session s) { PhomService(s, 55, null); }
		[Service(56)] void PhomEat(Session s, byte[] body) { PhomService(s, 56, body); }
		[Service(58)] void PhomLaydown(Session s, byte[] body) { PhomService(s, 58, body); }
		[Service(61)] void PhomSend(Session s, byte[] body) { PhomService(s, 61, body); }
		[Service(63)] void PhomU(Session s, byte[] body) { PhomService(s, 63, body); }

		void PhomService(Session s, int service, byte[] body)
		{
			Table t = TableOf(s);
			if (t != null && t.Game is Phom) Guard(s, () => ((Phom)t.Game).Handle(t, s.Account.Username, service, body ?? new byte[0]));
		}
	}
}
