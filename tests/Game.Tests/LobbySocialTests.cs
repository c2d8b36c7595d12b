// Messages, friends, xu transfer and merchants, between two accounts of the server stand-in (one player, logged
// in as one account and then the other).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The same "game" collection as the other lobby tests, so one client logs in and out between
/// accounts without other tests running at the same time.
/// </summary>
[Collection("game")]
public class LobbySocialTests
{
	static string NewAccount(long balance = 300000)
	{
		string name = "soc" + Guid.NewGuid().ToString("N").Substring(0, 8);
		lock (Play.Server.Sync)
		{
			GameServer.Account a = Play.Server.State.NewAccount(name, "123456");
			a.Balance = balance;
			// Gender is set, unlike for the account in GenderPromptOnFirstEntry, which gets the
			// gender popup at login.
			a.Gender = 1;
		}
		return name;
	}

	static void LoginAs(string name)
	{
		// Restarts the client before logging in, so one test can play as two accounts in turn.
		Play.StartGame();
		Play.Login(name, "123456");
	}

	static GameServer.Account Account(string name)
	{
		lock (Play.Server.Sync) return Play.Server.State.Find(name);
	}

	[Fact]
	public void InboxReadAndDelete()
	{
		string a = NewAccount(), b = NewAccount();
		// A message from a to b, delivered on the server before b logs in.
		lock (Play.Server.Sync) Play.Server.Deliver(Account(b), Account(a), 1, "Thư hệ thống", "Nội dung hệ thống", "");
		LoginAs(b);
		Commands.Call("GamesScene.ButtonMessageClick");
		Assert.True(LobbyTests.Shows("Thư hệ thống"));
		Commands.Click("ScrollSystem/CellMessage");
		Assert.True(LobbyTests.Shows("Nội dung hệ thống"));
		// Opening the message sets its status to 1 on the server.
		Assert.True(Play.Until(() => Account(b).Inbox[0].status == 1), "read (21)");
		Commands.Call("PanelReadMessage.ButtonDeleteMsgClick");
		Assert.True(LobbyTests.Shows("Đã xoá tin nhắn"));
		// Deleting removes the message from the inbox entirely.
		Assert.Empty(Account(b).Inbox);
	}

	[Fact]
	public void MessageSentByOneIsReadAndDeletedByTheOther()
	{
		string a = NewAccount(), b = NewAccount();
		// Both sides are made friends on the server, so a's friend list has b as CellFriend1.
		lock (Play.Server.Sync) { Account(a).Friends.Add(b); Account(b).Friends.Add(a); }
		LoginAs(a);
		Commands.Call("GamesScene.ButtonFriendClick");
		Assert.True(Play.Until(() => Commands.Find("CellFriend1") != null));
		Commands.Call("CellFriend.ButtonEmailClick");
		Commands.Type("PanelSendMessage/Box/TextTitle", "Chào bạn");
		Commands.Type("PanelSendMessage/Box/TextContent", "Tối nay chơi phỏm nhé");
		Commands.Call("PanelSendMessage.ButtonSendClick");
		// The message must reach b's inbox on the server before the client switches to b.
		Assert.True(Play.Until(() => Account(b).Inbox.Count == 1));
		LoginAs(b);
		Commands.Call("GamesScene.ButtonMessageClick");
		Assert.True(LobbyTests.Shows("Chào bạn"));
		Commands.Click("ScrollPersonal/CellMessage");
		Assert.True(LobbyTests.Shows("Tối nay chơi phỏm nhé"));
		Commands.Call("PanelReadMessage.ButtonDeleteMsgClick");
		Assert.True(Play.Until(() => Account(b).Inbox.Count == 0));
	}

	[Fact]
	public void FriendRequestAcceptedAndDeleted()
	{
		string a = NewAccount(), b = NewAccount();
		LoginAs(a);
		// The request is sent through the session, not through the UI.
		BemContext.GetInstance().session.MakeFriend(b);
		Assert.True(LobbyTests.Shows("Đã gửi lời mời kết bạn"));
		LoginAs(b);
		Assert.True(LobbyTests.Shows(a + " muốn kết bạn với bạn"));
		// b accepts in its confirm box, and after that each list shows the other account.
		Commands.Call("GamesScene.ConfirmMakeFriendBoxClose -1 true");
		Assert.True(LobbyTests.Shows("đã là bạn bè"));
		Commands.Call("GamesScene.ButtonFriendClick");
		Assert.True(LobbyTests.Shows(a), "b's list");
		LoginAs(a);
		Commands.Run("load SceneFriend");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneFriend"));
		Assert.True(LobbyTests.Shows(b), "a's list");
		Commands.Call("CellFriend.ButtonDeleteClick");
		// Deleting from a's list removes the friendship on both accounts.
		Assert.True(Play.Until(() => !Account(a).Friends.Contains(b) && !Account(b).Friends.Contains(a)));
	}

	// The search writes the player's display name into both receiver fields; the transfer goes to that name.
	[Fact]
	public void XuTransferIsPendingThenReceived()
	{
		string a = NewAccount(300000), b = NewAccount(1000);
		// b gets a display name that differs from its username, so the checks show which one the
		// search and the transfer use.
		lock (Play.Server.Sync) Account(b).ScreenName = "Ten" + b;
		LoginAs(a);
		Commands.Call("GamesScene.ButtonTransferClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTranferXu"));
		Commands.Type("InputIdReceive", b);
		Commands.Call("TransferXuScript.BtnDoSearchClick");
		Assert.True(LobbyTests.Shows("ID: " + b));
		Assert.True(Play.Until(() => Play.Label("InputReIdReceive/Label") == "Ten" + b), "the display name found");
		Commands.Type("InputValue", "100000");
		Commands.Call("TransferXuScript.OnInputValueChange");
		// The estimate takes 5% off, so 100.000 gives 95.000.
		Assert.True(LobbyTests.Shows("95000 Xu"), "the estimate uses the rate");
		Commands.Type("InputDescription", "tra_no");
		Commands.Call("TransferXuScript.BtnDoTransferClick");
		// The sender pays the full 100.000 at once (300.000 → 200.000), while the receiver's
		// balance changes only when b claims it.
		Assert.True(LobbyTests.Shows("Đã chuyển 100.000 Xu cho Ten" + b));
		Assert.True(LobbyTests.Shows("200.000"), "sender's balance");
		LoginAs(b);
		// b's transfer badge counts the one pending transfer.
		Assert.True(Play.Until(() => Play.Label("goBtnTransfer/SpriteNotify/TextNotify") == "1"), "the transfer badge");
		Commands.Call("GamesScene.ButtonTransferClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneTranferXu"));
		Commands.Call("TransferXuScript.BtnReceiveClick");
		Assert.True(Play.Until(() => Commands.Find("ScrollReceive/CellXuReceive") != null));
		Assert.Equal("95000", Play.Label("ScrollReceive/CellXuReceive/LabelXu"));
		// Clicking the cell claims the transfer: 1.000 + 95.000 = 96.000.
		Commands.Click("ScrollReceive/CellXuReceive");
		Assert.True(LobbyTests.Shows("96.000"), "receiver's balance");
		Assert.True(LobbyTests.Shows("Bạn đã nhận 95.000 Xu"), "toast and falling text (64001)");
		Assert.Equal(96000, Account(b).Balance);
		Assert.Equal(200000, Account(a).Balance);
	}

	[Fact]
	public void XuTransferFromTheFriendPopup()
	{
		string a = NewAccount(300000), b = NewAccount(1000);
		LoginAs(a);
		Commands.Call("GamesScene.ButtonFriendClick");
		Commands.Call("PanelFriendScript.ButtonTransferClick");
		Commands.Type("GroupTransfer/InputId", b);
		Commands.Call("PanelFriendScript.BtnDoSearchClick");
		Assert.True(LobbyTests.Shows("ID: " + b));
		Commands.Type("GroupTransfer/InputValue", "20000");
		Commands.Call("PanelFriendScript.OnInputValueChange");
		// The same rate: 20.000 less 5% is 19.000.
		Assert.True(LobbyTests.Shows("19.000 Xu"), "the estimate uses the rate");
		Commands.Type("GroupTransfer/InputDesc", "qua");
		Commands.Call("PanelFriendScript.BtnDoTransferClick");
		Assert.True(LobbyTests.Shows("280.000"), "sender's balance");
		// The sender is charged 20.000 (300.000 → 280.000), but the transfer stays pending for b
		// until it is claimed.
		lock (Play.Server.Sync) Assert.Equal(1, Play.Server.PendingTransfers(b));
	}

	[Fact]
	public void MerchantClickFillsTheRecipient()
	{
		LoginAs(NewAccount());
		Commands.Call("GamesScene.ButtonMerchantClick");
		Assert.True(Play.Until(() => Commands.Find("ScrollMerchant/CellXuMerchant") != null));
		Assert.True(LobbyTests.Shows("ĐạiLýMột"));
		Commands.Click("ScrollMerchant/CellXuMerchant");
		// Clicking the merchant cell puts its id, daily1, in the receiver field, while the list
		// shows its display name.
		Assert.Equal("daily1", Play.Label("InputIdReceive/Label"));
	}
}
