// Lucky wheel (pushed after login, opened with the host's `load`) and the wheel for items (from an event).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class WheelTests
{
	static GameServer.Account LogIn()
	{
		string name = "wh" + Guid.NewGuid().ToString("N").Substring(0, 8);
		GameServer.Account a;
		lock (Play.Server.Sync) a = Play.Server.State.NewAccount(name, "123456");
		Play.StartGame();
		Play.Login(name, "123456");
		return a;
	}

	static GameObject WheelEventCell()
	{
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
			a.WheelSpins = 1;
		}
		Play.StartGame();
		Play.Login(name, "123456");
		Assert.True(Play.Until(() => BemContext.GetInstance().mQuayInfo.mQuayTotal == 1), "the wheel info after login");
		Application.LoadLevel("SceneWheelGame");
		Assert.True(Play.Until(() => Play.Label("AnchorRight/BtnDay0/Label") == "Ngày 1/1000"), "the wheel scene");
		Assert.Equal("X1", Play.Label("OutsideWheel/Sprite_0/LabelX"));
		Commands.Call("WheelGameScene.BtnQuayClick");
		Assert.True(Play.Until(() => Play.Label("PanelQuayXong/Box/LabelMessage") != null, 20f), "the wheel stops on the last spin");
		long added;
		lock (Play.Server.Sync) added = a.Balance - GameServer.Settings.StartBalance;
		Assert.True(added > 0);
		Assert.Contains("cộng " + BemUtil.FormatCurrency(added) + " vào tài khoản", Play.Label("PanelQuayXong/Box/LabelMessage"));
		Commands.Call("WheelGameScene.BtnGoTpGame");
		Assert.True(Play.Until(() => Play.Label("Button Xu/Label") == BemUtil.FormatCurrencyAndRoundUp(a.Balance)), "the new balance in the lobby");
	}

	[Fact]
	public void ItemWheelFromTheEventList()
	{
		GameServer.Account a = LogIn();
		Application.LoadLevel("SceneEvent");
		Assert.True(Play.Until(() => WheelEventCell() != null), "the event list");
		UICamera.Notify(WheelEventCell(), "OnClick", null);
		Assert.True(Play.Until(() => Play.Label("LabelNumberQuay") == "2"), "the item wheel with 2 spins");
		Assert.Equal(GameServer.WheelSettings.Items.Length, GameObject.Find("UI Root/Wheel/Pieces").transform.childCount);
		Commands.Call("WheelGameForItemScript.BtnQuayClick");
		Assert.True(Play.Until(() => Play.Label("PanelMessageBox/Box/LabelContent") != null, 30f), "the gift message");
		Assert.StartsWith("Chúc", Play.Label("PanelMessageBox/Box/LabelContent"));
		Assert.Equal("1", Play.Label("LabelNumberQuay"));
		lock (Play.Server.Sync) Assert.Equal(1, a.ItemWheelSpins);
		Commands.Call("WheelGameForItemScript.BtnGoTpGame");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneEvent"));
	}
}
