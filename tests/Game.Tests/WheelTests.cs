// Lucky wheel (pushed after login, opened with the host's `load`) and the wheel for items (from an event).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game client against the in-process server in Play to test both wheels end to end.
/// Each test makes its own account with a random name, touching server state under
/// Play.Server.Sync, then starts the game and logs in. The lucky wheel test seeds two spins, spins
/// twice and checks each message against the server's balance. The item wheel test opens the wheel
/// from the event list and checks that one spin is used.
/// </summary>
[Collection("game")]
public class WheelTests
{
	static GameServer.Account LogIn()
	{
		// Eight hex characters of a new GUID keep account names apart between tests that share one
		// server.
		string name = "wh" + Guid.NewGuid().ToString("N").Substring(0, 8);
		GameServer.Account a;
		lock (Play.Server.Sync) a = Play.Server.State.NewAccount(name, "123456");
		Play.StartGame();
		Play.Login(name, "123456");
		return a;
	}

	static GameObject WheelEventCell()
	{
		// Picks the event cell by its title label text, giving null when no cell has that title
		// yet.
		return UnityEngine.Object.FindObjectsOfType(typeof(CellEventScript)).Cast<CellEventScript>().Select(c => c.gameObject)
			.FirstOrDefault(g => g.transform.Find("LabelTitle").GetComponent<UILabel>().text == "Vòng quay vật phẩm");
	}

	[Fact]
	public void LuckyWheelSpinsUntilNoSpinIsLeft()
	{
		GameServer.Account a;
		string name = "wh" + Guid.NewGuid().ToString("N").Substring(0, 8);
		lock (Play.Server.Sync)
		{
			a = Play.Server.State.NewAccount(name, "123456");
			// Set before login, inside the same lock, so the wheel info pushed at login carries
			// two spins.
			a.WheelSpins = 2;
		}
		Play.StartGame();
		Play.Login(name, "123456");
		Assert.True(Play.Until(() => BemContext.GetInstance().mQuayInfo.mQuayTotal == 2), "the wheel info after login");
		Application.LoadLevel("SceneWheelGame");
		Assert.True(Play.Until(() => Play.Label("AnchorRight/BtnDay0/Label") == "Ngày 1/1000"), "the wheel scene");
		Assert.Equal("X1", Play.Label("OutsideWheel/Sprite_0/LabelX"));
		// each spin's message shows the balance the server holds
		Commands.Call("WheelGameScene.BtnQuayClick");
		Assert.True(Play.Until(() => Play.Label("PanelMessageBox/Box/LabelContent") != null, 20f), "the wheel stops, a spin left");
		long first;
		lock (Play.Server.Sync) first = a.Balance;
		Assert.Contains("tài khoản hiện tại của bạn là:" + BemUtil.FormatCurrency(first), Play.Label("PanelMessageBox/Box/LabelContent"));
		Commands.Call("MsgBoxScript.ButtonCloseClick");
		// the next spin once the outer wheel has stopped too
		Assert.True(Play.Until(() => { Commands.Call("WheelGameScene.BtnQuayClick"); return Play.Server.Received.Count(r => r.Service == 3512 && r.Username == name) == 2; }, 20f), "the second spin");
		Assert.True(Play.Until(() => Play.Label("PanelQuayXong/Box/LabelMessage") != null, 20f), "the wheel stops on the last spin");
		long added;
		// Subtracting the balance after the first spin leaves only what the last spin added.
		lock (Play.Server.Sync) added = a.Balance - first;
		Assert.True(added > 0);
		Assert.Contains("cộng " + BemUtil.FormatCurrency(added) + " vào tài khoản, tài khoản hiện tại của bạn là:" + BemUtil.FormatCurrency(a.Balance), Play.Label("PanelQuayXong/Box/LabelMessage"));
		Commands.Call("WheelGameScene.BtnGoTpGame");
		Assert.True(Play.Until(() => Play.Label("Button Xu/Label") == BemUtil.FormatCurrencyAndRoundUp(a.Balance)), "the new balance in the lobby");
	}

	[Fact]
	public void ItemWheelFromTheEventList()
	{
		GameServer.Account a = LogIn();
		Application.LoadLevel("SceneEvent");
		Assert.True(Play.Until(() => WheelEventCell() != null), "the event list");
		// Sends OnClick straight to the cell, as a tap would.
		UICamera.Notify(WheelEventCell(), "OnClick", null);
		Assert.True(Play.Until(() => Play.Label("LabelNumberQuay") == "2"), "the item wheel with 2 spins");
		Assert.Equal(GameServer.WheelSettings.Items.Length, GameObject.Find("UI Root/Wheel/Pieces").transform.childCount);
		Commands.Call("WheelGameForItemScript.BtnQuayClick");
		Assert.True(Play.Until(() => Play.Label("PanelMessageBox/Box/LabelContent") != null, 30f), "the gift message");
		Assert.StartsWith("Chúc", Play.Label("PanelMessageBox/Box/LabelContent"));
		Assert.Equal("1", Play.Label("LabelNumberQuay"));
		// The server's count matches the label, so the spin was spent on both sides.
		lock (Play.Server.Sync) Assert.Equal(1, a.ItemWheelSpins);
		Commands.Call("WheelGameForItemScript.BtnGoTpGame");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneEvent"));
	}
}
