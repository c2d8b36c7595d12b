// Account: log in (password, quick, Facebook), register, recover password, log out, duplicate login,
// server-ordered switch, update prompt, settings, choose server.
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using bem.proto;
using Prime31.WinPhoneSocialNetworking;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the running game through Commands, as a player would, and checks both what the screens
/// show and what the test GameServer behind Play.Server received. Tests create their own accounts,
/// or use demo1 where the server must refuse or an existing name is needed. Every change to the
/// shared server state is made under Play.Server.Sync. Tests that change server versions or start a
/// second server undo this in finally, so later tests in the shared "game" collection meet the
/// first server again even after a failed assert.
/// </summary>
[Collection("game")]
public class AccountTests
{
	/// <summary>
	/// Polls the text dump of the whole scene tree and matches any substring, so it also matches
	/// sprite names and component lists; it returns false after the timeout (10 seconds by default)
	/// rather than hanging.
	/// </summary>
	static bool Shows(string text, float seconds = 10f)
	{
		return Play.Until(() => Commands.Tree("").Contains(text), seconds);
	}

	static bool Reaches(string scene)
	{
		return Play.Until(() => Application.loadedLevelName == scene);
	}

	/// <summary>
	/// Each call gives a fresh name, e.g. "acc" plus the first 8 hex digits of a new Guid, so no
	/// two tests share an account; the account is created under Sync because server threads also
	/// read State.
	/// </summary>
	static string NewAccount()
	{
		string name = "acc" + Guid.NewGuid().ToString("N").Substring(0, 8);
		lock (Play.Server.Sync) Play.Server.State.NewAccount(name, "123456");
		return name;
	}

	/// <summary>
	/// Types and taps without waiting for any scene, so callers can check refusals and prompts that
	/// stop a login half way.
	/// </summary>
	static void TapLogin(string name, string password)
	{
		Commands.Type("TextFieldUsername", name);
		Commands.Type("TextFieldPassword", password);
		Commands.Call("LoginScene.ButtonLoginClick");
	}

	/// <summary>
	/// Waits for the first request with this service whose body is a CommonVectorValue passing
	/// match; gives null when none came within 5000.
	/// </summary>
	static CommonVectorValue Sent(int service, Func<CommonVectorValue, bool> match)
	{
		GameServer.Request r = Play.Server.WaitFor(x => x.Service == service && x.Body is CommonVectorValue && match((CommonVectorValue)x.Body), 5000);
		return r == null ? null : (CommonVectorValue)r.Body;
	}

	[Fact]
	public void PasswordLoginOpensTheLobby()
	{
		string name = NewAccount();
		Play.StartGame();
		Play.Login(name, "123456");
		Assert.Equal(name, BemContext.GetInstance().mInfo.username);
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 152 && r.Username == name, 5000));
		// The balance is shown with a dot as the thousands separator.
		Assert.True(Shows("100.000"), "the Xu balance");
	}

	[Fact]
	public void LoginSendsThePasswordEncryptedWithTheServerSeed()
	{
		string name = NewAccount();
		Play.StartGame();
		Play.Login(name, "123456");
		// Two service 1 requests are expected: one with an empty string list, and the login itself
		// with the name first and the encrypted password second.
		Assert.NotNull(Sent(1, v => v.lstStringValue.Count == 0));
		CommonVectorValue auth = Sent(1, v => v.lstStringValue.Count > 1 && v.lstStringValue[0] == name);
		Assert.Equal(BemUtil.EncryptNew("123456", Play.Server.LoginSeed), auth.lstStringValue[1]);
		Assert.NotEqual("123456", auth.lstStringValue[1]);
	}

	[Fact]
	public void WrongPasswordIsRefusedWithTheServersToast()
	{
		Play.StartGame();
		TapLogin("demo1", "sai-mat-khau");
		Assert.True(Shows("Tên đăng nhập hoặc mật khẩu không đúng"));
		Assert.Equal("SceneLogin", Application.loadedLevelName);
	}

	[Fact]
	public void QuickLoginPlaysAsTheDevicesGuest()
	{
		Play.StartGame();
		Commands.Call("LoginScene.ButtonLoginQuickClick");
		Assert.True(Reaches("SceneGames"));
		Assert.NotNull(Sent(357, v => v.lstStringValue[0] == BemContext.GetInstance().mInfo.deviceId));
		// The empty-string fallback keeps StartsWith from throwing while the label does not exist
		// yet.
		Assert.True(Play.Until(() => (Play.Label("Button Info/Label") ?? "").StartsWith("Khách")));
	}

	[Fact]
	public void FacebookLoginOnAndroidAndThroughPrime31()
	{
		Play.StartGame();
		Commands.Call("LoginScene.ButtonLoginFacebookClick");
		Assert.True(Reaches("SceneGames"));
		Assert.NotNull(Sent(100, v => v.lstStringValue[0] == FacebookAccess.TestUserId && v.lstStringValue[1] == FacebookAccess.TestAccessToken));
		Assert.Equal("fb" + FacebookAccess.TestUserId, CommonPreference.GetInstance().GetUserIdFb());

		// The second half restarts the game and logs in again through DoLoginViaFb, given the
		// argument true.
		Play.StartGame();
		Commands.Call("LoginScene.DoLoginViaFb true");
		Assert.True(Reaches("SceneGames"));
		Assert.Equal(FacebookAccess.TestUserId, BemContext.GetInstance().fbId);
		Assert.Equal("fb" + FacebookAccess.TestUserId, BemContext.GetInstance().mInfo.username);
	}

	[Fact]
	public void RegisterThenLogInWithTheNewAccount()
	{
		Play.StartGame();
		Commands.Call("LoginScene.ButtonRegisterClick");
		Assert.True(Reaches("SceneRegister"));
		// demo1 already exists, so the first attempt must be refused before a fresh "new" name is
		// registered.
		Register("demo1");
		Assert.True(Shows("Tên đăng nhập đã tồn tại"));

		string name = "new" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Register(name);
		Assert.True(Shows("Đăng ký thành công tài khoản " + name));
		Commands.Call("MsgBoxScript.ButtonCloseClick");
		Assert.True(Reaches("SceneLogin"));
		// The login screen must come back with the new name already typed, which is why the login
		// tap below types nothing.
		Assert.True(Play.Until(() => Commands.Find("TextFieldUsername").GetComponent<UIInput>().value == name));
		Commands.Call("LoginScene.ButtonLoginClick");
		Assert.True(Reaches("SceneGames"));
		Assert.Equal(name, BemContext.GetInstance().mInfo.username);
	}

	static void Register(string name)
	{
		Commands.Type("TextFieldUsername", name);
		Commands.Type("TextFieldPassword", "abcdef");
		Commands.Type("TextFieldPassword2", "abcdef");
		Commands.Type("TextFieldPhone", "0912345678");
		// The captcha is read off its label and typed back.
		Commands.Type("TextFieldCaptra", Play.Label("LabelCaptra"));
		Commands.Call("RegisterScene.ButtonRegisterClick");
	}

	[Fact]
	public void RecoverPasswordHandsTheSmsToTheDevice()
	{
		Play.StartGame();
		Commands.Call("LoginScene.ButtonForgetPwdClick");
		Commands.Type("TextUsername", "demo1");
		// Emptied first so the Contains check can only match the call this tap makes; the list is
		// shared, hence the lock.
		lock (AndroidJavaObject.Calls) AndroidJavaObject.Calls.Clear();
		Commands.Call("PanelRecoverPwd.ButtonGoToClick");
		// The expected text is "sms:", the number, "&body=", the code, a space and the user name,
		// all from the server settings.
		string sms = "sms:" + GameServer.Settings.RecoverPwdNumber + "&body=" + GameServer.Settings.RecoverPwdCode + " demo1";
		lock (AndroidJavaObject.Calls) Assert.Contains("vn.game.gdg2016.UnityPlayerActivity.sendSms(" + sms + ")", AndroidJavaObject.Calls);
		Assert.True(Play.Until(() => Commands.Find("PanelRecoverPwd") == null));
	}

	[Fact]
	public void LogoutGoesBackToTheLoginScreen()
	{
		string name = NewAccount();
		Play.StartGame();
		Play.Login(name, "123456");
		Commands.Call("GamesScene.ButtonBackClick");
		Assert.True(Reaches("SceneLogin"));
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 7 && r.Username == name, 5000));
		// The server must also drop the session, not just receive the logout request.
		Assert.True(Play.Until(() => Play.Server.SessionOf(name) == null));
	}

	[Fact]
	public void LoginFromASecondDeviceSendsTheFirstBackToLogin()
	{
		string name = NewAccount();
		Play.StartGame();
		Play.Login(name, "123456");
		// A raw second connection sends the same login the client sent (name and password
		// encrypted with the same seed), which must push the first client back to the login
		// screen; the using block closes it at the end.
		using (TcpClient second = new TcpClient("127.0.0.1", Play.Server.Port))
		{
			CommonVectorValue auth = new CommonVectorValue();
			auth.lstStringValue.Add(name);
			auth.lstStringValue.Add(BemUtil.EncryptNew("123456", Play.Server.LoginSeed));
			byte[] packet = Packet(1, auth);
			second.GetStream().Write(packet, 0, packet.Length);
			Assert.True(Shows("Tài khoản của bạn đã đăng nhập ở nơi khác"));
			Commands.Call("MsgBoxScript.ButtonCloseClick");
			Assert.True(Reaches("SceneLogin"));
		}
	}

	/// <summary>
	/// Frames a message the way the server reads it: the bytes 'K' and '2', then the service and
	/// the body length as 4-byte big-endian ints, then the body; e.g. service 1 with a 10-byte body
	/// gives K 2 0 0 0 1 0 0 0 10 and the 10 body bytes.
	/// </summary>
	static byte[] Packet(int service, object message)
	{
		MemoryStream body = new MemoryStream();
		new BmLibSerializer().Serialize(body, message);
		MemoryStream packet = new MemoryStream();
		packet.Write(new byte[] { (byte)'K', (byte)'2' }, 0, 2);
		foreach (int value in new[] { service, (int)body.Length })
			packet.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
		body.WriteTo(packet);
		return packet.ToArray();
	}

	[Fact]
	public void ServerOrderedSwitchReconnectsToTheOtherServer()
	{
		string name = NewAccount();
		// Its port is read back from other.Port below, where the client must end up connected.
		GameServer.Server other = new GameServer.Server(0);
		other.Start();
		try
		{
			Play.StartGame();
			Play.Login(name, "123456");
			// After the switch order the client must return to login, reach the other server
			// (service 150 there) and keep its port as the chosen server.
			lock (Play.Server.Sync) Assert.True(Play.Server.OrderSwitch(name, "127.0.0.1", other.Port, "Chuyển sang máy chủ 2"));
			Assert.True(Reaches("SceneLogin"));
			Assert.True(Play.Until(() => other.Received.Any(r => r.Service == 150)));
			Assert.Equal(other.Port, ServerManager.GetInstance().GetServerInfo().mPort);
		}
		finally
		{
			BackToFirstServer(other);
		}
	}

	/// <summary>
	/// Called from finally: chooses server 0 again, drops the socket and stops the second server,
	/// so later tests start from the first server.
	/// </summary>
	static void BackToFirstServer(GameServer.Server other)
	{
		ServerManager.GetInstance().ChoosenServer(0);
		BemContext.GetInstance().DisconnectSocket();
		other.Stop();
	}

	[Fact]
	public void UpdatePromptRecommendedLetsThroughForcedDoesNot()
	{
		try
		{
			// A recommended version lets the player choose: accepting opens the update URL,
			// closing carries on into the games.
			lock (Play.Server.Sync) Play.Server.VersionRecommended = "4.3.0";
			Play.StartGame();
			TapLogin("demo1", "123456");
			Assert.True(Shows("Đã có phiên bản mới"));
			Commands.Call("PanelUpdate.aceptUpdate");
			Assert.Equal(GameServer.Settings.UpdateUrl, Application.lastOpenedURL);
			Commands.Call("PanelUpdate.onClose");
			Assert.True(Reaches("SceneGames"));

			// The recommended version is still set here; with the forced one as well, closing the
			// prompt must leave the player on the login screen.
			lock (Play.Server.Sync) Play.Server.VersionForced = "4.3.0";
			Play.StartGame();
			TapLogin("demo1", "123456");
			Assert.True(Shows("Bạn cần cập nhật phiên bản mới"));
			Commands.Call("PanelUpdate.onClose");
			Assert.True(Play.Until(() => Commands.Find("PanelUpdate") == null));
			Assert.Equal("SceneLogin", Application.loadedLevelName);
		}
		finally
		{
			lock (Play.Server.Sync)
			{
				// Restored from the server settings, whatever the test reached.
				Play.Server.VersionRecommended = GameServer.Settings.VersionRecommended;
				Play.Server.VersionForced = GameServer.Settings.VersionForced;
			}
		}
	}

	[Fact]
	public void SettingsSwitchSoundAndVibration()
	{
		Play.StartGame();
		Commands.Call("LoginScene.ShowSetting");
		// Assumes sound starts on; the two taps below turn sound and vibration off, and both
		// preferences must then read false.
		Assert.True(Shows("CheckSound [UISprite, UIButton] sprite=\"checkbox_on\""));
		Commands.Call("PanelSetting.CheckSound");
		Commands.Call("PanelSetting.CheckVib");
		Assert.True(Shows("CheckSound [UISprite, UIButton] sprite=\"checkbox_off\""));
		Assert.False(CommonPreference.GetInstance().GetSoundSetting());
		Assert.False(CommonPreference.GetInstance().GetVibrationSetting());
		Commands.Call("PanelSetting.ButtonCloseClick");
		Assert.True(Play.Until(() => Commands.Find("PanelSetting") == null));
	}

	[Fact]
	public void ChooseServerConnectsToTheChosenOne()
	{
		GameServer.Server other = new GameServer.Server(0);
		other.Start();
		try
		{
			Play.StartGame();
			// One server per line as host:port and a title; LoadDefaultServer reads the list
			// again, so cell 1 of the list is the second server.
			ServerManager.SERVER_SETTING = "127.0.0.1:" + Play.Server.Port + " Máy chủ 1\n127.0.0.1:" + other.Port + " Máy chủ 2";
			ServerManager.GetInstance().LoadDefaultServer();
			Commands.Call("LoginScene.SHowPanelServerSelection");
			Assert.True(Shows("Chọn máy chủ"));
			GameObject cell = Commands.Find("Box/Scroll View").transform.GetChild(1).gameObject;
			Assert.Equal("Máy chủ 2", cell.transform.Find("LabelTitle").GetComponent<UILabel>().text);
			// Sends OnClick straight to the cell, as a tap would.
			UICamera.Notify(cell, "OnClick", null);
			Assert.True(Play.Until(() => other.Received.Any(r => r.Service == 150)));
			// The argument-less Login is expected to log in as demo1, as the request checked on
			// the other server shows.
			Play.Login();
			Assert.NotNull(other.WaitFor(r => r.Service == 152 && r.Username == "demo1", 5000));
		}
		finally
		{
			BackToFirstServer(other);
		}
	}
}
