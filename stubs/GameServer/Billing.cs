// Stand-in for the game server's billing: scratch-card top-up (38), in-app purchase check (3008), top-up type
// (3005), price lists (20001) and the SMS syntax list (in the login reply), cash-out (3021, history 3022, card
// list 20007).
//
// BILLING ANSWERS: there is no card operator, store or payout gateway here, so every top-up is answered unpaid
// or refused and no top-up ever changes a balance; every cash-out request is refused by the payout side (kept in
// the history as "Từ chối") and no Vàng is taken.
using System;
using System.Collections.Generic;
using System.Linq;
using bem.proto;

namespace GameServer
{
	public static class BillingSettings
	{
		public const int TopUpType = 1;   // 3005: 1 = the lobby's top-up button opens the card top-up
		public const string CardRefused = "Nạp thẻ không thành công: thẻ không hợp lệ hoặc đã được sử dụng.";
		public const string IapUnpaid = "Giao dịch chưa được thanh toán.";
		public const string PayoutRefused = "Yêu cầu đổi thưởng bị từ chối: cổng trả thẻ không chấp nhận.";
		// Price lists shown with the card top-up: card value, Xu (then Vàng) given.
		public static readonly long[] CardXu = { 10000, 10000, 20000, 20000, 50000, 52000, 100000, 105000, 200000, 210000, 500000, 550000 };
		public static readonly long[] CardVang = { 10000, 100, 20000, 200, 50000, 520, 100000, 1050, 200000, 2100, 500000, 5500 };
		// SMS top-up: service number, code, "type@money@xu" (type 0 is listed).
		public static readonly string[][] Sms = { new[] { "8785", "NAPXU", "0@15000@10000" }, new[] { "8685", "NAPXU", "0@10000@6000" } };
		// Cash-out: issuers (code, name) and cards (value, cost in Vàng).
		public static readonly string[] CashoutIssuers = { "VTT", "Viettel", "VNP", "Vinaphone", "VMS", "Mobifone" };
		public static readonly long[] CashoutCards = { 10000, 1200, 20000, 2400, 50000, 6000, 100000, 12000 };
	}

	public class CashoutRow
	{
		public string Issuer;
		public long Value;
		public int Status;   // 0 waiting, 1 approved, 2 refused
		public long Time;    // ms since 1970
	}

	public partial class Account
	{
		public readonly List<CashoutRow> Cashouts = new List<CashoutRow>();
	}

	public partial class Server
	{
		// The SMS syntax list goes with the login reply (LoginResponse.smsNap).
		partial void FillLogin(LoginResponse r)
		{
			foreach (string[] sms in BillingSettings.Sms) r.smsNap.Add(new SmsSyntax { serviceNumber = sms[0], serviceCode = sms[1], tag = sms[2] });
		}

		// After login: the price lists (20001) and the cash-out card list (20007), kept by InputHandler itself, and the
		// top-up type (3005).
		[Service(LoggedIn)]
		void SendBillingInfo(Session s)
		{
			CommonVectorValue legend = new CommonVectorValue();
			legend.lstStringValue.Add("card");
			legend.lstStringValue.AddRange(BillingSettings.CardXu.Select(x => x.ToString()));
			legend.lstStringValue.Add("cardvip");
			legend.lstStringValue.AddRange(BillingSettings.CardVang.Select(x => x.ToString()));
			Send(s, 20001, legend);
			LstCommonVectorValue cards = new LstCommonVectorValue();
			cards.lstCommonVector.Add(new CommonVectorValue { lstStringValue = BillingSettings.CashoutIssuers.ToList() });
			cards.lstCommonVector.Add(new CommonVectorValue { lstIntValue = BillingSettings.CashoutCards.ToList() });
			Send(s, 20007, cards);
			// the client takes 3005 in its scenes' queue; sent once the lobby has replaced the login scene
			Account a = s.Account;
			After(1000, () => { if (s.Account == a) CheckTopUpType(s); });
		}

		// 3005 -> the top-up type (event 149).
		[Service(3005)]
		void CheckTopUpType(Session s)
		{
			Send(s, 3005, new CommonInt { value = BillingSettings.TopUpType });
		}

		// 38: [issuer, serial, code], [0 Xu / 1 Vàng] -> refused: [type], [{"message": ...}] (event 137).
		[Service(38)]
		void NapTheCao(Session s, CommonVectorValue req)
		{
			if (s.Account == null) return;
			bool complete = req.lstStringValue.Count == 3 && req.lstStringValue.All(x => !string.IsNullOrEmpty(x)) && req.lstIntValue.Count == 1;
			CommonVectorValue v = new CommonVectorValue { lstIntValue = new List<long> { complete ? req.lstIntValue[0] : 0 } };
			v.lstStringValue.Add("{\"message\":\"" + (complete ? BillingSettings.CardRefused : "Thiếu thông tin thẻ") + "\"}");
			Send(s, 38, v);
		}

		// 3008: [token, sku, package] or [receipt] -> unpaid, as a toast.
		[Service(3008)]
		void IapVerify(Session s, CommonVectorValue req)
		{
			Toast(s, BillingSettings.IapUnpaid);
		}

		// 3021: [issuer], [card value, count] -> refused (reply 3021 and a toast); the request goes to the history.
		[Service(3021)]
		void Cashout(Session s, CommonVectorValue req)
		{
			if (s.Account == null) return;
			string issuer = req.lstStringValue.Count > 0 ? req.lstStringValue[0] : "";
			long value = req.lstIntValue.Count > 0 ? req.lstIntValue[0] : 0;
			int card = Array.IndexOf(BillingSettings.CashoutCards, value);
			string answer;
			if (Array.IndexOf(BillingSettings.CashoutIssuers, issuer) < 0 || card < 0 || card % 2 != 0) answer = "Loại thẻ không hợp lệ";
			else if (s.Account.BalanceVip < BillingSettings.CashoutCards[card + 1]) answer = "Bạn không đủ Vàng để đổi thẻ này";
			else
			{
				answer = BillingSettings.PayoutRefused;
				s.Account.Cashouts.Add(new CashoutRow { Issuer = issuer, Value = value, Status = 2, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
			}
			Send(s, 3021, new CommonString { value = answer });
			Toast(s, answer);
		}

		// 3022 -> per request I [card value, status, time ms], S [issuer] (event 3022).
		[Service(3022)]
		void CashoutHistory(Session s)
		{
			if (s.Account == null) return;
			CommonVectorValue v = new CommonVectorValue();
			foreach (CashoutRow row in s.Account.Cashouts)
			{
				v.lstIntValue.AddRange(new long[] { row.Value, row.Status, row.Time });
				v.lstStringValue.Add(row.Issuer);
			}
			Send(s, 3022, v);
		}
	}
}
