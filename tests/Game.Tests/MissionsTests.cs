// Missions (popup and scene), free koin through Facebook, the daily koin code and gift codes.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class MissionsTests
{
	/// <summary>
	/// Reads the stored balance under the server's Sync lock, so the read cannot interleave with
	/// the server changing its state.
	/// </summary>
	static long Balance(string name)
	{
		lock (Play.Server.Sync) return Play.Server.State.Find(name).Balance;
	}

	/// <summary>
	/// Simulates a tap by sending OnClick to the cell's game object through UICamera.Notify, with
	/// no pointer involved.
	/// </summary>
	static void Tap(CellMissionScript cell)
	{
		UICamera.Notify(cell.gameObject, "OnClick", null);
	}

	[Fact]
	public void MissionsShowAndPayOnce()
	{
		// The balance moves as follows: it starts at 300000. Rating (mission 4) adds 5000 to reach
		// 305000. Sharing (mission 9) adds 3000 once to reach 308000. Inviting (mission 5) adds
		// 2000 to reach 310000.
		string me = TopsTests.NewPlayer(300000);
		Commands.Call("GamesScene.ButtonFreeKoinClick");
		Assert.True(TopsTests.Shows("Đánh giá game"), "the mission list");
		Assert.True(TopsTests.Shows("Chia sẻ game lên Facebook để nhận 3.000 Xu"));
		Assert.DoesNotContain("Hiện chưa có nhiệm vụ", Commands.Tree(""));
		Tap(TopsTests.Objects<CellMissionScript>().First(c => c.missionData.id == 4));
		Assert.True(Play.Until(() => Balance(me) == 305000), "rating the app pays 5.000 Xu");
		Assert.True(TopsTests.Shows("305.000"), "the lobby's balance");
		// Waits for the list to reload with mission 4 at status 1. The count of three finished
		// missions at the end depends on this.
		Assert.True(Play.Until(() => TopsTests.Objects<CellMissionScript>().Any(c => c.missionData.id == 4 && c.missionData.status == 1)), "reloaded as done");
		// share through the device: the native side calls back when the post is made
		Tap(TopsTests.Objects<CellMissionScript>().First(c => c.missionData.id == 9));
		// The shared call log is read under its own lock while it is searched for the native share
		// request.
		lock (AndroidJavaObject.Calls) Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("shareFacebook(http://portal.example/)"));
		Commands.Call("PanelMissionScript.FacebookSharedByAndroid ok");
		// The callback is sent twice on purpose. Only the first completion pays, so the balance
		// ends exactly 3000 higher.
		Commands.Call("PanelMissionScript.FacebookSharedByAndroid ok");
		Assert.True(TopsTests.Shows("Nhiệm vụ đã được hoàn thành trước đó"), "a second completion is refused");
		Assert.Equal(308000, Balance(me));
		// invite through the device: the native side answers with the invited friends' ids
		Tap(TopsTests.Objects<CellMissionScript>().First(c => c.missionData.id == 5));
		lock (AndroidJavaObject.Calls) Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("inviteFacebook()"));
		Commands.Call("PanelMissionScript.FacebookInvitedByAndroid (111,222)");
		// The native answer "(111,222)" must reach the server on service 40000 as strings prefixed
		// with "fbid_". WaitFor fails the test if no such request arrives in time.
		Assert.Equal(new[] { "fbid_111", "fbid_222" }, ((bem.proto.CommonVectorValue)Play.Server.WaitFor(r => r.Service == 40000 && r.Username == me, 5000).Body).lstStringValue);
		Assert.True(Play.Until(() => Balance(me) == 310000), "inviting pays 2.000 Xu");
		// the free-koin scene lists the same missions, with their state
		Commands.Run("load SceneFreeKoin");
		// The three finished missions are 4, 9 and 5, each completed earlier in this test.
		Assert.True(Play.Until(() => TopsTests.Objects<CellMissionScript>().Count(c => c.missionData.status == 1) == 3));
		Assert.True(TopsTests.Shows("Thực hiện"), "the missions still to do");
		Assert.DoesNotContain("Hiện chưa có nhiệm vụ", Commands.Tree(""));
	}

	[Fact]
	public void FreeKoinThroughFacebook()
	{
		// Clearing the Facebook id and token makes the player start logged out. That is why the
		// first share attempt asks for a login.
		BemContext.GetInstance().fbId = string.Empty;
		BemContext.GetInstance().fbTokenAccess = string.Empty;
		string me = TopsTests.NewPlayer(100000);
		Commands.Run("load SceneFreeKoinFacebook");
		Assert.True(TopsTests.Shows("Thích trang Facebook để nhận 3.000 Xu"));
		// "no mission" only when the list has none this scene shows: a known mission then another one, then none
		Play.Server.Push(me, 3605, new bem.proto.CommonVectorValue { lstIntValue = { 7, 3000, 0, 4, 5000, 0 }, lstStringValue = { "Thích trang", "Thích trang mới", "", "Đánh giá game", "", "" } });
		Assert.True(TopsTests.Shows("Thích trang mới"));
		Assert.DoesNotContain("Hiện chưa có nhiệm vụ", Commands.Tree(""));
		// An empty vector leaves no missions, which brings up the placeholder text.
		Play.Server.Push(me, 3605, new bem.proto.CommonVectorValue());
		Assert.True(TopsTests.Shows("Hiện chưa có nhiệm vụ"), "an empty list");
		Commands.Call("FreeKoinFacebookScene.ButtonShareFacebookClick");
		Assert.True(TopsTests.Shows("Đăng nhập Facebook để sử dung được chức năng này."));
		Commands.Call("FreeKoinFacebookScene.ButtonLoginFacebookClick");
		Assert.True(TopsTests.Shows("Đã đăng nhập Facebook"));
		Assert.Null(Commands.Find("BtnLoginFb"));
		Commands.Call("FreeKoinFacebookScene.ButtonShareFacebookClick");
		Assert.True(Play.Until(() => Balance(me) == 103000), "sharing pays 3.000 Xu");
		Assert.True(Play.Until(() => Commands.Find("BtnShare") == null), "the share row shows it done");
		// The share request on service 3504 carries the stubbed Facebook test user id as its first
		// string.
		Assert.Equal(Prime31.WinPhoneSocialNetworking.FacebookAccess.TestUserId, ((bem.proto.CommonVectorValue)Play.Server.WaitFor(r => r.Service == 3504 && r.Username == me, 5000).Body).lstStringValue[0]);
	}

	[Fact]
	public void DailyKoinCodeOncePerDay()
	{
		string me = TopsTests.NewPlayer(100000);
		Commands.Call("GamesScene.ShowPopupInfo PanelGetKoinDaily");
		Commands.Type("TextInput", "SAIMA");
		Commands.Call("PanelGetKoinDaily.ButtonDone");
		// The wrong code is refused, and the popup closes as it does after any submit.
		Assert.True(TopsTests.Shows("Mã nhận Xu không đúng"));
		Assert.True(Play.Until(() => Commands.Find("PanelGetKoinDaily") == null));
		// There are two passes with the correct daily code. The first pays 2000, taking the
		// balance from 100000 to 102000. The second is refused with the already-received message,
		// so the balance stays at 102000.
		for (int i = 0; i < 2; i++)
		{
			Commands.Call("GamesScene.ShowPopupInfo PanelGetKoinDaily");
			Commands.Type("TextInput", GameServer.MissionSettings.DailyCode());
			Commands.Call("PanelGetKoinDaily.ButtonDone");
			Assert.True(Play.Until(() => Commands.Find("PanelGetKoinDaily") == null));
		}
		Assert.True(TopsTests.Shows("Hôm nay bạn đã nhận Xu rồi"));
		Assert.Equal(102000, Balance(me));
		Assert.True(TopsTests.Shows("102.000"));
	}

	[Fact]
	public void GiftCodeOnceAndWrongCodeRefused()
	{
		string me = TopsTests.NewPlayer(100000);
		// The same code is entered twice and then an unknown one. Only the first pays 10000, so
		// every message box shows 110.000, including the first.
		string[] codes = { "TANTHU2016", "TANTHU2016", "KHONGCO" };
		string[] answers = { "Bạn nhận được 10.000 Xu", "Mã quà tặng đã được sử dụng", "Mã quà tặng không đúng" };
		for (int i = 0; i < 3; i++)
		{
			// Menu item 8 reopens the gift-code panel on each pass, because the panel closes after
			// every submit.
			Commands.Call("GamesScene.HomeMenuClick 8");
			Commands.Type("TextGiftCode", codes[i]);
			Commands.Call("PanelGiftCode.ButtonReceiveGiftClick");
			Assert.True(Play.Until(() => Commands.Find("PanelGiftCode") == null));
			Assert.True(TopsTests.Shows(answers[i]), answers[i]);
			Assert.True(TopsTests.Shows("Số Xu hiện tại:110.000"), "the message box shows the balance");
		}
		Assert.Equal(110000, Balance(me));
	}
}
