// Stand-in for the game server: the account services (init config, login, register, quick and Facebook
// login, logout, blinds, balance, change password). Every reply has the body type that InputHandler reads
// for its service id.
//
// Login seed: the password travels as BemUtil.EncryptNew(password, seed), a one-way hash, and service 33
// sends the new password hashed the same way. So the server hands out one seed, drawn at random when it
// starts, to every login; an account whose password was changed keeps the received hash as its password
// and stays valid for as long as the server (and so the in-memory account) lives.
using System.Collections.Generic;
using bem.proto;

namespace GameServer
{
	public partial class Session
	{
		public string ClientVersion = "";   // from the init config (150)
		public bool LobbyPending;           // logged in, the lobby pushes held back by an update prompt
	}

	public partial class Server
	{
		public const int LoggedIn = -2;   // hook: [Service(Server.LoggedIn)] handlers run after each login
		public readonly int LoginSeed = new System.Random().Next(1, 100000);
		int quickCount;
		// The versions sent with each login (a test raises them to see the update prompt).
		public string VersionRecommended = Settings.VersionRecommended, VersionForced = Settings.VersionForced;
		public string SwitchTo;   // "host:port": each login is then ordered to that server (Program's --switch)

		// 150: [version, cp, platform] -> the SMS syntax for password recovery.
		[Service(150)]
		void InitConfig(Session s, CommonVectorValue req)
		{
			s.ClientVersion = req.lstStringValue.Count > 0 ? req.lstStringValue[0] : "";
			SmsSyntax sms = new SmsSyntax { serviceNumber = Settings.RecoverPwdNumber, serviceCode = Settings.RecoverPwdCode, tag = "" };
			Send(s, 150, new InitInfoResponse { smsRecoverPwd = sms });
		}

		// 1, empty body: hand out the seed. 1, [usn, EncryptNew(pwd, seed), ...]: check and log in.
		[Service(1)]
		void Login(Session s, CommonVectorValue req)
		{
			if (req.lstStringValue.Count < 2)
			{
				Send(s, 1, new LoginResponse { genSeed = true, seedCode = LoginSeed });
				return;
			}
			Account a = State.Find(req.lstStringValue[0]);
			string sent = req.lstStringValue[1];
			bool ok = a != null && (a.PasswordHash != null ? sent == a.PasswordHash
				: a.Password != null && sent == BemUtil.EncryptNew(a.Password, LoginSeed));
			if (!ok)
			{
				Toast(s, "Tên đăng nhập hoặc mật khẩu không đúng");
				return;
			}
			LogIn(s, a);
		}

		// 357: [deviceId, deviceName, ...] -> the device's guest account, answered as a login under 1.
		[Service(357)]
		void LoginQuick(Session s, CommonVectorValue req)
		{
			string deviceId = req.lstStringValue.Count > 0 ? req.lstStringValue[0] : "";
			Account a = null;
			foreach (Account x in State.Accounts.Values)
			{
				if (x.DeviceId != null && x.DeviceId == deviceId) a = x;
			}
			if (a == null)
			{
				string name;
				do name = "khach" + (++quickCount); while (State.Find(name) != null);
				a = State.NewAccount(name, null);
				a.DeviceId = deviceId;
				a.ScreenName = "Khách" + quickCount;
			}
			LogIn(s, a);
		}

		// 100: [fbId, token, gender, ...] -> the Facebook account, answered as a login under 1.
		[Service(100)]
		void LoginFacebook(Session s, CommonVectorValue req)
		{
			string fbId = req.lstStringValue.Count > 0 ? req.lstStringValue[0] : "";
			if (fbId == "")
			{
				Toast(s, "Đăng nhập Facebook không thành công");
				return;
			}
			Account a = State.Find("fb" + fbId);
			if (a == null)
			{
				a = State.NewAccount("fb" + fbId, null);
				a.FbId = fbId;
				int gender;
				if (req.lstStringValue.Count > 2 && int.TryParse(req.lstStringValue[2], out gender)) a.Gender = gender;
			}
			LogIn(s, a);
		}

		partial void FillLogin(LoginResponse r);   // other areas add to the login reply (Billing.cs: SMS syntax)

		// Login success: a second login of the same account logs the older session out (service 8);
		// that connection stays open, as the client goes back to its login screen on it.
		void LogIn(Session s, Account a)
		{
			Session old = SessionOf(a.Username);
			if (old != null && old != s)
			{
				Send(old, 8, new CommonString { value = "Tài khoản của bạn đã đăng nhập ở nơi khác" });
				RunClosed(old);
			}
			if (s.Account != null && s.Account != a) RunClosed(s);
			s.Account = a;
			LoginResponse r = new LoginResponse { user = a.ToUser(), payment = Settings.Payment, hasKM = false };
			FillLogin(r);
			r.version = new Version { versionRcmUpdate = VersionRecommended, versionForceUpdate = VersionForced, msgRcmUpdate = "Đã có phiên bản mới", msgForceUpdate = "Bạn cần cập nhật phiên bản mới", wap = Settings.UpdateUrl };
			GetNotifyContent(s);   // the announcements (3507) reach SceneLogin before it leaves for the lobby (Lobby.cs)
			// A client due an update shows the prompt first: the lobby pushes wait for its 152 ("later"); a forced one never gets them.
			s.LobbyPending = Older(s.ClientVersion, VersionRecommended) || Older(s.ClientVersion, VersionForced);
			if (s.LobbyPending || !BackToSeat(s)) Send(s, 1, r);
			if (!s.LobbyPending) RunHooks(LoggedIn, s);
		}

		// A second after the lobby opens, the player is ordered to the other server.
		[Service(LoggedIn)]
		void SwitchAfterLogin(Session s)
		{
			if (SwitchTo == null) return;
			string username = s.Account.Username;
			string[] hostPort = SwitchTo.Split(':');
			After(1000, () => OrderSwitch(username, hostPort[0], int.Parse(hostPort[1]), "Chuyển sang máy chủ " + SwitchTo));
		}

		static bool Older(string client, string version)
		{
			System.Version a, b;
			return System.Version.TryParse(client, out a) && System.Version.TryParse(version, out b) && a < b;
		}

		// 0: [usn, pwd (plain), sessionId, token, phone, ...] -> [0] + reason, or [1] + message.
		[Service(0)]
		void Register(Session s, CommonVectorValue req)
		{
			List<string> v = req.lstStringValue;
			string usn = v.Count > 0 ? v[0].Trim() : "";
			string pwd = v.Count > 1 ? v[1] : "";
			string refusal = null;
			if (usn.Length < 3) refusal = "Tên đăng nhập phải có ít nhất 3 kí tự";
			else if (State.Find(usn) != null) refusal = "Tên đăng nhập đã tồn tại";
			else if (pwd.Length < Settings.MinPasswordLength) refusal = "Mật khẩu phải có ít nhất " + Settings.MinPasswordLength + " kí tự";
			CommonVectorValue reply = new CommonVectorValue();
			reply.lstIntValue.Add(refusal == null ? 1 : 0);
			if (refusal == null)
			{
				Account a = State.NewAccount(usn, pwd);
				a.Phone = v.Count > 4 ? v[4] : "";
				reply.lstStringValue.Add("Đăng ký thành công tài khoản " + usn);
			}
			else reply.lstStringValue.Add(refusal);
			Send(s, 0, reply);
		}

		// 7: logout; the reply (event 3) is not read by any scene.
		[Service(7)]
		void Logout(Session s)
		{
			RunClosed(s);
			Send(s, 7, new CommonString { value = "" });
		}

		// 152 -> [xu blind ranges: minBalance, maxBalance, blinds..., -1, ...], [vip blinds].
		[Service(152)]
		void GetBlinds(Session s)
		{
			if (s.LobbyPending && s.Account != null)
			{
				s.LobbyPending = false;
				RunHooks(LoggedIn, s);
				After(0, () => { if (s.Account != null) BackToSeat(s); });
			}
			LstCommonVectorValue r = new LstCommonVectorValue();
			r.lstCommonVector.Add(new CommonVectorValue { lstIntValue = new List<long>(Settings.Blinds) });
			r.lstCommonVector.Add(new CommonVectorValue { lstIntValue = new List<long>(Settings.BlindsVip) });
			Send(s, 152, r);
		}

		// 25 -> [balance, balancevip] (event 32).
		[Service(25)]
		void UpdateBalance(Session s)
		{
			if (s.Account == null) return;
			Send(s, 25, new CommonVectorValue { lstIntValue = new List<long> { s.Account.Balance, s.Account.BalanceVip } });
		}

		// 33: [EncryptNew(newPwd, seed)] -> [1] + message (event 136).
		[Service(33)]
		void ChangePassword(Session s, CommonVectorValue req)
		{
			CommonVectorValue reply = new CommonVectorValue();
			if (s.Account == null || req.lstStringValue.Count == 0 || req.lstStringValue[0] == "")
			{
				reply.lstIntValue.Add(0);
				reply.lstStringValue.Add("Không đổi được mật khẩu");
			}
			else
			{
				s.Account.PasswordHash = req.lstStringValue[0];
				reply.lstIntValue.Add(1);
				reply.lstStringValue.Add("Đổi mật khẩu thành công");
			}
			Send(s, 33, reply);
		}
	}
}
