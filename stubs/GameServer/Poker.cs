// Stand-in for the game server: Texas hold'em (poker, vippoker).
//
// HOW A HAND IS DECIDED
// Joining a table only watches it; a player sits by buying in (500: buy-in, seat, auto re-buy) with blind x 20 up
// to blind x 400 (at most the balance), taken from the balance into a stack; standing up (501) or leaving gives
// the stack back (a hand in play is folded first). Bots sit with blind x 100 and always check, or else call.
// A hand starts 3 s after at least two seated players have chips: the button moves one seat on, small blind =
// table blind, big blind = 2 x table blind (heads-up the button is the small blind), two hole cards each, then
// betting rounds before the flop (3 cards), turn and river. Amounts sent with bet (508) and raise (509) are the
// chips added; a raise adds at least the call plus the last raise (or the big blind); anything short of that
// is raised to it, or is all-in when the stack is shorter. A player who does not act within TurnSeconds checks or
// folds. Chips go to pots by all-in levels (side pots); each pot goes to the best five-card hand among the
// players still in it who put in that much (ties split, odd chip to the first seat after the button).
// Hands rank high card, pair, two pairs, trips, straight (A-2-3-4-5 lowest), flush, full house, four of a kind,
// straight flush, royal flush; then by the ranks that make the hand, then kickers. Cards are ids rank*4+suit with
// rank 0 = ace ... 12 = king. A stack at 0 re-buys the last buy-in when auto re-buy is on and the balance allows
// (516), else stands up.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public static class PokerSettings
	{
		public static int TurnSeconds = 30, BotSeconds = 1, NextHandSeconds = 3, PauseSeconds = 12;   // pause: after a hand, while the clients show it
		public const int Observer = 100;   // positions from here on are watchers, not seats
	}

	public class PokerHand
	{
		public List<string> Players = new List<string>();
		public Dictionary<string, List<int>> Hole = new Dictionary<string, List<int>>();
		public List<int> Deck = new List<int>(), Board = new List<int>();
		public Dictionary<string, long> Street = new Dictionary<string, long>(), Total = new Dictionary<string, long>();
		public HashSet<string> Folded = new HashSet<string>(), AllIn = new HashSet<string>(), Acted = new HashSet<string>();
		public long CurrentBet, RaiseSize;
		public string Turn;
		public int Id;
	}

	public class PokerTable
	{
		public Dictionary<string, long> Stack = new Dictionary<string, long>(), LastBuyIn = new Dictionary<string, long>();
		public HashSet<string> AutoRebuy = new HashSet<string>();
		public PokerHand Hand;
		public int Dealer = -1, HandCount;
		public bool Scheduled;
	}

	public class Poker : TableGame
	{
		readonly Dictionary<Table, PokerTable> tables = new Dictionary<Table, PokerTable>();

		public override string[] Codes { get { return new[] { "poker", "vippoker" }; } }

		public virtual int SeatCount { get { return 9; } }

		public PokerTable Of(Table t)
		{
			PokerTable p;
			if (!tables.TryGetValue(t, out p)) tables[t] = p = new PokerTable();
			return p;
		}

		public override int[] Positions(string code)
		{
			return Enumerable.Range(PokerSettings.Observer, SeatCount).Concat(Enumerable.Range(0, SeatCount)).ToArray();
		}

		public override void Start(Table t) { throw new RefusedException("Ván chơi tự bắt đầu"); }

		long Blind(Table t) { return t.Blind; }

		public override void FillPlayer(Table t, Seat s, GambPlayer p)
		{
			PokerTable pt = Of(t);
			long stack;
			pt.Stack.TryGetValue(s.Username, out stack);
			p.pokerMoney = stack;
			long street = 0;
			if (pt.Hand != null) pt.Hand.Street.TryGetValue(s.Username, out street);
			p.pokerPotMoney = street;
			p.isPlaying = pt.Hand != null && pt.Hand.Players.Contains(s.Username) && !pt.Hand.Folded.Contains(s.Username) ? 1 : 0;
			p.isHost = 0;
		}

		// Watchers are not listed; bots waiting to watch sit down first.
		public override void FillJoin(Table t, JoinTableResponse r)
		{
			PokerTable pt = Of(t);
			foreach (Seat bot in t.Seats.Where(x => x.Bot && x.Position >= PokerSettings.Observer).ToList())
			{
				int free = Enumerable.Range(0, SeatCount).FirstOrDefault(p => t.SeatAt(p) == null && !t.Seats.Any(x => x.Position == p), -1);
				if (free < 0) break;
				bot.Position = free;
				pt.Stack[bot.Username] = Blind(t) * 100;
				t.Pay(bot.Account, -Blind(t) * 100);
			}
			foreach (GambPlayer p in r.lstPlayer)
			{
				Seat s = t.SeatOf(p.username);
				if (s != null && s.Bot) { p.seatPosition = s.Position; FillPlayer(t, s, p); }
			}
			r.lstPlayer.RemoveAll(p => p.seatPosition >= PokerSettings.Observer);
			r.maxTo = SeatCount;
			r.chickenKoin = 0;
		}

		// 52: strings [leaver, host, turn] as the poker client reads it; the stack goes back to the balance.
		public override void FillLeave(Table t, Seat seat, bool kicked, CommonVectorValue v)
		{
			GiveBack(t, seat);
		}

		public override void Left(Table t, Seat seat)
		{
			PokerTable pt = Of(t);
			if (pt.Hand == null || !pt.Hand.Players.Contains(seat.Username) || pt.Hand.Folded.Contains(seat.Username)) return;
			if (pt.Hand.Turn == seat.Username) Act(t, seat, 510, 0); else pt.Hand.Folded.Add(seat.Username);
		}

		void GiveBack(Table t, Seat seat)
		{
			PokerTable pt = Of(t);
			long stack;
			if (pt.Stack.TryGetValue(seat.Username, out stack)) t.Pay(seat.Account, stack);
			pt.Stack.Remove(seat.Username);
		}

		protected List<Seat> Sitting(Table t)
		{
			PokerTable pt = Of(t);
			return t.Seats.Where(x => x.Position < PokerSettings.Observer && pt.Stack.ContainsKey(x.Username)).OrderBy(x => x.Position).ToList();
		}

		public void BuyIn(Table t, Seat me, long amount, int seat, bool auto)
		{
			PokerTable pt = Of(t);
			if (me.Position < PokerSettings.Observer) throw new RefusedException("Bạn đã ngồi vào bàn");
			if (seat < 0 || seat >= SeatCount || t.SeatAt(seat) != null) throw new RefusedException("Ghế này đã có người ngồi");
			long max = Math.Min(Blind(t) * 400, t.Funds(me.Account));
			if (amount < Blind(t) * 20 || amount > max) throw new RefusedException("Số tiền mua vào không hợp lệ");
			me.Position = seat;
			t.Pay(me.Account, -amount);
			pt.Stack[me.Username] = amount;
			pt.LastBuyIn[me.Username] = amount;
			if (auto) pt.AutoRebuy.Add(me.Username); else pt.AutoRebuy.Remove(me.Username);
			Server.Broadcast(t, 500, t.ToPlayer(me));
			Schedule(t);
		}

		public virtual void StandUp(Table t, Seat me)
		{
			if (me.Position >= PokerSettings.Observer) return;
			Left(t, me);
			GiveBack(t, me);
			me.Position = Enumerable.Range(PokerSettings.Observer, 100).First(p => t.SeatAt(p) == null);
			Server.Broadcast(t, 501, new CommonVectorValue { lstStringValue = new List<string> { me.Username } });
		}

		protected void Schedule(Table t)
		{
			PokerTable pt = Of(t);
			if (pt.Hand != null || pt.Scheduled) return;
			List<Seat> sitting = Sitting(t);
			if (sitting.Count(x => pt.Stack[x.Username] > 0) < 2 || !sitting.Any(x => Server.Online(x))) return;
			pt.Scheduled = true;
			Server.After(PokerSettings.NextHandSeconds * 1000, () => { pt.Scheduled = false; StartHand(t); });
		}

		protected Seat SeatOf(Table t, string name) { return t.SeatOf(name); }

		// The next player in the hand after a seat, in seat order, who matches.
		string NextInHand(Table t, PokerHand h, int position, Func<string, bool> ok)
		{
			return h.Players.OrderBy(n => (SeatOf(t, n).Position - position - 1 + 2 * SeatCount) % SeatCount).FirstOrDefault(ok);
		}

		bool CanAct(PokerHand h, string n) { return !h.Folded.Contains(n) && !h.AllIn.Contains(n); }

		// A hand begins for those sitting: its number, the dealer moved on to the next of them, a shuffled deck.
		protected Seat NewHand(Table t, PokerTable pt, PokerHand h, List<Seat> sitting)
		{
			h.Id = ++pt.HandCount;
			h.Players = sitting.Select(x => x.Username).ToList();
			Seat dealer = sitting.FirstOrDefault(x => x.Position > pt.Dealer) ?? sitting[0];
			pt.Dealer = dealer.Position;
			pt.Hand = h;
			t.Playing = true;
			foreach (Seat x in t.Seats) x.InRound = h.Players.Contains(x.Username);
			h.Deck = Enumerable.Range(0, 52).OrderBy(x => Server.NextRandom(0, 1 << 30)).ToList();
			return dealer;
		}

		protected virtual void StartHand(Table t)
		{
			PokerTable pt = Of(t);
			if (pt.Hand != null || !Server.TablesOf(t.GameCode).Contains(t)) return;
			List<Seat> sitting = Sitting(t).Where(x => pt.Stack[x.Username] > 0).ToList();
			if (sitting.Count < 2 || !sitting.Any(x => Server.Online(x))) return;
			PokerHand h = new PokerHand();
			Seat dealer = NewHand(t, pt, h, sitting);
			foreach (string n in h.Players) { h.Street[n] = 0; h.Total[n] = 0; }
			foreach (string n in h.Players) { h.Hole[n] = h.Deck.Take(2).ToList(); h.Deck.RemoveRange(0, 2); }
			string sb = h.Players.Count == 2 ? dealer.Username : NextInHand(t, h, dealer.Position, n => true);
			string bb = NextInHand(t, h, SeatOf(t, sb).Position, n => true);
			Put(t, h, sb, Blind(t));
			Put(t, h, bb, Blind(t) * 2);
			h.CurrentBet = Blind(t) * 2;
			h.RaiseSize = Blind(t) * 2;
			h.Turn = NextInHand(t, h, SeatOf(t, bb).Position, n => CanAct(h, n));
			foreach (Seat x in t.Seats.Where(x => !x.Bot).ToList())
			{
				DealHoleCards d = new DealHoleCards { smallBlind = Blind(t), bigBlind = Blind(t) * 2, dealerPosition = dealer.Position, smallBlindPos = SeatOf(t, sb).Position };
				d.bigBlindPos.Add(SeatOf(t, bb).Position);
				d.listUser.AddRange(h.Players.Select(n => SeatOf(t, n).Position));
				if (h.Hole.ContainsKey(x.Username)) d.cards.AddRange(h.Hole[x.Username]);
				d.turn.AddRange(TurnInts(t, h, h.Turn, null, -1, 0));
				Server.Push(x.Username, 504, d);
			}
			if (h.Turn == null) EndStreet(t, h); else Wait(t, h);
		}

		void Put(Table t, PokerHand h, string n, long amount)
		{
			PokerTable pt = Of(t);
			amount = Math.Min(amount, pt.Stack[n]);
			pt.Stack[n] -= amount;
			h.Street[n] += amount;
			h.Total[n] += amount;
			if (pt.Stack[n] == 0) h.AllIn.Add(n);
		}

		// 511 ints: [next seat, last player's stack, last seat, last act, (last street total), next's options...].
		List<long> TurnInts(Table t, PokerHand h, string next, string last, int lastAct, long lastAmount)
		{
			PokerTable pt = Of(t);
			List<long> v = new List<long> { next == null ? -1 : SeatOf(t, next).Position, last == null ? -1 : pt.Stack[last], last == null ? -1 : SeatOf(t, last).Position, lastAct };
			if (lastAct == 4 || lastAct == 5 || lastAct == 6) v.Add(lastAmount);
			if (next != null)
			{
				long toCall = h.CurrentBet - h.Street[next];
				v.Add(7);
				if (toCall <= 0) v.Add(3); else v.AddRange(new[] { 4L, h.CurrentBet });
				if (pt.Stack[next] > toCall)
				{
					if (h.CurrentBet == 0) v.Add(5); else v.AddRange(new[] { 6L, MinRaise(h, next) });
				}
			}
			return v;
		}

		long MinRaise(PokerHand h, string n) { return h.CurrentBet - h.Street[n] + h.RaiseSize; }

		void Wait(Table t, PokerHand h)
		{
			string turn = h.Turn;
			Seat s = SeatOf(t, turn);
			int streetCards = h.Board.Count;
			int acted = h.Acted.Count;
			int ms = s.Bot || !Server.Online(s) ? PokerSettings.BotSeconds * 1000 : PokerSettings.TurnSeconds * 1000;
			Server.After(ms, () =>
			{
				if (Of(t).Hand != h || h.Turn != turn || h.Board.Count != streetCards || h.Acted.Count != acted) return;
				bool simple = s.Bot || !Server.Online(s);
				long toCall = h.CurrentBet - h.Street[turn];
				Act(t, s, toCall <= 0 ? 506 : simple ? 507 : 510, 0);
			});
		}

		// 506 check, 507 call, 508 bet, 509 raise, 510 fold.
		public virtual void Act(Table t, Seat me, int service, long value)
		{
			PokerTable pt = Of(t);
			PokerHand h = pt.Hand;
			string n = me.Username;
			if (h == null || h.Turn != n) throw new RefusedException("Chưa đến lượt bạn");
			long toCall = h.CurrentBet - h.Street[n];
			int act;
			switch (service)
			{
				case 506:
					if (toCall > 0) throw new RefusedException("Bạn phải theo hoặc bỏ bài");
					act = 3;
					break;
				case 507:
					Put(t, h, n, toCall);
					act = 4;
					break;
				case 508:
				case 509:
					if ((service == 508) != (h.CurrentBet == 0)) throw new RefusedException(service == 508 ? "Hãy thêm cược" : "Hãy đặt cược");
					long min = service == 508 ? Blind(t) * 2 : MinRaise(h, n);
					long add = value >= pt.Stack[n] || min >= pt.Stack[n] ? pt.Stack[n] : Math.Max(value, min);
					long before = h.CurrentBet;
					Put(t, h, n, add);
					if (h.Street[n] > before)
					{
						h.RaiseSize = Math.Max(h.RaiseSize, h.Street[n] - before);
						h.CurrentBet = h.Street[n];
						h.Acted.Clear();
					}
					act = service == 508 ? 5 : 6;
					break;
				default:
					h.Folded.Add(n);
					act = 7;
					break;
			}
			h.Acted.Add(n);
			List<string> live = h.Players.Where(x => !h.Folded.Contains(x)).ToList();
			bool streetDone = live.Count < 2 || live.Where(x => CanAct(h, x)).All(x => h.Acted.Contains(x) && h.Street[x] == h.CurrentBet);
			h.Turn = streetDone ? null : NextInHand(t, h, me.Position, x => CanAct(h, x));
			Server.Broadcast(t, 511, new CommonVectorValue { lstIntValue = TurnInts(t, h, h.Turn, n, act, h.Street[n]) });
			if (streetDone) EndStreet(t, h); else Wait(t, h);
		}

		// Pot levels by all-in totals: each pot's upper bound.
		List<long> Levels(PokerHand h)
		{
			List<string> live = h.Players.Where(x => !h.Folded.Contains(x)).ToList();
			List<long> levels = h.AllIn.Where(live.Contains).Select(x => h.Total[x]).Distinct().OrderBy(x => x).ToList();
			long top = h.Total.Values.Max();
			if (levels.Count == 0 || levels.Last() < top) levels.Add(top);
			return levels;
		}

		// [nPot, pot totals..., (seat, pot, chips)*] for this street's chips; the street is cleared.
		List<long> MoveToPots(Table t, PokerHand h)
		{
			List<long> levels = Levels(h);
			List<long> v = new List<long> { levels.Count };
			for (int i = 0; i < levels.Count; i++)
			{
				long low = i == 0 ? 0 : levels[i - 1];
				v.Add(h.Total.Values.Sum(x => Math.Max(0, Math.Min(x, levels[i]) - low)));
			}
			foreach (string n in h.Players)
			{
				long before = h.Total[n] - h.Street[n];
				for (int i = 0; i < levels.Count; i++)
				{
					long low = i == 0 ? 0 : levels[i - 1];
					long part = Math.Min(h.Total[n], levels[i]) - Math.Max(before, low);
					if (part > 0) v.AddRange(new[] { (long)SeatOf(t, n).Position, i, part });
				}
				h.Street[n] = 0;
			}
			return v;
		}

		void EndStreet(Table t, PokerHand h)
		{
			List<string> live = h.Players.Where(x => !h.Folded.Contains(x)).ToList();
			if (live.Count < 2 || h.Board.Count == 5 || live.Count(x => CanAct(h, x)) < 2)
			{
				Finish(t, h);
				return;
			}
			int n = h.Board.Count == 0 ? 3 : 1;
			List<int> cards = h.Deck.Take(n).ToList();
			h.Deck.RemoveRange(0, n);
			h.Board.AddRange(cards);
			CommonPokerProto c = new CommonPokerProto();
			c.aCard.AddRange(cards);
			c.aMoney.AddRange(MoveToPots(t, h));
			Server.Broadcast(t, 512, c);
			h.CurrentBet = 0;
			h.RaiseSize = Blind(t) * 2;
			h.Acted.Clear();
			h.Turn = NextInHand(t, h, Of(t).Dealer, x => CanAct(h, x));
			Server.Broadcast(t, 511, new CommonVectorValue { lstIntValue = TurnInts(t, h, h.Turn, null, -1, 0) });
			Wait(t, h);
		}

		void Finish(Table t, PokerHand h)
		{
			PokerTable pt = Of(t);
			ListSmallPotProto r = new ListSmallPotProto();
			List<string> live = h.Players.Where(x => !h.Folded.Contains(x)).ToList();
			bool showdown = live.Count > 1;
			if (showdown)
			{
				int n = 5 - h.Board.Count;
				r.communityCard.AddRange(h.Deck.Take(n));
				h.Board.AddRange(h.Deck.Take(n));
			}
			List<long> levels = Levels(h);
			r.aPotMoney.AddRange(MoveToPots(t, h));
			Dictionary<string, long> score = live.ToDictionary(x => x, x => showdown ? Best(h.Hole[x].Concat(h.Board).ToList()) : 0);
			if (showdown)
			{
				foreach (string x in live)
				{
					List<int> hole = h.Hole[x];
					r.aShowDown.AddRange(new[] { SeatOf(t, x).Position, Kind(score[x]), hole[0], hole[1], -1, -1 });
				}
			}
			Dictionary<string, long> won = h.Players.ToDictionary(x => x, x => 0L);
			for (int i = 0; i < levels.Count; i++)
			{
				long low = i == 0 ? 0 : levels[i - 1];
				long pot = h.Total.Values.Sum(x => Math.Max(0, Math.Min(x, levels[i]) - low));
				List<string> contenders = live.Where(x => h.Total[x] > low).ToList();
				if (pot == 0 || contenders.Count == 0) continue;
				long best = contenders.Max(x => score[x]);
				List<string> winners = contenders.Where(x => score[x] == best).OrderBy(x => (SeatOf(t, x).Position - pt.Dealer - 1 + 2 * SeatCount) % SeatCount).ToList();
				for (int w = 0; w < winners.Count; w++) won[winners[w]] += pot / winners.Count + (w < pot % winners.Count ? 1 : 0);
				SmallPotProto sp = new SmallPotProto { index = i };
				sp.aWinnerPosition.AddRange(winners.Select(x => SeatOf(t, x).Position));
				r.aPots.Add(sp);
			}
			r.aUserMoney.Add(h.Players.Count);
			foreach (string x in h.Players)
			{
				pt.Stack[x] += won[x];
				Server.RecordResult(t, x, won[x] - h.Total[x]);
				Seat s = SeatOf(t, x);
				r.aUserMoney.AddRange(new[] { (long)s.Position, t.Funds(s.Account), pt.Stack[x], won[x] > 0 ? 1 : 0, won[x] - h.Total[x] > 0 ? won[x] - h.Total[x] : 0 });
			}
			Server.Broadcast(t, 513, r);
			pt.Hand = null;
			t.Playing = false;
			foreach (Seat x in t.Seats) x.InRound = false;
			foreach (string x in h.Players.Where(x => pt.Stack.ContainsKey(x) && pt.Stack[x] == 0).ToList())
			{
				Seat s = SeatOf(t, x);
				long buy = pt.LastBuyIn.ContainsKey(x) ? pt.LastBuyIn[x] : Blind(t) * 100;
				if ((pt.AutoRebuy.Contains(x) || s.Bot) && t.Funds(s.Account) >= buy)
				{
					t.Pay(s.Account, -buy);
					pt.Stack[x] = buy;
					Server.Broadcast(t, 516, new CommonVectorValue { lstIntValue = new List<long> { s.Position, buy } });
				}
				else StandUp(t, s);
			}
			foreach (Seat x in t.Seats.Where(x => !x.Bot && Server.SessionOf(x.Username) == null).ToList()) Server.Unseat(t, x, false);
			Server.After(PokerSettings.PauseSeconds * 1000, () => Schedule(t));
		}

		// ---- hand strength: (kind << 40) | ranks that decide, 4 bits each, highest first ----

		static int Rank(int card) { int r = card / 4; return r == 0 ? 14 : r + 1; }

		// The best five of five to seven cards.
		public static long Best(List<int> cards)
		{
			long best = -1;
			for (int mask = 0; mask < 1 << cards.Count; mask++)
			{
				List<int> five = cards.Where((c, i) => (mask & (1 << i)) != 0).ToList();
				if (five.Count == 5) best = Math.Max(best, Score(five));
			}
			return best;
		}

		public static int Kind(long score) { return (int)(score >> 20); }

		// 0 high card, 1 pair, 2 two pairs, 3 trips, 4 straight, 5 flush, 6 full house, 7 quads, 8 straight flush, 9 royal.
		public static long Score(List<int> five)
		{
			List<int> ranks = five.Select(Rank).OrderByDescending(x => x).ToList();
			bool flush = five.Select(c => c % 4).Distinct().Count() == 1;
			List<int> distinct = ranks.Distinct().ToList();
			int high = 0;
			if (distinct.Count == 5 && ranks[0] - ranks[4] == 4) high = ranks[0];
			if (distinct.Count == 5 && ranks[0] == 14 && ranks[1] == 5) high = 5;
			List<int> order = ranks.GroupBy(x => x).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).SelectMany(g => g).ToList();
			List<int> counts = ranks.GroupBy(x => x).Select(g => g.Count()).OrderByDescending(x => x).ToList();
			int kind;
			if (high > 0 && flush) kind = high == 14 ? 9 : 8;
			else if (counts[0] == 4) kind = 7;
			else if (counts[0] == 3 && counts[1] == 2) kind = 6;
			else if (flush) kind = 5;
			else if (high > 0) kind = 4;
			else if (counts[0] == 3) kind = 3;
			else if (counts[0] == 2 && counts[1] == 2) kind = 2;
			else if (counts[0] == 2) kind = 1;
			else kind = 0;
			if (high > 0) order = new List<int> { high, 0, 0, 0, 0 };
			long s = kind;
			foreach (int r in order) s = (s << 4) | (uint)r;
			return s;
		}
	}

	// Xi to (xito, vipxito), five seats, seated and bought in as in poker. Each player antes the blind and gets two
	// cards, shows one of them (518; bots and late choosers after ChooseSeconds show the first), then a betting round;
	// then a third, fourth and fifth card face up (514), each followed by a betting round. In a betting round players
	// act in seat order after the button: check (506) or follow (507, "theo"), "tố" (508: chips added, at least
	// the call plus the blind, at most the smallest stack of those still in, so nobody is short), or fold (510).
	// The best five-card hand (poker ranking) of those still in takes the pot (ties split); the last one in takes it.
	public class Xito : Poker
	{
		public static int ChooseSeconds = 8;

		public class XitoHand : PokerHand
		{
			public Dictionary<string, int> Open = new Dictionary<string, int>();
			public bool Choosing = true;
		}

		public override string[] Codes { get { return new[] { "xito", "vipxito" }; } }
		public override int SeatCount { get { return 5; } }

		protected override void StartHand(Table t)
		{
			PokerTable pt = Of(t);
			if (pt.Hand != null || !Server.TablesOf(t.GameCode).Contains(t)) return;
			List<Seat> sitting = Sitting(t).Where(x => pt.Stack[x.Username] >= t.Blind).ToList();
			if (sitting.Count < 2 || !sitting.Any(x => Server.Online(x))) return;
			XitoHand h = new XitoHand();
			Seat dealer = NewHand(t, pt, h, sitting);
			List<long> antes = new List<long>();
			foreach (string n in h.Players)
			{
				h.Hole[n] = h.Deck.Take(2).ToList();
				h.Deck.RemoveRange(0, 2);
				pt.Stack[n] -= t.Blind;
				h.Total[n] = t.Blind;
				h.Street[n] = 0;
				antes.AddRange(new[] { (long)SeatOf(t, n).Position, t.Blind, pt.Stack[n] });
			}
			antes.Add(h.Total.Values.Sum());
			foreach (Seat x in t.Seats.Where(x => !x.Bot).ToList())
			{
				DealHoleCards d = new DealHoleCards { smallBlind = t.Blind, bigBlind = t.Blind, dealerPosition = dealer.Position, smallBlindPos = -1 };
				d.bigBlindPos.AddRange(antes);
				d.listUser.AddRange(h.Players.Select(n => SeatOf(t, n).Position));
				if (h.Hole.ContainsKey(x.Username)) d.cards.AddRange(h.Hole[x.Username]);
				Server.Push(x.Username, 504, d);
			}
			foreach (string n in h.Players.Where(n => !Server.Online(SeatOf(t, n))).ToList())
			{
				Server.After(1000, () => { if (Of(t).Hand == h && h.Choosing) Choose(t, SeatOf(t, n), h.Hole[n][0]); });
			}
			Server.After(ChooseSeconds * 1000, () => { if (Of(t).Hand == h && h.Choosing) EndChoosing(t, h); });
		}

		// 518: the card I show -> when all have chosen, 518 int [seat, shown card] for each (event 353).
		public void Choose(Table t, Seat me, int card)
		{
			XitoHand h = Of(t).Hand as XitoHand;
			if (h == null || !h.Choosing || !h.Hole.ContainsKey(me.Username) || !h.Hole[me.Username].Contains(card)) return;
			h.Open[me.Username] = card;
			if (h.Players.All(h.Open.ContainsKey)) EndChoosing(t, h);
		}

		void EndChoosing(Table t, XitoHand h)
		{
			h.Choosing = false;
			foreach (string n in h.Players)
			{
				if (!h.Open.ContainsKey(n)) h.Open[n] = h.Hole[n][0];
				Server.Broadcast(t, 518, new CommonVectorValue { lstIntValue = new List<long> { SeatOf(t, n).Position, h.Open[n] } });
			}
			NewRound(t, h);
		}

		void NewRound(Table t, XitoHand h)
		{
			foreach (string n in h.Players) h.Street[n] = 0;
			h.CurrentBet = 0;
			h.Acted.Clear();
			h.Turn = NextAfter(t, h, Of(t).Dealer);
			SendTurn(t, h);
		}

		string NextAfter(Table t, PokerHand h, int position)
		{
			return h.Players.Where(n => !h.Folded.Contains(n)).OrderBy(n => (SeatOf(t, n).Position - position - 1 + 10) % 5).FirstOrDefault();
		}

		// The most one may put in this round: the smallest stack (plus this round's chips) of those still in.
		long Cap(Table t, PokerHand h)
		{
			PokerTable pt = Of(t);
			return h.Players.Where(n => !h.Folded.Contains(n)).Min(n => pt.Stack[n] + h.Street[n]);
		}

		// 511 int [seat, 0 check / 1 follow, least "tố", most "tố"] (event 270).
		void SendTurn(Table t, PokerHand h)
		{
			string n = h.Turn;
			long toCall = h.CurrentBet - h.Street[n];
			long max = Cap(t, h) - h.Street[n];
			Server.Broadcast(t, 511, new CommonVectorValue { lstIntValue = new List<long> { SeatOf(t, n).Position, toCall > 0 ? 1 : 0, Math.Min(toCall + t.Blind, max), max } });
			Seat s = SeatOf(t, n);
			int streetCards = h.Hole[n].Count;
			int acted = h.Acted.Count;
			Server.After(s.Bot || !Server.Online(s) ? PokerSettings.BotSeconds * 1000 + 300 : PokerSettings.TurnSeconds * 1000, () =>
			{
				if (Of(t).Hand != h || h.Turn != n || h.Hole[n].Count != streetCards || h.Acted.Count != acted) return;
				bool simple = s.Bot || !Server.Online(s);
				Act(t, s, h.CurrentBet - h.Street[n] <= 0 ? 506 : simple ? 507 : 510, 0);
			});
		}

		// 506 -> 506 int [seat] (event 277); 507 / 508 -> int [seat, stack, pot, chips] (events 275 / 278);
		// 510 -> 510 int [seat, stack] (event 276).
		public override void Act(Table t, Seat me, int service, long value)
		{
			PokerTable pt = Of(t);
			XitoHand h = pt.Hand as XitoHand;
			string n = me.Username;
			if (h == null || h.Choosing || h.Turn != n) throw new RefusedException("Chưa đến lượt bạn");
			long toCall = h.CurrentBet - h.Street[n];
			long max = Cap(t, h) - h.Street[n];
			if (service == 506 && toCall > 0) service = 507;
			if (service == 508 && max <= toCall) service = 507;
			long add = service == 507 ? toCall : service == 508 ? Math.Min(max, Math.Max(value, Math.Min(toCall + t.Blind, max))) : 0;
			if (service == 510) h.Folded.Add(n);
			else
			{
				pt.Stack[n] -= add;
				h.Street[n] += add;
				h.Total[n] += add;
				if (h.Street[n] > h.CurrentBet) { h.CurrentBet = h.Street[n]; h.Acted.Clear(); }
			}
			h.Acted.Add(n);
			long pot = h.Total.Values.Sum();
			List<long> v = service == 510 ? new List<long> { me.Position, pt.Stack[n] } : service == 506 ? new List<long> { me.Position } : new List<long> { me.Position, pt.Stack[n], pot, add };
			Server.Broadcast(t, service, new CommonVectorValue { lstIntValue = v });
			List<string> live = h.Players.Where(x => !h.Folded.Contains(x)).ToList();
			if (live.Count < 2) { XitoFinish(t, h); return; }
			if (live.All(x => h.Acted.Contains(x) && h.Street[x] == h.CurrentBet))
			{
				if (h.Hole[live[0]].Count == 5) { XitoFinish(t, h); return; }
				// the next card face up for each player still in: 514 int [(seat, card)...] (event 272)
				List<long> cards = new List<long>();
				foreach (string x in live)
				{
					int c = h.Deck[0];
					h.Deck.RemoveAt(0);
					h.Hole[x].Add(c);
					cards.AddRange(new[] { (long)SeatOf(t, x).Position, c });
				}
				Server.Broadcast(t, 514, new CommonVectorValue { lstIntValue = cards });
				NewRound(t, h);
				return;
			}
			h.Turn = NextAfter(t, h, me.Position);
			while (h.Acted.Contains(h.Turn) && h.Street[h.Turn] == h.CurrentBet) h.Turn = NextAfter(t, h, SeatOf(t, h.Turn).Position);
			SendTurn(t, h);
		}

		// 62: per player in the hand username, balance = stack, money = won - put in, cards, tlThoi = seat, position = balance.
		void XitoFinish(Table t, XitoHand h)
		{
			PokerTable pt = Of(t);
			List<string> live = h.Players.Where(x => !h.Folded.Contains(x)).ToList();
			Dictionary<string, long> score = live.ToDictionary(x => x, x => live.Count > 1 && h.Hole[x].Count == 5 ? Best(h.Hole[x]) : 0);
			long best = score.Values.Max();
			List<string> winners = live.Where(x => score[x] == best).ToList();
			long pot = h.Total.Values.Sum();
			GambResultResponse res = new GambResultResponse();
			foreach (string x in h.Players)
			{
				long won = winners.Contains(x) ? pot / winners.Count + (x == winners[0] ? pot % winners.Count : 0) : 0;
				pt.Stack[x] += won;
				Server.RecordResult(t, x, won - h.Total[x]);
				Seat s = SeatOf(t, x);
				res.lstResult.Add(new GambPlayerResult { username = x, balance = pt.Stack[x], money = won - h.Total[x], lstCardId = new List<int>(h.Hole[x]), tlThoi = s.Position, position = t.Funds(s.Account) });
			}
			pt.Hand = null;
			t.Playing = false;
			foreach (Seat x in t.Seats) x.InRound = false;
			Server.Broadcast(t, 62, res);
			foreach (string x in h.Players.Where(x => pt.Stack.ContainsKey(x) && pt.Stack[x] < t.Blind).ToList()) StandUp(t, SeatOf(t, x));
			foreach (Seat x in t.Seats.Where(x => !x.Bot && Server.SessionOf(x.Username) == null).ToList()) Server.Unseat(t, x, false);
			Server.After(PokerSettings.PauseSeconds * 1000, () => Schedule(t));
		}
	}

	public partial class Server
	{
		// 500: int [buy-in, seat, auto re-buy] -> 500 GambPlayer to those at the table (event 268).
		[Service(500)]
		void PokerBuyIn(Session s, CommonVectorValue req)
		{
			AtGame<Poker>(s, (t, me, g) => g.BuyIn(t, me, req.lstIntValue.Count > 0 ? req.lstIntValue[0] : 0, req.lstIntValue.Count > 1 ? (int)req.lstIntValue[1] : -1, req.lstIntValue.Count > 2 && req.lstIntValue[2] == 1));
		}

		// 501: stand up -> 501 {str [username]} (event 267).
		[Service(501)]
		void PokerStandUp(Session s) { AtGame<Poker>(s, (t, me, g) => g.StandUp(t, me)); }

		[Service(506)]
		void PokerCheck(Session s) { AtGame<Poker>(s, (t, me, g) => g.Act(t, me, 506, 0)); }

		[Service(507)]
		void PokerCall(Session s) { AtGame<Poker>(s, (t, me, g) => g.Act(t, me, 507, 0)); }

		[Service(508)]
		void PokerBet(Session s, CommonVectorValue req) { AtGame<Poker>(s, (t, me, g) => g.Act(t, me, 508, req.lstIntValue.Count > 0 ? req.lstIntValue[0] : 0)); }

		[Service(509)]
		void PokerRaise(Session s, CommonVectorValue req) { AtGame<Poker>(s, (t, me, g) => g.Act(t, me, 509, req.lstIntValue.Count > 0 ? req.lstIntValue[0] : 0)); }

		[Service(510)]
		void PokerFold(Session s) { AtGame<Poker>(s, (t, me, g) => g.Act(t, me, 510, 0)); }

		// 518: xi to, the card I show.
		[Service(518)]
		void XitoChoose(Session s, CommonInt req) { AtGame<Poker>(s, (t, me, g) => { if (g is Xito) ((Xito)g).Choose(t, me, (int)req.value); }); }

		// 517: the client is ready for the next hand (hands start by themselves).
		[Service(517)]
		void PokerPing(Session s) { }
	}
}
