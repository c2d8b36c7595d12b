// Stand-in for the game server: missions (3505 list, 3504 done, 40000 Facebook invite, 3605 Facebook missions),
// the daily koin code (3504 with mission 8 and the typed code) and gift codes (3531).
//
// Each mission's koin is paid once per account (its status then reads 1, done). The daily code is the one of the
// day (MissionSettings.DailyCode), paid once per account and day. A gift code from GiftCodes is used once in
// all; a used or unknown code is refused. Results without a reply of their own come as a toast (64000); a gift
// code's result comes as service 38 (event 137, a message box with the balances), after the balance (25).
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public static class MissionSettings
	{
		public const int DailyMission = 8;
		public const long DailyKoin = 2000;
		// id, koin, title, message, action (store link, page to like, link to share).
		public static readonly object[][] Missions =
		{
			new object[] { 4, 5000L, "Đánh giá game", "Đánh giá 5 sao để nhận 5.000 Xu", "https://play.google.com/store/apps/details?id=vn.game.gdg2016" },
			new object[] { 5, 2000L, "Mời bạn bè", "Mời bạn bè Facebook để nhận 2.000 Xu", "" },
			new object[] { 7, 3000L, "Thích trang", "Thích trang Facebook để nhận 3.000 Xu", "examplegamepage" },
			new object[] { 9, 3000L, "Chia sẻ", "Chia sẻ game lên Facebook để nhận 3.000 Xu", "http://portal.example/" },
		};
		// Gift code -> Xu, Vàng.
		public static readonly Dictionary<string, long[]> GiftCodes = new Dictionary<string, long[]>
		{
			{ "TANTHU2016", new long[] { 10000, 0 } },
			{ "VANG500", new long[] { 0, 500 } },
		};

		// The code of the day, published on the fan page: "XU" and the day and month.
		public static string DailyCode()
		{
			return "XU" + DateTime.Now.ToString("ddMM");
		}
	}

	public partial class Account
	{
		public readonly HashSet<int> MissionsDone = new HashSet<int>();
		public string DailyCodeUsed = "";
	}

	public partial class Server
	{
		readonly HashSet<string> giftCodesUsed = new HashSet<string>();

		partial void CountOpenMissions(Session s, ref long count)
		{
			count = MissionSettings.Missions.Count(m => !s.Account.MissionsDone.Contains((int)m[0]));
		}

		// The missions of these ids: I [id, koin, status]..., S [title, message, action]...
		CommonVectorValue MissionList(Account a, params int[] ids)
		{
			CommonVectorValue v = new CommonVectorValue();
			foreach (object[] m in MissionSettings.Missions)
			{
				int id = (int)m[0];
				if (ids.Length > 0 && !ids.Contains(id)) continue;
				v.lstIntValue.AddRange(new long[] { id, (long)m[1], a.MissionsDone.Contains(id) ? 1 : 0 });
				v.lstStringValue.AddRange(new[] { (string)m[2], (string)m[3], (string)m[4] });
			}
			return v;
		}

		// 3505 -> every mission (event 349).
		[Service(3505)]
		void GetMissions(Session s)
		{
			if (s.Account != null) Send(s, 3505, MissionList(s.Account));
		}

		// 3605: [fbId] -> the Facebook missions 5, 7, 9 (event 3605).
		[Service(3605)]
		void GetFacebookMissions(Session s, CommonVectorValue req)
		{
			if (s.Account != null) Send(s, 3605, MissionList(s.Account, 5, 7, 9));
		}

		// 3504: [id], [fbId or the daily code] -> koin once; answered by a toast and the new balance.
		[Service(3504)]
		void MissionCompleted(Session s, CommonVectorValue req)
		{
			if (s.Account == null || req.lstIntValue.Count == 0) return;
			int id = (int)req.lstIntValue[0];
			string text = req.lstStringValue.Count > 0 ? req.lstStringValue[0] : "";
			if (id == MissionSettings.DailyMission)
			{
				if (!string.Equals(text.Trim(), MissionSettings.DailyCode(), StringComparison.OrdinalIgnoreCase))
					Toast(s, "Mã nhận Xu không đúng");
				else if (s.Account.DailyCodeUsed == MissionSettings.DailyCode())
					Toast(s, "Hôm nay bạn đã nhận Xu rồi");
				else
				{
					s.Account.DailyCodeUsed = MissionSettings.DailyCode();
					Pay(s, MissionSettings.DailyKoin, 0, "Bạn nhận được " + BemUtil.FormatCurrency(MissionSettings.DailyKoin) + " Xu hằng ngày");
				}
				return;
			}
			PayMission(s, id);
		}

		// 40000: the invited friends' ids -> mission 5 once, when someone was invited.
		[Service(40000)]
		void MissionFbInviteCompleted(Session s, CommonVectorValue req)
		{
			if (s.Account == null) return;
			if (req.lstStringValue.Count(x => x.Trim() != "") == 0) Toast(s, "Bạn chưa mời ai");
			else PayMission(s, 5);
		}

		void PayMission(Session s, int id)
		{
			object[] m = MissionSettings.Missions.FirstOrDefault(x => (int)x[0] == id);
			if (m == null) Toast(s, "Nhiệm vụ không tồn tại");
			else if (!s.Account.MissionsDone.Add(id)) Toast(s, "Nhiệm vụ đã được hoàn thành trước đó");
			else Pay(s, (long)m[1], 0, "Hoàn thành nhiệm vụ " + m[2] + ": +" + BemUtil.FormatCurrency((long)m[1]) + " Xu");
		}

		void Pay(Session s, long xu, long vang, string toast)
		{
			s.Account.Balance += xu;
			s.Account.BalanceVip += vang;
			UpdateBalance(s);
			if (toast != null) Toast(s, toast);
		}

		// 3531: [code] -> a used-once gift; the result as 38 [asset type], [{"message": ...}] (event 137).
		[Service(3531)]
		void GetGift(Session s, CommonString req)
		{
			if (s.Account == null) return;
			string code = (req.value ?? "").Trim().ToUpperInvariant();
			long[] gift;
			string message;
			if (!MissionSettings.GiftCodes.TryGetValue(code, out gift)) message = "Mã quà tặng không đúng";
			else if (!giftCodesUsed.Add(code)) message = "Mã quà tặng đã được sử dụng";
			else
			{
				Pay(s, gift[0], gift[1], null);
				message = "Bạn nhận được " + (gift[0] > 0 ? BemUtil.FormatCurrency(gift[0]) + " Xu" : BemUtil.FormatCurrency(gift[1]) + " Vàng");
			}
			CommonVectorValue v = new CommonVectorValue { lstIntValue = new List<long> { gift != null && gift[0] == 0 ? 1 : 0 } };
			v.lstStringValue.Add("{\"message\":\"" + message + "\"}");
			Send(s, 38, v);
		}
	}
}
