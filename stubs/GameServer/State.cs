// Stand-in for the game server: its settings and the accounts it keeps in memory (nothing is stored on disk).
using System.Collections.Generic;
using bem.proto;

namespace GameServer
{
	// The stand-in's settings (what the real operator configured).
	public static class Settings
	{
		public const int Port = 8888;
		public const string SupportPhones = "0900000000";
		public const string RecoverPwdNumber = "8085";       // SMS "serviceNumber" for password recovery
		public const string RecoverPwdCode = "MK";           // SMS "serviceCode"
		public const string VersionRecommended = "4.2.0";    // client 4.2.0 is up to date
		public const string VersionForced = "4.2.0";
		public const string UpdateUrl = "http://portal.example/update";
		public const int Payment = (1 << 1) | (1 << 2) | (1 << 3) | (1 << 8) | (1 << 9); // card gates, Xu and Vàng top-up shown
		public const long StartBalance = 100000;             // Xu given to a new account
		public const long StartBalanceVip = 0;               // Vàng given to a new account
		public const int MinPasswordLength = 6;
		// Service 152. Xu: per balance range minBalance, maxBalance, the blinds offered, -1. Vàng: the blinds.
		public static readonly long[] Blinds = {
			0, 10000, 100, 200, 500, 1000, -1,
			10000, 100000, 1000, 2000, 5000, 10000, -1,
			100000, 1000000, 10000, 20000, 50000, 100000, -1,
			1000000, long.MaxValue, 100000, 200000, 500000, 1000000, -1 };
		public static readonly long[] BlindsVip = { 100, 200, 500, 1000, 2000, 5000, 10000 };
	}

	public partial class Account
	{
		public string Username;
		public string Password;       // plain; null for quick/Facebook accounts
		public string PasswordHash;   // after service 33: EncryptNew(new password, Server.LoginSeed)
		public string ScreenName;     // display name, without spaces (SceneTranferXu refuses a receiver name with one)
		public long Balance;      // Xu (koin)
		public long BalanceVip;   // Vàng / chip
		public int Gender;        // 0 not set, 1 male, 2 female
		public string Avatar = "";
		public int Level;
		public long Experience;
		public int Vip;           // User.god
		public string Phone = "";
		public string DeviceId;   // quick-login accounts
		public string FbId;       // Facebook accounts

		public User ToUser()
		{
			return new User
			{
				username = Username, screenName = ScreenName, balance = Balance, balancevip = BalanceVip,
				gender = Gender, imgAvatar = Avatar, session = "", god = Vip, level = Level,
				experience = Experience.ToString(), userStatus = ""
			};
		}
	}

	public partial class State
	{
		public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

		public State()
		{
			Add(new Account { Username = "demo1", Password = "123456", ScreenName = "Demo1", Gender = 1, Balance = 500000, BalanceVip = 10000, Level = 3, Vip = 1 });
			Add(new Account { Username = "demo2", Password = "123456", ScreenName = "Demo2", Gender = 2, Balance = 500000, BalanceVip = 10000, Level = 2 });
		}

		public Account Add(Account a)
		{
			Accounts[a.Username] = a;
			return a;
		}

		public Account Find(string username)
		{
			Account a;
			Accounts.TryGetValue(username ?? "", out a);
			return a;
		}

		public Account NewAccount(string username, string password)
		{
			return Add(new Account { Username = username, Password = password, ScreenName = username, Balance = Settings.StartBalance, BalanceVip = Settings.StartBalanceVip });
		}
	}
}
