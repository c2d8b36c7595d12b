// Stand-in for the game server: the top lists (45 "rich", "vip" or a game code -> GameTopUser) and the events
// (3521 list, 3522 ranking, 3523 my points).
//
// HOW THE LISTS ARE MADE: from the account store as it is now. Rich: by Xu (then Vàng). VIP: by VIP level (then Xu).
// A game: the accounts that have a record in that game (Account.Records, kept by RecordMatch), by level, then wins.
// Events come from EventSettings; an event's points are the player's wins in its game (the same records), and
// event 51 is the wheel for items, whose count is the player's item spins (Wheel.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public static class EventSettings
	{
		public const int TopSize = 20;
		public const int ItemWheelEvent = 51;
		// id, title, detail, time text, game code whose wins count as points ("" = no ranking), days it lasts.
		public static readonly object[][] Events =
		{
			new object[] { 1, "Đua top Tiến lên", "Thắng nhiều ván Tiến lên miền Nam nhất để nhận quà.", "01/12 - 31/12", "tienlenmn", 30 },
			new object[] { 2, "Vua Phỏm", "Mỗi ván Phỏm thắng được 1 điểm.", "01/12 - 31/12", "phom", 30 },
			new object[] { ItemWheelEvent, "Vòng quay vật phẩm", "Quay để nhận Xu và Chip.", "Hằng ngày", "", 1 },
		};
	}

	public partial class Server
	{
		readonly DateTime eventsStart = DateTime.UtcNow;

		// 45: [rich | vip | game code] -> the same name and the ranked players (event 1321).
		[Service(45)]
		void RequestTop(Session s, CommonString req)
		{
			string name = req.value ?? "";
			IEnumerable<Account> all = State.Accounts.Values;
			IEnumerable<User> users;
			if (name == "rich")
				users = all.OrderByDescending(a => a.Balance).ThenByDescending(a => a.BalanceVip).Select(a => TopUser(a, null));
			else if (name == "vip")
				users = all.Where(a => a.Vip > 0).OrderByDescending(a => a.Vip).ThenByDescending(a => a.Balance).Select(a => TopUser(a, null));
			else
			{
				string title = BemUtil.GetGameTitleFromCode(name);
				users = all.Where(a => Record(a, title) != null).Select(a => TopUser(a, Record(a, title)))
					.OrderByDescending(u => u.level).ThenByDescending(u => u.winMatch);
			}
			GameTopUser top = new GameTopUser { gameName = name };
			top.lstUser.AddRange(users.Take(EventSettings.TopSize));
			Send(s, 45, top);
		}

		static ExperienceInfo Record(Account a, string gameTitle)
		{
			return a.Records.Find(e => e.gameTitle == gameTitle);
		}

		// A ranked player: overall level and results, or those of one game.
		User TopUser(Account a, ExperienceInfo game)
		{
			User u = a.ToUser();
			u.online = SessionOf(a.Username) != null ? 1 : 0;
			u.gameName = "";
			u.level = game != null ? game.level : a.Level;
			u.winMatch = game != null ? game.winMatch : a.Records.Sum(e => e.winMatch);
			u.looseMatch = game != null ? game.looseMatch : a.Records.Sum(e => e.looseMatch);
			return u;
		}

		static object[] FindEvent(long id)
		{
			return EventSettings.Events.FirstOrDefault(e => (int)e[0] == id);
		}

		// Points of an account in an event: its wins in the event's game.
		static int EventPoints(Account a, object[] ev)
		{
			ExperienceInfo e = (string)ev[4] == "" ? null : Record(a, BemUtil.GetGameTitleFromCode((string)ev[4]));
			return e == null ? 0 : e.winMatch;
		}

		long EventMsLeft(object[] ev)
		{
			return Math.Max(0, (long)(eventsStart.AddDays((int)ev[5]) - DateTime.UtcNow).TotalMilliseconds);
		}

		partial void CountRunningEvents(Session s, ref long count)
		{
			count = EventSettings.Events.Count(e => EventMsLeft(e) > 0);
		}

		// 3521 -> S [title, detail, time]..., I [id, has ranking (event 51: spins left), ms left]... (event 3521).
		[Service(3521)]
		void GetEvent(Session s)
		{
			if (s.Account == null) return;
			CommonVectorValue v = new CommonVectorValue();
			foreach (object[] ev in EventSettings.Events)
			{
				if (EventMsLeft(ev) <= 0) continue;
				v.lstStringValue.AddRange(new[] { (string)ev[1], (string)ev[2], (string)ev[3] });
				int id = (int)ev[0];
				v.lstIntValue.Add(id);
				v.lstIntValue.Add(id == EventSettings.ItemWheelEvent ? s.Account.ItemWheelSpins : (string)ev[4] == "" ? 0 : 1);
				v.lstIntValue.Add(EventMsLeft(ev));
			}
			Send(s, 3521, v);
		}

		// 3522: event id -> the players with points, most first; User.star holds the points (event 3522).
		[Service(3522)]
		void GetTopEvent(Session s, CommonInt req)
		{
			object[] ev = FindEvent(req.value);
			GameTopUser top = new GameTopUser { gameName = req.value.ToString() };
			if (ev != null)
			{
				foreach (Account a in State.Accounts.Values.Where(a => EventPoints(a, ev) > 0).OrderByDescending(a => EventPoints(a, ev)).Take(EventSettings.TopSize))
				{
					User u = TopUser(a, null);
					u.star = EventPoints(a, ev);
					top.lstUser.Add(u);
				}
			}
			Send(s, 3522, top);
		}

		// 3523: [event id] -> [my points] (event 3523).
		[Service(3523)]
		void GetMyEventInfo(Session s, CommonVectorValue req)
		{
			if (s.Account == null) return;
			object[] ev = req.lstIntValue.Count > 0 ? FindEvent(req.lstIntValue[0]) : null;
			Send(s, 3523, new CommonVectorValue { lstIntValue = new List<long> { ev == null ? 0 : EventPoints(s.Account, ev) } });
		}
	}
}
