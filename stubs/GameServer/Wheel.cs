// Stand-in for the game server: the lucky wheel (3511 pushed after login, spin 3512) and the wheel for items
// of event 51 (3541 info, 3542 spin).
//
// HOW A SPIN IS DECIDED: spins are counted per account (WheelSettings.Spins lucky-wheel spins and ItemSpins item
// spins for every account; the stand-in keeps no calendar, so they are not renewed). Lucky wheel: the inner slice
// is drawn from the server's random source among WheelSettings.Inside; the outer wheel stops on the player's VIP
// band (Outside: vipMin, vipMax, multiplier) whose multiplier applies to the slice's money. The first spin also
// pays the login-day bonus (the stand-in counts every account as on its first day: Days[0]) and the friend bonus
// of the highest Friends band the player's friend count reaches. The total goes to the balance (xu).
// Wheel for items: the slice is drawn at random among WheelSettings.Items and its xu / chip go to the balances.
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public static class WheelSettings
	{
		public const int Spins = 3, ItemSpins = 2;
		public static readonly long[] Inside = { 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
		public static readonly long[] Outside = { 0, 0, 1, 1, 2, 2, 3, 4, 3, 5, 6, 4, 7, 10, 5 };   // vipMin, vipMax, x
		public static readonly long[] Days = { 1, 1000, 2, 2000, 3, 3000, 4, 4000, 5, 5000 };       // day, money
		public static readonly long[] Friends = { 5, 1000, 10, 2000, 20, 5000, 50, 10000 };          // friends, money
		public static readonly string[] Items = { "1.000 Xu", "Chúc may mắn", "5.000 Xu", "100 Chip", "10.000 Xu", "Chúc may mắn", "50.000 Xu", "500 Chip" };
		public static readonly long[] ItemXu = { 1000, 0, 5000, 0, 10000, 0, 50000, 0 };
		public static readonly long[] ItemChip = { 0, 0, 0, 100, 0, 0, 0, 500 };
	}

	public partial class Account
	{
		public int WheelSpins = WheelSettings.Spins;
		public int ItemWheelSpins = WheelSettings.ItemSpins;   // event 51's spins (numberQuay)
		public bool WheelBonusPaid;                             // day and friend bonus, paid with the first spin
	}

	public partial class Server
	{
		// A second after login (once the client has left its login scene, which drops events that come while it
		// changes scene): 3511 [inside values], [outside triples], [day pairs], [friend pairs], [spins left].
		[Service(LoggedIn)]
		void SendWheelInfo(Session s)
		{
			Account a = s.Account;
			After(1000, () =>
			{
				if (s.Account != a) return;
				var r = new LstCommonVectorValue();
				foreach (long[] list in new[] { WheelSettings.Inside, WheelSettings.Outside, WheelSettings.Days, WheelSettings.Friends, new long[] { a.WheelSpins } })
					r.lstCommonVector.Add(new CommonVectorValue { lstIntValue = list.ToList() });
				Send(s, 3511, r);
			});
		}

		// 3512 -> [inner index, wheel money, day index, day money, outer index, friend index, friend money, total].
		[Service(3512)]
		void Spin(Session s)
		{
			Account a = s.Account;
			if (a == null || a.WheelSpins <= 0)
			{
				Toast(s, "Bạn đã hết lượt quay");
				return;
			}
			bool first = !a.WheelBonusPaid;
			a.WheelBonusPaid = true;
			a.WheelSpins--;
			int inner = NextRandom(0, WheelSettings.Inside.Length), outer = 0;
			for (int i = 0; i < WheelSettings.Outside.Length / 3; i++)
			{
				if (a.Vip >= WheelSettings.Outside[3 * i] && a.Vip <= WheelSettings.Outside[3 * i + 1]) outer = i;
			}
			long money = WheelSettings.Inside[inner] * WheelSettings.Outside[3 * outer + 2];
			int day = first ? 0 : -1, friend = -1;
			for (int i = 0; first && i < WheelSettings.Friends.Length / 2; i++)
			{
				if (a.Friends.Count >= WheelSettings.Friends[2 * i]) friend = i;
			}
			long dayMoney = day < 0 ? 0 : WheelSettings.Days[2 * day + 1], friendMoney = friend < 0 ? 0 : WheelSettings.Friends[2 * friend + 1];
			long total = money + dayMoney + friendMoney;
			a.Balance += total;
			Send(s, 3512, new CommonVectorValue { lstIntValue = new List<long> { inner, money, day, dayMoney, outer, friend, friendMoney, total } });
		}

		// 3541 -> strings: the item names (slices), ints: [spins left].
		[Service(3541)]
		void ItemWheelInfo(Session s)
		{
			if (s.Account == null) return;
			var v = new CommonVectorValue { lstStringValue = WheelSettings.Items.ToList() };
			v.lstIntValue.Add(s.Account.ItemWheelSpins);
			Send(s, 3541, v);
		}

		// 3542 -> ints: [slice index], strings: [gift message].
		[Service(3542)]
		void ItemWheelSpin(Session s)
		{
			Account a = s.Account;
			if (a == null || a.ItemWheelSpins <= 0)
			{
				Toast(s, "Bạn đã hết lượt quay");
				return;
			}
			a.ItemWheelSpins--;
			int i = NextRandom(0, WheelSettings.Items.Length);
			a.Balance += WheelSettings.ItemXu[i];
			a.BalanceVip += WheelSettings.ItemChip[i];
			string msg = WheelSettings.ItemXu[i] + WheelSettings.ItemChip[i] > 0 ? "Chúc mừng bạn đã nhận được " + WheelSettings.Items[i] : "Chúc bạn may mắn lần sau!";
			var v = new CommonVectorValue { lstStringValue = new List<string> { msg } };
			v.lstIntValue.Add(i);
			Send(s, 3542, v);
		}
	}
}
