// Stand-in for the game server: the lobby and profile services (more config 20006, ticker 3550, news 3507,
// help 332, feedback 151, user info 10, gender 41, avatar 3003/251) and the pushes any scene shows (toast,
// message box, marquee, falling text, not enough money). Ticker lines and marquees come from what happened
// on this server (RecordMatch with a big win, AnnounceTicker from top-ups and cash-outs), never from a timer.
using System;
using System.Collections.Generic;
using bem.proto;

namespace GameServer
{
	// What the operator configured for the lobby.
	public static class LobbySettings
	{
		public const string HelpDomain = "http://portal.example/help/";
		public const string FacebookPage = "https://www.facebook.com/examplegamepage/";
		public const long TransferRate = 95;        // % of a transfer that reaches the receiver
		public const long BigWin = 100000;          // a win at least this big goes to the ticker and the marquee
		public const int TickerSize = 20;
		public const string VipBenefits = "VIP được dùng mọi biểu cảm và nhận thêm Xu khi nạp thẻ.";

		// News and announcements (title, content), shown at lobby entry and in SceneNews.
		public static readonly string[][] News =
		{
			new[] { "Chào mừng", "Chào mừng bạn đến với cổng game bài. Chúc bạn chơi vui!" },
			new[] { "Chuyển Xu", "Bạn có thể chuyển Xu cho bạn bè, người nhận được " + TransferRate + "% số Xu chuyển." },
		};

		// Help per code sent by RequestHelp (332). "chuyenxu" and "cashout" hold rules@@@notes.
		public static readonly Dictionary<string, string> Help = new Dictionary<string, string>
		{
			{ "dieukhoan", "Điều khoản sử dụng: người chơi tự chịu trách nhiệm với tài khoản của mình; không mua bán Xu ngoài hệ thống." },
			{ "chuyenxu", "Người nhận được " + TransferRate + "% số Xu chuyển và phải bấm Nhận Xu.@@@Giao dịch không hoàn lại." },
			{ "cashout", "Đổi thưởng cần đủ Vàng theo bảng giá.@@@Thẻ được gửi sau khi duyệt." },
			{ "tienlenmn", "Tiến lên miền Nam: 4 người, mỗi người 13 lá, ai hết bài trước thắng. 3 bích đi đầu ván đầu." },
			{ "tienlenmndc", "Tiến lên đếm lá: như Tiến lên miền Nam, người thua trả theo số lá còn lại." },
			{ "sam", "Sâm: 10 lá, báo Sâm để thắng trắng; không có 3 bích đi đầu." },
			{ "phom", "Phỏm: 9 lá, ăn bài, hạ phỏm; ít điểm nhất thắng, Ù khi hết bài rác." },
			{ "bacay", "Ba cây: 3 lá, tổng điểm lấy hàng đơn vị, 10 là cao nhất (trừ ba tây)." },
			{ "bacaychuong", "Ba cây chương: người giữ chương đấu với từng người chơi." },
			{ "lieng", "Liêng: 3 lá, sáp > liêng > ảnh > điểm; tố theo vòng." },
			{ "bing", "Mậu binh: 13 lá xếp 3 chi, chi sau mạnh hơn chi trước." },
			{ "poker", "Poker: Texas hold'em, 2 lá riêng và 5 lá chung." },
			{ "xito", "Xì tố: 5 lá, một lá úp, tố theo từng lá mở." },
			{ "xocdia", "Xóc đĩa: đặt chẵn, lẻ hoặc số đồng đỏ của 4 đồng xu." },
			{ "baucua", "Bầu cua: đặt vào 6 con, 3 xúc xắc quyết định." },
		};
	}

	public partial class Account
	{
		public readonly List<ExperienceInfo> Records = new List<ExperienceInfo>();   // per game: level, wins, losses
	}

	public partial class Server
	{
		public readonly List<string> Feedback = new List<string>();
		readonly List<CommonVectorValue> ticker = new List<CommonVectorValue>();   // one line each: S nick, I type, amount
		int avatarCount;

		// ---- pushes (any scene shows them through BaseScene.OnDispatch) ----

		public void MessageBox(Session s, string text) { Send(s, 63994, new CommonString { value = text }); }       // event 905
		public void Marquee(Session s, string text) { Send(s, 63995, new CommonString { value = text }); }          // event 904

		public void FallText(Session s, string toast, string fall)                                                 // 64001
		{
			Send(s, 64001, new CommonVectorValue { lstStringValue = new List<string> { toast, fall } });
		}

		// Event 903 -> "PanelNotEnoughMoney": type 0 Xu, 1 Vàng.
		public void NotEnoughMoney(Session s, int type, string text)
		{
			Send(s, 63999, new CommonVectorValue { lstIntValue = new List<long> { type }, lstStringValue = new List<string> { text } });
		}

		// A line for the ticker (3550 types: 0/1 top-up Xu/Vàng, 2 cash-out, 3-7 Phỏm, 8/9 Tiến lên 3 bích),
		// sent to everyone online, with a marquee.
		public void AnnounceTicker(string nick, int type, long amount, string marquee)
		{
			CommonVectorValue line = new CommonVectorValue { lstStringValue = new List<string> { nick }, lstIntValue = new List<long> { type, amount } };
			ticker.Add(line);
			if (ticker.Count > LobbySettings.TickerSize) ticker.RemoveAt(0);
			foreach (Session o in sessions.ToArray())
			{
				if (o.Account == null) continue;
				Send(o, 3550, line);
				Marquee(o, marquee);
			}
		}

		// The end of a player's round (RecordResult): keeps the per-game record that User.exp and the
		// top lists show. A win the ticker names (tickerType: Phỏm Ù 3-7, Tiến lên 3 bích 8/9) goes to the ticker
		// and the marquee; any other win of at least LobbySettings.BigWin to the marquee.
		public void RecordMatch(string username, string gameCode, bool win, long amount, int tickerType = -1)
		{
			Account a = State.Find(username);
			if (a == null) return;
			string title = BemUtil.GetShortGameTitleFromCode(gameCode);   // one record per game, whatever the room (the tops ask by game)
			ExperienceInfo e = a.Records.Find(x => x.gameTitle == title);
			if (e == null)
			{
				e = new ExperienceInfo { gameTitle = title, level = 1 };
				a.Records.Add(e);
			}
			if (win) e.winMatch++; else e.looseMatch++;
			e.level = 1 + (e.winMatch + e.looseMatch) / 10;
			a.Experience += win ? 2 : 1;
			if (!win || (tickerType < 0 && amount < LobbySettings.BigWin)) return;
			string text = "Chúc mừng " + a.ScreenName + " vừa thắng " + BemUtil.FormatCurrency(amount) + (gameCode.StartsWith("vip") ? " Chip" : " Xu") + " trong bàn " + title + "!";
			if (tickerType >= 0) AnnounceTicker(a.ScreenName, tickerType, amount, text);
			else foreach (Session o in sessions.ToArray()) if (o.Account != null) Marquee(o, text);
		}

		// A player's result of a round at a table (EndRound, and the poker and xi to hands, which end without it): a win
		// or a loss by the money won; an even result (a bowl-game seat that placed no bet) is no match.
		public void RecordResult(Table t, string username, long money, int tickerType = -1)
		{
			if (money != 0) RecordMatch(username, t.GameCode, money > 0, money, tickerType);
		}

		// Counts other areas may fill for the lobby badges (20006 I[2], I[3]).
		partial void CountOpenMissions(Session s, ref long count);
		partial void CountRunningEvents(Session s, ref long count);

		// ---- services ----

		// 20006 -> I [gift code on, chip open, missions badge, events badge, exchange on, transfer rate %, pending
		// transfers], S [help domain, Facebook page, support phone].
		[Service(20006)]
		void GetMoreConfig(Session s)
		{
			if (s.Account == null) return;
			long missions = 0, events = 0;
			CountOpenMissions(s, ref missions);
			CountRunningEvents(s, ref events);
			CommonVectorValue v = new CommonVectorValue();
			v.lstIntValue.AddRange(new long[] { 1, 1, missions, events, 1, LobbySettings.TransferRate, PendingTransfers(s.Account.Username) });
			v.lstStringValue.Add(LobbySettings.HelpDomain);
			v.lstStringValue.Add(LobbySettings.FacebookPage);
			v.lstStringValue.Add("Mobile: " + Settings.SupportPhones);
			Send(s, 20006, v);
		}

		// 3550 -> the recent ticker lines.
		[Service(3550)]
		void GetHomeMessage(Session s)
		{
			CommonVectorValue v = new CommonVectorValue();
			foreach (CommonVectorValue line in ticker)
			{
				v.lstStringValue.AddRange(line.lstStringValue);
				v.lstIntValue.AddRange(line.lstIntValue);
			}
			Send(s, 3550, v);
		}

		// 3507 -> S (title, content) pairs, I ids. Also sent just before each login reply (Login.cs): SceneLogin keeps it for the lobby.
		[Service(3507)]
		void GetNotifyContent(Session s)
		{
			CommonVectorValue v = new CommonVectorValue();
			for (int i = 0; i < LobbySettings.News.Length; i++)
			{
				v.lstStringValue.Add(LobbySettings.News[i][0]);
				v.lstStringValue.Add(LobbySettings.News[i][1]);
				v.lstIntValue.Add(i + 1);
			}
			Send(s, 3507, v);
		}

		// 332: [code] -> the help text (event 345).
		[Service(332)]
		void RequestHelp(Session s, CommonString req)
		{
			string text;
			if (!LobbySettings.Help.TryGetValue(req.value ?? "", out text)) text = "Chưa có hướng dẫn cho mục này.";
			Send(s, 332, new CommonString { value = text });
		}

		// 151: feedback text -> kept; the reply (event 146) is not shown, a refusal comes as a toast.
		[Service(151)]
		void SendFeedback(Session s, CommonString req)
		{
			string text = req.value ?? "";
			if (s.Account == null || text.Trim().Length < 10)
			{
				Toast(s, "Nội dung góp ý quá ngắn");
				return;
			}
			Feedback.Add(s.Account.Username + ": " + text);
			Send(s, 151, new CommonString { value = "Cảm ơn bạn đã góp ý" });
		}

		// 10: [username] -> User (event 133): balances, rank by Xu, VIP, experience % to the next VIP, records per game.
		[Service(10)]
		void RequestUserInfo(Session s, CommonString req)
		{
			Account a = State.Find(req.value) ?? s.Account;
			if (a == null) return;
			Send(s, 10, UserInfo(a));
		}

		public User UserInfo(Account a)
		{
			User u = a.ToUser();
			int rank = 1;
			foreach (Account o in State.Accounts.Values) if (o.Balance > a.Balance) rank++;
			u.session = rank.ToString();
			u.experience = (a.Experience % 100).ToString();
			u.addtionInfor = LobbySettings.VipBenefits;
			u.guildName = LobbySettings.VipBenefits;
			Session at = SessionOf(a.Username);
			u.online = at != null ? 1 : 0;
			u.gameName = at != null && at.Table != null ? at.Table.GameCode : "";
			if (u.gameName != "")
			{
				u.tableId = at.Table.Id;
				u.roomId = RoomId(u.gameName);
			}
			u.exp.AddRange(a.Records);
			return u;
		}

		// 41: [gender 1/2] -> stored; reply (event 30) shows "updated".
		[Service(41)]
		void UpdateGender(Session s, CommonVectorValue req)
		{
			if (s.Account == null || req.lstIntValue.Count == 0 || req.lstIntValue[0] < 1 || req.lstIntValue[0] > 2)
			{
				Toast(s, "Giới tính không hợp lệ");
				return;
			}
			s.Account.Gender = (int)req.lstIntValue[0];
			Send(s, 41, new CommonVectorValue());
		}

		// 3003: the picture's bytes -> the name it is kept under (event 1331); the client then sets it with 251.
		[Service(3003)]
		void UploadAvatarImage(Session s, byte[] raw)
		{
			if (s.Account == null || raw.Length == 0)
			{
				Toast(s, "Không tải được ảnh");
				return;
			}
			string name = "avatar_" + s.Account.Username + "_" + (++avatarCount) + ".png";
			Send(s, 3003, new CommonString { value = name });
		}

		// 251: [0], [avatar name] -> stored; User.imgAvatar returns it.
		[Service(251)]
		void SetAvatar(Session s, CommonVectorValue req)
		{
			if (s.Account == null || req.lstStringValue.Count == 0) return;
			s.Account.Avatar = req.lstStringValue[0];
			Toast(s, "Đã cập nhật ảnh đại diện");
		}

		// User.roomId of a player at a table: the index of its game code here. FriendScene's "play together"
		// sends JoinTable(roomId, tableId) (51) with no game code, so the join reads the code back from it.
		public readonly List<string> RoomCodes = new List<string>();

		public int RoomId(string gameCode)
		{
			if (!RoomCodes.Contains(gameCode)) RoomCodes.Add(gameCode);
			return RoomCodes.IndexOf(gameCode);
		}

	}
}
