// Stand-in for the game server: the Tien len and Sam rounds (deal, drop, skip, bao/bo sam, result, resume).
//
// HOW A ROUND IS DECIDED
// Cards travel as Tien len ids 0..51: rank = id / 4 (0 = "3" ... 11 = "A", 12 = "2"), suit = id % 4
// (0 spades, 1 clubs, 2 diamonds, 3 hearts). In Tien len a card's strength is its id; in Sam only its rank counts.
// Tien len deals 13 cards each, Sam 10. The first game at a table starts with the holder of the lowest card,
// later games with the last winner. Turns go round the seats 0, 9, 6, 3.
// A play is a single, a pair, a triple, four of a kind (tu quy), a straight of 3+ ranks without a 2 (sanh), or
// in Tien len 3+ consecutive pairs without a 2 (doi thong). It beats the cards on the table when it is the same
// kind and length with a stronger top card (Sam: a higher rank). Bombs (chat): four of a kind or 3 doi thong beat
// a single 2; four of a kind or 4 doi thong beat a pair of 2s; 4 doi thong beat four of a kind or 3 doi thong.
// Whoever leads a new trick must play; the others may skip and stay out of that trick. When all but the last
// player to drop have skipped, the trick is cleared and that player leads.
// A chopped 2 costs its owner 4 x blind per 2 (a chopped bomb 8 x blind), paid to the chopper at once.
// Sam: each player first says bao sam (2) or bo sam (1); bots always say bo. A player who says bao leads; if
// anyone else drops before the caller runs out, the caller pays 20 x blind to each other player and the game
// ends; if the caller runs out, each other player pays the caller 20 x blind.
// The game ends when the first player runs out of cards; that player wins what the others pay:
// blind per card left, x2 when the player never dropped (thua cong, bit 2), plus for cards left
// 4 x blind per 2 (thoi 2, bit 1), 8 x blind per four of a kind (thoi tu quy, bit 4), 6 x blind for
// 3 doi thong (bit 8), 10 x blind for 4 doi thong (bit 16); never more than the loser has.
// Tien len instant wins at the deal (the game ends at once, each other player pays 13 x blind): sanh rong
// (all ranks 3..A, code 1), 5 doi thong (2), 6 pairs (3), four 2s (4).
// A player who leaves during the game pays 13 x blind, shared by the others still playing; when one player is
// left, that player wins the game.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public class TienlenRound : TurnRound
	{
		public bool Sam, Choosing;
		public readonly Dictionary<string, List<int>> Hands = new Dictionary<string, List<int>>();
		public readonly List<string> Order = new List<string>();
		public readonly HashSet<string> Passed = new HashSet<string>(), Played = new HashSet<string>(), Chose = new HashSet<string>();
		public List<int> Trick = new List<int>();
		public string TrickOwner, SamCaller;
	}

	public class Tienlen : TableGame
	{
		public const int Single = 1, Pair = 2, Triple = 3, Quad = 4, Straight = 5, PairRun = 6;
		static readonly int[] TurnSeats = { 0, 9, 6, 3 };
		readonly Dictionary<Table, string> lastWinner = new Dictionary<Table, string>();

		public override string[] Codes
		{
			get { return new[] { "tienlenmn", "tienlenmndc", "tienlenmnnhatantat", "solotienlenmn", "solotienlenmndc", "viptienlenmn", "viptienlenmndc", "sam", "solosam", "vipsam" }; }
		}

		// ---- the rules ----

		// The kind of a play (0 = not a play). Cards are Tien len ids.
		public static int Kind(List<int> cards, bool sam)
		{
			List<int> c = cards.OrderBy(x => x).ToList();
			int n = c.Count;
			if (n == 0 || c.Distinct().Count() != n) return 0;
			List<int> ranks = c.Select(x => x / 4).ToList();
			if (ranks.All(r => r == ranks[0])) return n <= 4 ? n : 0;
			bool run = ranks.Last() < 12 && Enumerable.Range(1, n - 1).All(i => ranks[i] == ranks[i - 1] + 1);
			if (n >= 3 && run) return Straight;
			bool pairs = !sam && n >= 6 && n % 2 == 0 && ranks.Last() < 12
				&& Enumerable.Range(0, n / 2).All(i => ranks[2 * i] == ranks[2 * i + 1] && (i == 0 || ranks[2 * i] == ranks[2 * i - 1] + 1));
			return pairs ? PairRun : 0;
		}

		// Whether the play beats the cards on the table.
		public static bool Beats(List<int> table, List<int> play, bool sam)
		{
			int k = Kind(play, sam), tk = Kind(table, sam);
			if (k == 0) return false;
			if (table.Count == 0) return true;
			int top = play.Max(), ttop = table.Max();
			bool twos = table.All(x => x / 4 == 12);
			if (k == tk && play.Count == table.Count) return sam ? top / 4 > ttop / 4 : top > ttop;
			if (tk == Single && twos) return k == Quad || (k == PairRun && play.Count >= 6);
			if (tk == Pair && twos) return k == Quad || (k == PairRun && play.Count >= 8);
			if (tk == Quad || (tk == PairRun && table.Count == 6)) return k == PairRun && play.Count >= 8;
			return false;
		}

		static bool IsBomb(List<int> cards, bool sam)
		{
			int k = Kind(cards, sam);
			return k == Quad || k == PairRun;
		}

		// Longest run of consecutive pairs (no 2) and the number of four-of-a-kinds in a hand.
		static int LongestPairRun(List<int> hand)
		{
			int best = 0, cur = 0;
			for (int r = 0; r < 12; r++)
			{
				cur = hand.Count(x => x / 4 == r) >= 2 ? cur + 1 : 0;
				best = Math.Max(best, cur);
			}
			return best;
		}

		static int Quads(List<int> hand)
		{
			return hand.GroupBy(x => x / 4).Count(g => g.Count() == 4);
		}

		// Instant win code at the deal (0 none).
		public static int InstantWin(List<int> hand)
		{
			if (Enumerable.Range(0, 12).All(r => hand.Any(x => x / 4 == r))) return 1;
			if (LongestPairRun(hand) >= 5) return 2;
			if (hand.GroupBy(x => x / 4).Sum(g => g.Count() / 2) >= 6) return 3;
			if (hand.Count(x => x / 4 == 12) == 4) return 4;
			return 0;
		}

		// What a loser pays (in blinds) for the cards left, and the thoi bits.
		public static long Penalty(List<int> left, bool neverPlayed, bool sam, out int bits)
		{
			bits = 0;
			long units = left.Count * (neverPlayed ? 2 : 1);
			if (neverPlayed) bits |= 2;
			int twos = left.Count(x => x / 4 == 12);
			if (twos > 0) { bits |= 1; units += 4 * twos; }
			int quads = Quads(left);
			if (quads > 0) { bits |= 4; units += 8 * quads; }
			int run = sam ? 0 : LongestPairRun(left);
			if (run >= 4) { bits |= 16; units += 10; }
			else if (run == 3) { bits |= 8; units += 6; }
			return units;
		}

		// ---- the round ----

		public override void Start(Table t)
		{
			TienlenRound r = new TienlenRound { Sam = t.GameCode.Contains("sam") };
			t.Round = r;
			List<int> deck = Enumerable.Range(0, 52).OrderBy(x => Server.NextRandom(0, 1 << 30)).ToList();
			int size = r.Sam ? 10 : 13;
			foreach (int pos in TurnSeats)
			{
				Seat seat = t.SeatAt(pos);
				if (seat == null || !seat.InRound) continue;
				r.Order.Add(seat.Username);
				r.Hands[seat.Username] = deck.Take(size).OrderBy(x => x).ToList();
				deck.RemoveRange(0, size);
			}
			string first;
			if (!lastWinner.TryGetValue(t, out first) || !r.Order.Contains(first)) first = r.Order.OrderBy(u => r.Hands[u].Min()).First();
			r.Choosing = r.Sam;
			r.Turn = r.Sam ? null : first;
			r.TrickOwner = first;
			foreach (string u in r.Order)
			{
				CommonVectorValue v = new CommonVectorValue();
				v.lstIntValue.AddRange(r.Hands[u].Select(x => (long)x));
				v.lstStringValue.Add(first);
				Server.Push(u, 54, v);
			}
			string instant = r.Sam || !TableSettings.InstantWins ? null : r.Order.FirstOrDefault(u => InstantWin(r.Hands[u]) > 0);
			if (instant != null)
			{
				Server.After(500, () => { if (t.Round == r) Finish(t, r, instant, 13, InstantWin(r.Hands[instant])); });
				return;
			}
			ScheduleBots(t, r);
		}

		public override bool Request(Session s, Table t, Seat me, int service, byte[] body)
		{
			if (service != 57) return false;
			TienlenRound r = t.Round as TienlenRound;
			if (r == null || r.Turn != me.Username) throw new RefusedException("Chưa đến lượt của bạn");
			Drop(t, r, me.Username, Server.Decode<CommonVectorValue>(body).lstIntValue.Select(x => (int)x).ToList());
			return true;
		}

		void Drop(Table t, TienlenRound r, string user, List<int> cards)
		{
			List<int> hand = r.Hands[user];
			if (cards.Any(c => !hand.Contains(c)) || Kind(cards, r.Sam) == 0) throw new RefusedException("Bài đánh không hợp lệ");
			if (!Beats(r.Trick, cards, r.Sam)) throw new RefusedException("Bài của bạn không chặn được");
			bool samBroken = r.SamCaller != null && r.SamCaller != user;
			// a chopped 2 or bomb
			long chop = 0;
			string loser = r.TrickOwner;
			if (r.Trick.Count > 0 && IsBomb(cards, r.Sam) && (r.Trick.All(x => x / 4 == 12) || IsBomb(r.Trick, r.Sam)))
			{
				chop = Math.Min(t.Blind * (IsBomb(r.Trick, r.Sam) ? 8 : 4 * r.Trick.Count), t.Funds(t.SeatOf(loser).Account));
			}
			foreach (int c in cards) hand.Remove(c);
			r.Played.Add(user);
			r.Trick = cards;
			r.TrickOwner = user;
			r.NewTrick = false;
			r.Turn = hand.Count == 0 || samBroken ? null : Next(r, user);
			CommonVectorValue v = new CommonVectorValue();
			v.lstIntValue.AddRange(cards.Select(x => (long)x));
			v.lstStringValue.AddRange(new[] { user, r.Turn ?? "", "", chop > 0 ? "1" : "0", hand.Count.ToString() });
			if (chop > 0)
			{
				Account w = t.SeatOf(user).Account, l = t.SeatOf(loser).Account;
				t.Pay(l, -chop);
				t.Pay(w, chop);
				v.lstStringValue.AddRange(new[] { chop.ToString(), t.Funds(w).ToString(), loser, t.Funds(l).ToString(), chop.ToString() });
			}
			Server.Broadcast(t, 57, v);
			if (samBroken) Server.After(1000, () => { if (t.Round == r) SamResult(t, r, false); });
			else if (hand.Count == 0) Server.After(1000, () => { if (t.Round == r) { if (r.SamCaller == user) SamResult(t, r, true); else Finish(t, r, user, 0, 0); } });
			else ScheduleBots(t, r);
		}

		// The next player after this one who has not skipped the trick.
		static string Next(TienlenRound r, string user)
		{
			int i = r.Order.IndexOf(user);
			for (int k = 1; k <= r.Order.Count; k++)
			{
				string u = r.Order[((i < 0 ? 0 : i) + k) % r.Order.Count];
				if (!r.Passed.Contains(u)) return u;
			}
			return user;
		}

		public void SkipRequest(Table t, string user)
		{
			TienlenRound r = t.Round as TienlenRound;
			if (r == null || r.Turn != user) throw new RefusedException("Chưa đến lượt của bạn");
			Skip(t, r, user);
		}

		void Skip(Table t, TienlenRound r, string user)
		{
			if (r.Trick.Count == 0) throw new RefusedException("Bạn đang đi bài, không thể bỏ lượt");
			r.Passed.Add(user);
			string next = Next(r, user);
			r.NewTrick = next == r.TrickOwner;
			if (r.NewTrick)
			{
				r.Passed.Clear();
				r.Trick = new List<int>();
			}
			r.Turn = next;
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.AddRange(new[] { user, next });
			v.lstIntValue.Add(r.NewTrick ? 1 : 0);
			Server.Broadcast(t, 72, v);
			ScheduleBots(t, r);
		}

		public void SamChoiceRequest(Table t, string user, int choice)
		{
			TienlenRound r = t.Round as TienlenRound;
			if (r != null && r.Choosing && r.Order.Contains(user)) SamChoice(t, r, user, choice);
		}

		void SamChoice(Table t, TienlenRound r, string user, int choice)
		{
			if (!r.Chose.Add(user)) return;
			if (choice == 2 && r.SamCaller == null) r.SamCaller = user;
			string next = "";
			if (r.Chose.Count == r.Order.Count)
			{
				r.Choosing = false;
				r.Turn = next = r.SamCaller ?? r.TrickOwner;
			}
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.AddRange(new[] { user, next });
			v.lstIntValue.Add(choice);
			Server.Broadcast(t, 85, v);
			ScheduleBots(t, r);
		}

		// Bots, and players whose connection dropped, take the simplest legal step after a short pause.
		void ScheduleBots(Table t, TienlenRound r)
		{
			Server.After(700, () =>
			{
				if (t.Round != r) return;
				if (r.Choosing)
				{
					foreach (string u in r.Order.Where(u => !r.Chose.Contains(u) && !Server.Online(t.SeatOf(u))).ToList()) SamChoice(t, r, u, 1);
					return;
				}
				if (r.Turn == null || Server.Online(t.SeatOf(r.Turn))) return;
				List<int> play = BotPlay(r.Hands[r.Turn], r.Trick, r.Sam);
				if (play == null) Skip(t, r, r.Turn);
				else Drop(t, r, r.Turn, play);
			});
		}

		// The lowest single when leading; else the lowest single, pair or triple that beats the table, or null (skip).
		public static List<int> BotPlay(List<int> hand, List<int> trick, bool sam)
		{
			if (trick.Count == 0) return new List<int> { hand.Min() };
			int k = Kind(trick, sam);
			if (k > Triple) return null;
			foreach (IGrouping<int, int> g in hand.OrderBy(x => x).GroupBy(x => x / 4))
			{
				if (g.Count() < trick.Count) continue;
				List<int> play = g.Reverse().Take(trick.Count).ToList();
				if (k == Single) play = g.Where(x => Beats(trick, new List<int> { x }, sam)).Take(1).ToList();
				if (play.Count == trick.Count && Beats(trick, play, sam)) return play;
			}
			return null;
		}

		// ---- the end ----

		void Finish(Table t, TienlenRound r, string winner, long instantUnits, int bigWin)
		{
			GambResultResponse res = new GambResultResponse { hostPlayer = t.Host ?? "" };
			Account wa = t.SeatOf(winner).Account;
			long won = 0;
			foreach (string u in r.Order.Where(u => u != winner))
			{
				Account a = t.SeatOf(u).Account;
				int bits = 0;
				long units = instantUnits > 0 ? instantUnits : Penalty(r.Hands[u], !r.Played.Contains(u), r.Sam, out bits);
				long pay = Math.Min(units * t.Blind, t.Funds(a));
				t.Pay(a, -pay);
				won += pay;
				res.lstResult.Add(new GambPlayerResult { username = u, point = bits, money = -pay, balance = t.Funds(a), lstCardId = new List<int>(r.Hands[u]) });
			}
			t.Pay(wa, won);
			res.lstResult.Insert(0, new GambPlayerResult { username = winner, money = won, balance = t.Funds(wa), bigWinner = bigWin, lstCardId = new List<int>(r.Hands[winner]) });
			lastWinner[t] = winner;
			Server.EndRound(t, res);
		}

		void SamResult(Table t, TienlenRound r, bool success)
		{
			GambResultResponse res = new GambResultResponse { hostPlayer = t.Host ?? "" };
			Account caller = t.SeatOf(r.SamCaller).Account;
			long sum = 0;
			foreach (string u in r.Order.Where(u => u != r.SamCaller))
			{
				Account a = t.SeatOf(u).Account;
				long pay = Math.Min(20 * t.Blind, success ? t.Funds(a) : t.Funds(caller) - sum);
				t.Pay(a, success ? -pay : pay);
				sum += pay;
				res.lstResult.Add(new GambPlayerResult { username = u, money = success ? -pay : pay, balance = t.Funds(a), lstCardId = new List<int>(r.Hands[u]) });
			}
			t.Pay(caller, success ? sum : -sum);
			res.lstResult.Insert(0, new GambPlayerResult { username = r.SamCaller, money = success ? sum : -sum, balance = t.Funds(caller), lstCardId = new List<int>(r.Hands[r.SamCaller]) });
			lastWinner[t] = success ? r.SamCaller : r.TrickOwner;
			Server.EndRound(t, res);
		}

		public override void Left(Table t, Seat seat)
		{
			TienlenRound r = t.Round as TienlenRound;
			if (r == null || !r.Order.Contains(seat.Username)) return;
			string u = seat.Username;
			List<string> others = r.Order.Where(x => x != u).ToList();
			long pay = Math.Min(13 * t.Blind, t.Funds(seat.Account));
			t.Pay(seat.Account, -pay);
			foreach (string o in others) t.Pay(t.SeatOf(o).Account, pay / others.Count);
			int i = r.Order.IndexOf(u);
			r.Order.Remove(u);
			r.Passed.Remove(u);
			r.Chose.Remove(u);
			if (r.SamCaller == u) r.SamCaller = null;
			if (r.Turn == u)
			{
				r.Turn = r.Order[i % r.Order.Count];
				if (r.Passed.Contains(r.Turn)) r.Turn = Next(r, r.Turn);
			}
			if (r.TrickOwner == u || (r.Turn != null && r.Turn == r.TrickOwner))
			{
				r.Trick = new List<int>();
				r.Passed.Clear();
				r.NewTrick = true;
				r.TrickOwner = r.Turn ?? r.Order[i % r.Order.Count];
			}
			if (r.Choosing && r.Chose.Count == r.Order.Count)
			{
				r.Choosing = false;
				r.Turn = r.SamCaller ?? r.TrickOwner;
			}
			if (r.Order.Count == 1) Server.After(500, () => { if (t.Round == r) Finish(t, r, r.Order[0], 0, 0); });
			else ScheduleBots(t, r);
		}

		// 222 -> 33 {int [turn index into seats 0, 9, 6, 3 or -1, my cards..., -1, cards on the table...]}.
		public override void Resume(Session s, Table t, Seat me)
		{
			TienlenRound r = t.Round as TienlenRound;
			if (r == null) return;
			CommonVectorValue v = new CommonVectorValue();
			v.lstIntValue.Add(r.Turn == null ? -1 : Array.IndexOf(TurnSeats, t.SeatOf(r.Turn).Position));
			if (r.Hands.ContainsKey(me.Username)) v.lstIntValue.AddRange(r.Hands[me.Username].Select(x => (long)x));
			v.lstIntValue.Add(-1);
			v.lstIntValue.AddRange(r.Trick.Select(x => (long)x));
			Server.Send(s, 222, v);
		}

		public override void FillPlayer(Table t, Seat s, GambPlayer p)
		{
			TienlenRound r = t.Round as TienlenRound;
			if (r != null && r.Hands.ContainsKey(s.Username) && r.Order.Contains(s.Username)) p.tlNumCardLeft = r.Hands[s.Username].Count;
		}
	}

	public partial class Server
	{
		// 72: skip -> 72 {str [skipper, next], int [trick cleared]} to those seated (event 17).
		[Service(72)]
		void TienlenSkip(Session s)
		{
			Table t = TableOf(s);
			if (t != null && t.Game is Tienlen) Guard(s, () => ((Tienlen)t.Game).SkipRequest(t, s.Account.Username));
		}

		// 85: Sam, 2 bao sam / 1 bo sam -> 85 {str [user, next turn or ""], int [choice]} to those seated (event 263).
		[Service(85)]
		void SamChoose(Session s, CommonInt req)
		{
			Table t = TableOf(s);
			if (t != null && t.Game is Tienlen) ((Tienlen)t.Game).SamChoiceRequest(t, s.Account.Username, (int)req.value);
		}
	}
}
