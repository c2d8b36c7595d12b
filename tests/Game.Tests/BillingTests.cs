// Top-up (scratch card, SMS, in-app purchase), cash-out, top-up type and not enough money. The billing stand-in
// refuses every payment: the requests must reach it with what the user typed, and no balance may change.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a logged-in player made by TopsTests.NewPlayer with given balances, works
/// one payment screen through Commands, reads the request that screen sent off Play.Server, and
/// checks the refusal shown. The last check of the first three tests compares both balances against
/// the ones the player started with, so a refused payment that still changed money fails the test.
/// The two tests that depend on the top-up type wait for it to arrive before opening any screen.
/// </summary>
[Collection("game")]
public class BillingTests
{
	/// <summary>
	/// Both balances, Balance then BalanceVip, read together under Sync; e.g. NewPlayer(100000,
	/// 500) must still give {100000, 500} after a refusal.
	/// </summary>
	static long[] Balances(string name)
	{
		lock (Play.Server.Sync)
		{
			GameServer.Account a = Play.Server.State.Find(name);
			return new[] { a.Balance, a.BalanceVip };
		}
	}

	/// <summary>
	/// Fails the test right here when no such request came within 5000; the cast assumes the body
	/// is a CommonVectorValue.
	/// </summary>
	static bem.proto.CommonVectorValue Request(int service, string user)
	{
		GameServer.Request r = Play.Server.WaitFor(x => x.Service == service && x.Username == user, 5000);
		Assert.NotNull(r);
		return (bem.proto.CommonVectorValue)r.Body;
	}

	[Fact]
	public void ScratchCardTopUpIsRefused()
	{
		string me = TopsTests.NewPlayer(100000, 500);
		// Waited for before the top-up screen is opened.
		Assert.True(Play.Until(() => BemContext.GetInstance().mTopUpType == GameServer.BillingSettings.TopUpType), "top-up type (3005 -> 149)");
		Commands.Call("GamesScene.ButtonKoinClick");
		Assert.True(TopsTests.Shows("Viettel"), "the first issuer is chosen");
		Commands.Call("PanelTopUp.ButtonXuClick");
		Assert.True(TopsTests.Shows("105.000"), "the Xu price list");
		Commands.Type("GroupXu/TextCode", "123456789012");
		Commands.Type("GroupXu/TextSerial", "SR0001");
		Commands.Call("PanelTopUp.BtnDoChargeXuClick");
		bem.proto.CommonVectorValue card = Request(38, me);
		// The issuer code comes first, then the serial and the card code, though the code was
		// typed first.
		Assert.Equal(new[] { "VTT", "SR0001", "123456789012" }, card.lstStringValue);
		Assert.Equal(0, card.lstIntValue[0]);
		Assert.True(TopsTests.Shows("Nạp thẻ không thành công"), "the refusal in a message box");
		// the card popup of one issuer sends its card too
		Commands.Call("GamesScene.ShowPopupInfo PanelTheCao");
		Commands.Call("PanelTheCao.SetIssuer VNP Vinaphone");
		Commands.Type("PanelTheCao/TextCode", "999988887777");
		Commands.Type("PanelTheCao/TextSerial", "SR0002");
		Commands.Call("PanelTheCao.ButtonTopUpClick");
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 38 && r.Username == me && ((bem.proto.CommonVectorValue)r.Body).lstStringValue[0] == "VNP", 5000));
		Assert.Equal(new long[] { 100000, 500 }, Balances(me));
	}

	[Fact]
	public void SmsAndInAppPurchaseStayUnpaid()
	{
		string me = TopsTests.NewPlayer(100000);
		// Product data as the store plug-in sends it: groups of product id, price and title joined
		// by '@'; the second group gives the "55000Xu" item checked below.
		GameObject.Find("UI Root").SendMessage("InitAndroidIapData", "xu_20k@20000@20000Xu@xu_50k@50000@55000Xu");   // as the store plug-in does
		Commands.Call("GamesScene.ButtonChargeClick");
		Commands.Call("PanelTopUp.ButtonSmsClick");
		Assert.True(TopsTests.Shows("15.000 VND"), "the SMS syntax list from the login reply");
		Assert.Equal("8785", Play.Label("GroupSms/LabelNumber"));
		Commands.Call("PanelTopUp.ButtonSendSmsClick");
		// The SMS goes to 8785 with the body NAPXU followed by the player's name.
		lock (AndroidJavaObject.Calls) Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("sendSms(sms:8785&body=NAPXU " + me + ")"));
		Commands.Call("PanelTopUp.ButtonIapClick");
		Assert.True(TopsTests.Shows("55000Xu"), "the store's products");
		UICamera.Notify(TopsTests.Objects<ItemChargeScript>().First(i => i.syntax == "xu_50k").gameObject, "OnClick", null);
		Commands.Call("PanelTopUp.ButtonChargeIapClick");
		lock (AndroidJavaObject.Calls) Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("iap(xu_50k)"));
		// The verify string is package, product and token joined by '@'; the request must list
		// them the other way round, token first.
		GameObject.Find("UI Root").SendMessage("IapAndroidVerify", "vn.game.gdg2016@xu_50k@token123");
		Assert.Equal(new[] { "token123", "xu_50k", "vn.game.gdg2016" }, Request(3008, me).lstStringValue);
		Assert.True(TopsTests.Shows("Giao dịch chưa được thanh toán."));
		// Only the Xu balance was given, so the VIP balance must stay 0.
		Assert.Equal(new long[] { 100000, 0 }, Balances(me));
	}

	[Fact]
	public void CashoutIsRefusedAndKeptInHistory()
	{
		string me = TopsTests.NewPlayer(100000, 20000);
		Commands.Call("GamesScene.ButtonExchangeClick");
		Assert.True(TopsTests.Shows("2.400"), "the card list with its cost");
		Commands.Call("PanelCahsout.ButtonHelpClick");
		Assert.True(TopsTests.Shows("Đổi thưởng cần đủ Vàng"), "the rules");
		Commands.Call("PanelCahsout.ButtonCardClick");
		// Both popups are set in code, then the change handler is called, so the cost label is
		// worked out for Vinaphone and 20000.
		Commands.Find("ListIssuer").GetComponent<UIPopupList>().value = "Vinaphone";
		Commands.Find("ListValue").GetComponent<UIPopupList>().value = "20000";
		Commands.Call("PanelCahsout.OnCardValueChange");
		Assert.Equal("2.400", Play.Label("LayoutCard/LabelMoney"));
		Commands.Call("PanelCahsout.ButtonCashoutClick");
		bem.proto.CommonVectorValue req = Request(3021, me);
		Assert.Equal("VNP", req.lstStringValue[0]);
		// The card value 20000, then 1.
		Assert.Equal(new long[] { 20000, 1 }, req.lstIntValue);
		Assert.True(TopsTests.Shows("Yêu cầu đổi thưởng bị từ chối"));
		Assert.True(Play.Until(() => Commands.Find("PanelCashout") == null));
		Commands.Call("GamesScene.ButtonExchangeClick");
		Commands.Call("PanelCahsout.ButtonHistoryClick");
		Assert.True(TopsTests.Shows("Thẻ Vinaphone - 20.000"), "the history");
		Assert.True(TopsTests.Shows("Từ chối"));
		// The VIP balance of 20000 must be untouched, though the screen showed a cost of 2.400.
		Assert.Equal(new long[] { 100000, 20000 }, Balances(me));
	}

	[Fact]
	public void NotEnoughMoneyOffersTheTopUp()
	{
		string me = TopsTests.NewPlayer(100);
		Assert.True(Play.Until(() => BemContext.GetInstance().mTopUpType == GameServer.BillingSettings.TopUpType), "top-up type (3005 -> 149)");
		// a Tien len table whose blind the player cannot afford
		UICamera.Notify(Game4.All().First(g => g.GetComponents<ButtonBaseScript>().Any(b => b.buttonId == 2)), "OnClick", null);
		GameObject row = null;
		// row is assigned inside the lambda so the list row found can be clicked next.
		Assert.True(Play.Until(() => (row = Game4.All().FirstOrDefault(g => g.name == "CellGambTable")) != null), "the table list");
		UICamera.Notify(row, "OnClick", null);
		Assert.True(TopsTests.Shows("Bạn không đủ Xu để vào bàn này"));
		// The picture shown must be the Xu one.
		Assert.True(Commands.Find("PanelNotEnoughMoney/Box/Girl3").activeSelf, "the Xu picture");
		Commands.Call("TablesScene.ShowTopup");
		Assert.True(Play.Until(() => Play.Label("PanelTopup/GroupGold/LabelCurrentCard") == "Viettel"), "its top-up button opens the top-up");
	}
}
