// Profile: own info (popup and scene), change password, avatar, gender, another player's card.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the "game" collection, so these tests run one at a time with the game tests on the one
/// client and server.
/// </summary>
[Collection("game")]
public class LobbyProfileTests
{
	/// <summary>
	/// Reads the account from server state under the lock.
	/// </summary>
	static GameServer.Account Account(string name)
	{
		lock (Play.Server.Sync) return Play.Server.State.Find(name);
	}

	[Fact]
	public void OwnProfilePopupShowsServerData()
	{
		// The balance given here is the one the popup must show, formatted as 2.500.000.
		string name = LobbyTests.NewPlayer(2500000);
		Commands.Call("GamesScene.ButtonInfoClick");
		Assert.True(LobbyTests.Shows("Id: " + name));
		Assert.True(LobbyTests.Shows("2.500.000"));
		Assert.True(LobbyTests.Shows("Cấp độ tiếp theo: Vip 1"));
	}

	// A round of Ba cay played as the host at a 100.000 table: the big win goes to the marquee, the round to the profile.
	[Fact]
	public void OwnProfileSceneShowsAchievements()
	{
		GameServer.Table table;
		lock (Play.Server.Sync) table = Play.Server.TablesOf("bacay").First(t => t.Blind == 100000 && !t.Playing && t.Seats.All(x => x.Bot));
		string name = Game4.Sit(Game4.BacayButton, true, table);
		// Start, then flip all, then wait up to 20 s for the "Ván mới" action that marks the
		// result.
		Assert.True(Game4.ClickAction("Bắt đầu"));
		Assert.True(Play.Until(() => Game4.ClickAction("Lật tất")), "dealt");
		Assert.True(Play.Until(() => Game4.Action("Ván mới") != null, 20), "the result");
		Assert.True(LobbyTests.Shows("Xu trong bàn Ba cây!"), "a win of 100.000 or more in the marquee");
		Commands.Run("load ScenePlayerInfo");
		Assert.True(LobbyTests.Shows("Id: " + name));
		Assert.True(Play.Until(() => Commands.Find("CellPlayerGameInfo/LabelGame") != null));
		Assert.Equal("Ba cây", Play.Label("CellPlayerGameInfo/LabelGame"));
		// Exactly one round is recorded: wins plus losses on the Ba cây row is 1.
		Assert.Equal(1, int.Parse(Play.Label("CellPlayerGameInfo/LabelWin")) + int.Parse(Play.Label("CellPlayerGameInfo/LabelLose")));
	}

	[Fact]
	public void ChangedPasswordIsTheOneTheNextLoginNeeds()
	{
		string name = LobbyTests.NewPlayer();
		Commands.Call("GamesScene.ButtonInfoClick");
		Commands.Call("PanelMyInfoScript.ButtonChangePwdClick");
		Assert.True(Play.Until(() => Commands.Find("Box/TextPwd1") != null));
		// Both fields hold the same new password.
		Commands.Type("Box/TextPwd1", "moi12345");
		Commands.Type("Box/TextPwd2", "moi12345");
		Commands.Call("PanelChangePwd.ButtonChangePwdClick");
		Assert.True(LobbyTests.Shows("Đổi mật khẩu thành công"));
		// Logging out and in with the old password must fail with the wrong-password message
		// before the new password works.
		Commands.Call("GamesScene.ButtonBackClick");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneLogin"));
		Commands.Type("TextFieldUsername", name);
		Commands.Type("TextFieldPassword", "123456");
		Commands.Call("LoginScene.ButtonLoginClick");
		Assert.True(LobbyTests.Shows("mật khẩu không đúng"));
		Play.Login(name, "moi12345");
	}

	[Fact]
	public void AvatarByUploadAndByDevice()
	{
		string name = LobbyTests.NewPlayer();
		Commands.Run("load ScenePlayerInfo");
		Assert.True(Play.Until(() => Application.loadedLevelName == "ScenePlayerInfo"));
		// Uploads three bytes through the session, and the server must then store an avatar name
		// that starts with avatar_ and the username.
		BemContext.GetInstance().session.UploadAvatarImage(new byte[] { 1, 2, 3 });
		Assert.True(LobbyTests.Shows("Tải avatar thành công"));
		Assert.True(Play.Until(() => Account(name).Avatar.StartsWith("avatar_" + name)));
		Commands.Run("load SceneGames");
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneGames"));
		LobbyTests.Wait(0.5f);
		Commands.Call("GamesScene.ButtonInfoClick");
		Commands.Call("PanelMyInfoScript.ChangeAvatar");
		// ChangeAvatar goes through AndroidJavaObject, whose recorded Calls must include the
		// upload call with the username.
		Assert.Contains("vn.game.gdg2016.UnityPlayerActivity.uploadAvatar(" + name + ")", AndroidJavaObject.Calls);
		Assert.True(LobbyTests.Shows(AndroidJavaObject.UploadedAvatarMessage), "the device's message");
		PanelMyInfoScript info = Commands.Find("PanelMyInfo").GetComponent<PanelMyInfoScript>();
		// The null-conditional keeps the poll false until a texture is set; the picture is the one
		// loaded from UploadedAvatarLink, 64 wide.
		Assert.True(Play.Until(() => info.goTextuteAvt.GetComponent<UITexture>().mainTexture?.width == 64), "the new picture");
		Assert.Equal(AndroidJavaObject.UploadedAvatarLink + name + ".png", BemContext.GetInstance().mInfo.imageAvatarName);
	}

	[Fact]
	public void GenderPromptOnFirstEntry()
	{
		// No gender is set on this account, so login stops at the gender popup.
		string name = "gen" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
		lock (Play.Server.Sync) Play.Server.State.NewAccount(name, "123456");
		Play.StartGame();
		Play.Login(name, "123456");
		Assert.True(Play.Until(() => Commands.Find("PanelGender") != null));
		Commands.Call("PanelSelectGender.ButtonFemaleClick");
		Commands.Call("PanelSelectGender.ButtonUpdateClick");
		Assert.True(LobbyTests.Shows("Cập nhật thông tin thành công!"));
		// Female is stored as Gender 2.
		Assert.Equal(2, Account(name).Gender);
	}

	[Fact]
	public void AnotherPlayersCard()
	{
		string name = LobbyTests.NewPlayer();
		Commands.Call("GamesScene.ShowPopupInfo PanelPlayerInfo");
		PanelPlayerInfo card = Commands.Find("PanelPlayerInfo").GetComponent<PanelPlayerInfo>();
		// The card is filled directly with the demo2 account's info, under the lock because it
		// reads server state.
		lock (Play.Server.Sync) card.SetPlayerInfo(Play.Server.UserInfo(Play.Server.State.Find("demo2")), null);
		Assert.True(LobbyTests.Shows("Demo2"));
		Commands.Call("PanelPlayerInfo.ButtonAction_2_Click");
		// Action 2 only shows the VIP message, so the server must get no Action_2 request.
		Assert.True(LobbyTests.Shows("Lên VIP để sử dụng bạn nhé!"));
		Commands.Call("PanelPlayerInfo.ButtonAction_1_Click");
		// Action 1 sends "Action_1_start@demo2" with service 50.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 50 && r.Username == name && ((bem.proto.CommonString)r.Body).value == "Action_1_start@demo2", 5000));
		Assert.Null(Play.Server.Received.FirstOrDefault(r => r.Service == 50 && r.Username == name && ((bem.proto.CommonString)r.Body).value.StartsWith("Action_2")));
		// The popup is opened and filled again before the friend request.
		Commands.Call("GamesScene.ShowPopupInfo PanelPlayerInfo");
		lock (Play.Server.Sync) Commands.Find("PanelPlayerInfo").GetComponent<PanelPlayerInfo>().SetPlayerInfo(Play.Server.UserInfo(Play.Server.State.Find("demo2")), null);
		Commands.Call("PanelPlayerInfo.ButtonMakeFriendClick");
		Assert.True(LobbyTests.Shows("Đã gửi lời mời kết bạn tới Demo2"));
	}
}
