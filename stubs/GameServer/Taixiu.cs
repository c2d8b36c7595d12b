// Stand-in for the game server: the tai xiu minigame (services 246, 319, 321, 322, 325, 3524, 3551, 3552, 23802;
// pushes 248 state, 320 new round, 249 shake, 247 result).
//
// HOW A ROUND IS DECIDED: one table runs on the server's own clock from the first time anyone opens it:
// betting (TaixiuSettings.BetSeconds), shaking (ShakeSeconds), result and pause (WaitSeconds), then the next round.
// When shaking ends, three dice are drawn from the server's random source (1..6 each); a sum of 11 or more is tai,
// otherwise xiu. Bets are taken from the player's mini balance (xu or chip, moved in and out with 3551/3552),
// at least the minimum bet, on either side or both. A bet on the winning side gets its stake back plus
// stake * (100 - FeePercent) / 100; a bet on the losing side is lost; nothing is refunded.
// Bots (TaixiuSettings.Bots) put random bets (1..10 minimum bets) during betting, so the pots move.
// History (319): the last rounds as (round, 1 tai / 0 xiu); statistics (325): the dice sums of the last 100 rounds;
// my history (23802): the player's settled bets, newest first; top (3524): the biggest net winners, xu then chip.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public static class TaixiuSettings
	{
		public static int BetSeconds = 30, ShakeSeconds = 5, WaitSeconds = 15;   // tests may shorten them
		public const long MinBetXu = 1000, MinBetChip = 100;
		public const int FeePercent = 2;
		public static readonly string[] Bots = { "Tí Tèo", "Bờm", "Cuội" };
		public static readonly string Help = "Tài xỉu: đặt Tài (tổng 3 xúc xắc từ 11 đến 18) hoặc Xỉu (từ 3 đến 10) bằng quỹ Xu hoặc Chip của tài xỉu. "
			+ "Thắng nhận lại tiền đặt và " + (100 - FeePercent) + "% số tiền đặt.";
	}

	public partial class Session
	{
		public bool InTaixiu;
	}

	public partial class Account
	{
		public long TaixiuXu, TaixiuChip;   // mini balances
		public readonly List<TaixiuRow> TaixiuRows = new List<TaixiuRow>();
	}

	// One settled bet for "my history" (23802).
	public class TaixiuRow
	{
		public long Id, Round, Time, Bet, Diff;
		public int MoneyType, Side;
		public string Result;
	}

	public partial class Server
	{
		const int TxBet = 320, TxShake = 249, TxResult = 247;

		class TaixiuStake { public string User; public int Side, MoneyType; public long Money; public bool Bot; }

		int txPhase;               // 0 = not started yet
		DateTime txPhaseEnd;
		long txRound, txLastDice, txRowId;
		readonly List<TaixiuStake> txStakes = new List<TaixiuStake>();
		readonly List<long[]> txHistory = new List<long[]>();   // round, dice (3 digits)
		readonly Dictionary<string, long[]> txWon = new Dictionary<string, long[]>();   // name -> net xu, net chip

		// Starts the table's clock once; then every half second moves the phases on.
		void TaixiuRun()
		{
			if (txPhase != 0) return;
			txRound = 1;
			txPhase = TxBet;
			txPhaseEnd = DateTime.UtcNow.AddSeconds(TaixiuSettings.BetSeconds);
			After(500, TaixiuTick);
		}

		void TaixiuTick()
		{
			After(500, TaixiuTick);
			if (txPhase == TxBet && NextRandom(0, 4) == 0 && TaixiuLeft() > 1000)
			{
				string bot = TaixiuSettings.Bots[NextRandom(0, TaixiuSettings.Bots.Length)];
				int type = NextRandom(0, 2);
				txStakes.Add(new TaixiuStake { User = bot, Bot = true, Side = NextRandom(0, 2), MoneyType = type, Money = NextRandom(1, 11) * (type == 0 ? TaixiuSettings.MinBetXu : TaixiuSettings.MinBetChip) });
				TaixiuBroadcastState();
			}
			if (DateTime.UtcNow < txPhaseEnd) return;
			if (txPhase == TxBet)
			{
				txPhase = TxShake;
				txPhaseEnd = DateTime.UtcNow.AddSeconds(TaixiuSettings.ShakeSeconds);
				foreach (Session s in TaixiuPlayers()) Send(s, 249, null);
			}
			else if (txPhase == TxShake)
			{
				txPhase = TxResult;
				txPhaseEnd = DateTime.UtcNow.AddSeconds(TaixiuSettings.WaitSeconds);
				TaixiuSettle();
			}
			else
			{
				txPhase = TxBet;
				txPhaseEnd = DateTime.UtcNow.AddSeconds(TaixiuSettings.BetSeconds);
				txRound++;
				txStakes.Clear();
				foreach (Session s in TaixiuPlayers()) Send(s, 320, new CommonVectorValue());
				TaixiuBroadcastState();
			}
		}

		long TaixiuLeft()
		{
			return Math.Max(0, (long)(txPhaseEnd - DateTime.UtcNow).TotalMilliseconds);
		}

		List<Session> TaixiuPlayers()
		{
			return sessions.Where(s => s.InTaixiu && s.Account != null).ToList();
		}

		// Rolls the dice, pays the stakes, records the round and sends each player at the table the result (247).
		void TaixiuSettle()
		{
			int d1 = NextRandom(1, 7), d2 = NextRandom(1, 7), d3 = NextRandom(1, 7);
			int side = d1 + d2 + d3 >= 11 ? 1 : 0;
			txLastDice = d1 * 100 + d2 * 10 + d3;
			txHistory.Add(new long[] { txRound, txLastDice });
			if (txHistory.Count > 100) txHistory.RemoveAt(0);
			string result = (side == 1 ? "Tài " : "Xỉu ") + d1 + "-" + d2 + "-" + d3;
			var diffs = new Dictionary<string, long[]>();
			foreach (TaixiuStake k in txStakes)
			{
				long win = k.Side == side ? k.Money * (100 - TaixiuSettings.FeePercent) / 100 : -k.Money;
				if (!diffs.ContainsKey(k.User)) diffs[k.User] = new long[2];
				diffs[k.User][k.MoneyType] += win;
				Account a = k.Bot ? null : State.Find(k.User);
				string name = a == null ? k.User : a.ScreenName;
				if (!txWon.ContainsKey(name)) txWon[name] = new long[2];
				txWon[name][k.MoneyType] += win;
				if (a == null) continue;
				if (win > 0)
				{
					if (k.MoneyType == 0) a.TaixiuXu += k.Money + win;
					else a.TaixiuChip += k.Money + win;
				}
				a.TaixiuRows.Insert(0, new TaixiuRow { Id = ++txRowId, Round = txRound, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Bet = k.Money, Diff = win, MoneyType = k.MoneyType, Side = k.Side, Result = result });
				if (a.TaixiuRows.Count > 30) a.TaixiuRows.RemoveAt(30);
			}
			foreach (Session s in TaixiuPlayers())
			{
				long[] d;
				if (!diffs.TryGetValue(s.Account.Username, out d)) d = new long[2];
				Send(s, 247, new GambPlayerResult { username = s.Account.Username, point = (int)txLastDice, bigWinner = (int)d[0], position = d[1], balance = s.Account.TaixiuXu, money = s.Account.TaixiuChip });
			}
		}

		// 248: the table as this player sees it (layout in PanelTaiXiu.SetState).
		CommonVectorValue TaixiuState(Session s)
		{
			var v = new CommonVectorValue();
			v.lstIntValue.Add(TaixiuSettings.BetSeconds * 1000000L + TaixiuSettings.ShakeSeconds * 1000L + TaixiuSettings.WaitSeconds);
			v.lstIntValue.Add(txRound);
			bool result = txPhase == TxResult;
			for (int type = 0; type < 2; type++)
			{
				var stakes = result ? new List<TaixiuStake>() : txStakes.Where(k => k.MoneyType == type).ToList();
				v.lstIntValue.Add(stakes.Where(k => k.Side == 1).Select(k => k.User).Distinct().Count());
				v.lstIntValue.Add(stakes.Where(k => k.Side == 0).Select(k => k.User).Distinct().Count());
				v.lstIntValue.Add(stakes.Where(k => k.Side == 1 && k.User == s.Account.Username && !k.Bot).Sum(k => k.Money));
				v.lstIntValue.Add(stakes.Where(k => k.Side == 1).Sum(k => k.Money));
				v.lstIntValue.Add(stakes.Where(k => k.Side == 0 && k.User == s.Account.Username && !k.Bot).Sum(k => k.Money));
				v.lstIntValue.Add(stakes.Where(k => k.Side == 0).Sum(k => k.Money));
			}
			v.lstIntValue.Add(txPhase);
			v.lstIntValue.Add(TaixiuLeft());
			v.lstIntValue.Add(s.Account.TaixiuXu);
			v.lstIntValue.Add(s.Account.TaixiuChip);
			v.lstIntValue.Add(TaixiuSettings.MinBetXu);
			v.lstIntValue.Add(TaixiuSettings.MinBetChip);
			v.lstIntValue.Add(txLastDice);
			return v;
		}

		void TaixiuBroadcastState()
		{
			foreach (Session s in TaixiuPlayers()) Send(s, 248, TaixiuState(s));
		}

		// 322: open the minigame -> 322, then the state 248 (which opens the panel).
		[Service(322)]
		void TaixiuJoin(Session s)
		{
			if (s.Account == null) return;
			LobbySettings.Help.TryAdd("taixiusv", TaixiuSettings.Help);   // the panel's help button (332 "taixiusv")
			TaixiuRun();
			s.InTaixiu = true;
			Send(s, 322, new CommonVectorValue());
			Send(s, 248, TaixiuState(s));
		}

		// 321: close the minigame.
		[Service(321)]
		void TaixiuLeave(Session s)
		{
			s.InTaixiu = false;
			Send(s, 321, new CommonVectorValue());
		}

		[Service(Closed)]
		void TaixiuGone(Session s)
		{
			s.InTaixiu = false;
		}

		// 246: [side 1 tai / 0 xiu, money, moneytype 0 xu / 1 chip] -> [moneytype, side], then 248 to everyone.
		[Service(246)]
		void TaixiuPlaceBet(Session s, CommonVectorValue req)
		{
			if (s.Account == null || !s.InTaixiu || req.lstIntValue.Count < 3) return;
			int side = req.lstIntValue[0] == 1 ? 1 : 0, type = req.lstIntValue[2] == 1 ? 1 : 0;
			long money = req.lstIntValue[1];
			long min = type == 0 ? TaixiuSettings.MinBetXu : TaixiuSettings.MinBetChip;
			long have = type == 0 ? s.Account.TaixiuXu : s.Account.TaixiuChip;
			string refusal = txPhase != TxBet ? "Đã hết thời gian đặt cửa"
				: money < min ? "Mức đặt tối thiểu là " + min
				: money > have ? "Quỹ tài xỉu không đủ, hãy chuyển thêm " + (type == 0 ? "Xu" : "Chip")
				: null;
			if (refusal != null)
			{
				Toast(s, refusal);
				return;
			}
			if (type == 0) s.Account.TaixiuXu -= money;
			else s.Account.TaixiuChip -= money;
			txStakes.Add(new TaixiuStake { User = s.Account.Username, Side = side, MoneyType = type, Money = money });
			Send(s, 246, new CommonVectorValue { lstIntValue = new List<long> { type, side } });
			TaixiuBroadcastState();
		}

		// 3551 / 3552: [money, 1 into the mini balance / 0 back out] -> [mini xu / mini chip], then the balances (25).
		[Service(3551)]
		void TaixiuPutXu(Session s, CommonVectorValue req) { TaixiuMove(s, req, 0); }

		[Service(3552)]
		void TaixiuPutChip(Session s, CommonVectorValue req) { TaixiuMove(s, req, 1); }

		void TaixiuMove(Session s, CommonVectorValue req, int type)
		{
			Account a = s.Account;
			if (a == null || req.lstIntValue.Count < 2) return;
			long money = req.lstIntValue[0];
			bool into = req.lstIntValue[1] == 1;
			long from = into ? (type == 0 ? a.Balance : a.BalanceVip) : (type == 0 ? a.TaixiuXu : a.TaixiuChip);
			if (money <= 0 || money > from)
			{
				Toast(s, "Số tiền không hợp lệ");
				return;
			}
			long sign = into ? 1 : -1;
			if (type == 0) { a.Balance -= sign * money; a.TaixiuXu += sign * money; }
			else { a.BalanceVip -= sign * money; a.TaixiuChip += sign * money; }
			Send(s, 3551 + type, new CommonVectorValue { lstIntValue = new List<long> { type == 0 ? a.TaixiuXu : a.TaixiuChip } });
			Send(s, 25, new CommonVectorValue { lstIntValue = new List<long> { a.Balance, a.BalanceVip } });
		}

		// 319 -> (round, 1 tai / 0 xiu) pairs, oldest first.
		[Service(319)]
		void TaixiuHistory(Session s)
		{
			var v = new CommonVectorValue();
			foreach (long[] h in txHistory)
			{
				v.lstIntValue.Add(h[0]);
				v.lstIntValue.Add(h[1] / 100 + h[1] / 10 % 10 + h[1] % 10 >= 11 ? 1 : 0);
			}
			Send(s, 319, v);
		}

		// 325 -> the dice sums of the last rounds, oldest first.
		[Service(325)]
		void TaixiuStatistics(Session s)
		{
			var v = new CommonVectorValue();
			foreach (long[] h in txHistory) v.lstIntValue.Add(h[1] / 100 + h[1] / 10 % 10 + h[1] % 10);
			Send(s, 325, v);
		}

		// 23802 -> per row ints [moneytype, id, round, time ms, min bet, diff, refund, bet, 0], strings [side, result, ""].
		[Service(23802)]
		void TaixiuMyHistory(Session s)
		{
			if (s.Account == null) return;
			var v = new CommonVectorValue();
			foreach (TaixiuRow r in s.Account.TaixiuRows)
			{
				v.lstIntValue.AddRange(new long[] { r.MoneyType, r.Id, r.Round, r.Time, r.MoneyType == 0 ? TaixiuSettings.MinBetXu : TaixiuSettings.MinBetChip, r.Diff, 0, r.Bet, 0 });
				v.lstStringValue.AddRange(new[] { r.Side == 1 ? "Tài" : "Xỉu", r.Result, "" });
			}
			Send(s, 23802, v);
		}

		// 3524 -> strings: xu winners, "-1", chip winners; ints: (rank, net won) pairs, -1, (rank, net won) pairs.
		[Service(3524)]
		void TaixiuTop(Session s)
		{
			var v = new CommonVectorValue();
			for (int type = 0; type < 2; type++)
			{
				if (type == 1)
				{
					v.lstStringValue.Add("-1");
					v.lstIntValue.Add(-1);
				}
				int rank = 0;
				foreach (var w in txWon.Where(w => w.Value[type] > 0).OrderByDescending(w => w.Value[type]).Take(10))
				{
					v.lstStringValue.Add(w.Key);
					v.lstIntValue.Add(++rank);
					v.lstIntValue.Add(w.Value[type]);
				}
			}
			Send(s, 3524, v);
		}
	}
}
