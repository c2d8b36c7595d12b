// Stand-in for the game server: messages (12, 11, 21, 13), friends (30, 15, 16, 17), players and xu transfers
// (3519, 3515, 3517, 3516, push 23804) and merchants (3520), all between the accounts in its store.
// A transfer leaves the sender at once; the receiver gets LobbySettings.TransferRate % of it when it takes it.
using System;
using System.Collections.Generic;
using bem.proto;

namespace GameServer
{
	public partial class Account
	{
		public readonly List<Message> Inbox = new List<Message>();          // sender "user@screen@type@link"
		public readonly List<string> Friends = new List<string>();
		public readonly List<string> FriendRequests = new List<string>();   // usernames waiting for an answer
		public string[] Merchant;                                           // address, mobile, facebook, email of xu dealers
	}

	public class Transfer
	{
		public int Id;
		public string From, To, Description, Date;
		public long Xu, Receive;
		public bool Taken;
	}

	public partial class Server
	{
		public readonly List<Transfer> Transfers = new List<Transfer>();
		int nextMessageId;

		// The xu dealers the operator keeps (accounts made on first use).
		static readonly string[][] merchants =
		{
			new[] { "daily1", "ĐạiLýMột", "1 Phố Huế, Hà Nội", "0911000001", "https://www.facebook.com/daily1", "daily1@example.com" },
			new[] { "daily2", "ĐạiLýHai", "2 Lê Lợi, TP HCM", "0911000002", "https://www.facebook.com/daily2", "daily2@example.com" },
		};

		void EnsureMerchants()
		{
			foreach (string[] m in merchants)
			{
				if (State.Find(m[0]) != null) continue;
				Account a = State.NewAccount(m[0], null);
				a.ScreenName = m[1];
				a.Balance = 100000000;
				a.Merchant = new[] { m[2], m[3], m[4], m[5] };
			}
		}

		// An account by username or screen name (the client sends either).
		Account FindPlayer(string name)
		{
			EnsureMerchants();
			Account a = State.Find(name);
			if (a != null || string.IsNullOrEmpty(name)) return a;
			foreach (Account o in State.Accounts.Values)
			{
				if (string.Equals(o.ScreenName, name, StringComparison.OrdinalIgnoreCase)) return o;
			}
			return null;
		}

		static string Now() { return DateTime.Now.ToString("dd/MM/yyyy HH:mm"); }

		// Puts a message in an account's inbox; type 0 personal, 1 system, 2 link.
		public void Deliver(Account to, Account from, int type, string title, string text, string link)
		{
			string sender = from == null ? "system@Hệ thống@" + type + "@" + link : from.Username + "@" + from.ScreenName + "@" + type + "@" + link;
			to.Inbox.Insert(0, new Message { id = ++nextMessageId, sender = sender, title = title, message = text, date = Now(), status = 0 });
		}

		Message FindMessage(Session s, long id)
		{
			return s.Account == null ? null : s.Account.Inbox.Find(m => m.id == id);
		}

		// ---- messages ----

		// 12: [page, type] -> ListMessageResponse (event 1322).
		[Service(12)]
		void ListMessages(Session s, CommonVectorValue req)
		{
			if (s.Account == null) return;
			ListMessageResponse r = new ListMessageResponse();
			r.lstMessage.AddRange(s.Account.Inbox);
			Send(s, 12, r);
		}

		// 11: [message, to, title] -> delivered; reply (event 28) says so or why not.
		[Service(11)]
		void SendMessage(Session s, CommonVectorValue req)
		{
			if (s.Account == null || req.lstStringValue.Count < 3) return;
			Account to = FindPlayer(req.lstStringValue[1]);
			string reply;
			if (to == null) reply = "Không tìm thấy người nhận " + req.lstStringValue[1];
			else if (req.lstStringValue[0].Trim().Length == 0) reply = "Nội dung tin nhắn trống";
			else
			{
				Deliver(to, s.Account, 0, req.lstStringValue[2], req.lstStringValue[0], "");
				reply = "Đã gửi tin nhắn tới " + to.ScreenName;
			}
			Send(s, 11, new CommonString { value = reply });
		}

		// 21: [id] -> marked read (no reply mapping: a toast).
		[Service(21)]
		void ReadMessage(Session s, CommonInt req)
		{
			Message m = FindMessage(s, req.value);
			if (m != null) m.status = 1;
			else Toast(s, "Tin nhắn không còn");
		}

		// 13: [id] -> deleted (no reply mapping: a toast).
		[Service(13)]
		void DeleteMessage(Session s, CommonInt req)
		{
			Message m = FindMessage(s, req.value);
			if (m == null)
			{
				Toast(s, "Tin nhắn không còn");
				return;
			}
			s.Account.Inbox.Remove(m);
			Toast(s, "Đã xoá tin nhắn");
		}

		// ---- friends ----

		// 30: [username] -> friends with online state (event 1311).
		[Service(30)]
		void ListFriends(Session s, CommonString req)
		{
			Account a = State.Find(req.value) ?? s.Account;
			if (a == null) return;
			ListUserResponse r = new ListUserResponse();
			foreach (string f in a.Friends)
			{
				Account o = State.Find(f);
				if (o == null) continue;
				User u = UserInfo(o);
				Session at = SessionOf(o.Username);
				u.level = at != null && at.Table != null && at.Table.Password != "" ? 1 : 0;   // FriendScene: level > 0 asks the table password
				r.lstUser.Add(u);
			}
			Send(s, 30, r);
		}

		// 15: [username] -> a request pushed to that player (15 -> event 1441, confirm box), now or at its next login.
		[Service(15)]
		void MakeFriend(Session s, CommonString req)
		{
			Account to = FindPlayer(req.value);
			if (s.Account == null || to == null || to == s.Account)
			{
				Toast(s, "Không tìm thấy người chơi");
				return;
			}
			if (to.Friends.Contains(s.Account.Username))
			{
				Toast(s, to.ScreenName + " đã là bạn của bạn");
				return;
			}
			if (!to.FriendRequests.Contains(s.Account.Username)) to.FriendRequests.Add(s.Account.Username);
			PushFriendRequest(to.Username, s.Account);
			Toast(s, "Đã gửi lời mời kết bạn tới " + to.ScreenName);
		}

		void PushFriendRequest(string to, Account from)
		{
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.Add(from.ScreenName + " muốn kết bạn với bạn");
			v.lstStringValue.Add(from.Username);
			Push(to, 15, v);
		}

		// Requests made while the player was away, once the client has left its login scene.
		[Service(LoggedIn)]
		void PushWaitingFriendRequests(Session s)
		{
			Account me = s.Account;
			After(1500, () =>
			{
				if (s.Account != me) return;
				foreach (string f in me.FriendRequests)
				{
					Account from = State.Find(f);
					if (from != null) PushFriendRequest(me.Username, from);
				}
			});
		}

		// 16: [username], [1 accept / 0 deny] -> both lists change; both told by toast (reply event 144 is not shown).
		[Service(16)]
		void AnswerFriend(Session s, CommonVectorValue req)
		{
			if (s.Account == null || req.lstStringValue.Count == 0) return;
			Account from = State.Find(req.lstStringValue[0]);
			if (from == null || !s.Account.FriendRequests.Remove(from.Username)) return;
			bool accept = req.lstIntValue.Count > 0 && req.lstIntValue[0] == 1;
			if (accept)
			{
				if (!s.Account.Friends.Contains(from.Username)) s.Account.Friends.Add(from.Username);
				if (!from.Friends.Contains(s.Account.Username)) from.Friends.Add(s.Account.Username);
				Toast(s, "Bạn và " + from.ScreenName + " đã là bạn bè");
			}
			Session other = SessionOf(from.Username);
			if (other != null) Toast(other, s.Account.ScreenName + (accept ? " đã đồng ý kết bạn" : " đã từ chối kết bạn"));
			Send(s, 16, new CommonVectorValue { lstStringValue = new List<string> { from.Username }, lstIntValue = new List<long> { accept ? 1 : 0 } });
		}

		// 17: [username] -> removed both ways; reply [me, removed] (event 143).
		[Service(17)]
		void DeleteFriend(Session s, CommonString req)
		{
			Account o = State.Find(req.value);
			if (s.Account == null || o == null || !s.Account.Friends.Remove(o.Username))
			{
				Toast(s, "Người này không có trong danh sách bạn bè");
				return;
			}
			o.Friends.Remove(s.Account.Username);
			Send(s, 17, new CommonVectorValue { lstStringValue = new List<string> { s.Account.Username, o.Username } });
		}

		// ---- players, xu transfers, merchants ----

		// 3519: [name] -> the player with that username or screen name (empty list if none).
		[Service(3519)]
		void ListUser(Session s, CommonString req)
		{
			ListUserResponse r = new ListUserResponse();
			Account a = FindPlayer(req.value);
			if (a != null) r.lstUser.Add(UserInfo(a));
			Send(s, 3519, r);
		}

		public long PendingTransfers(string username)
		{
			return Transfers.FindAll(t => t.To == username && !t.Taken).Count;
		}

		// 3515: [xu], [to, description] -> taken from the sender, pending for the receiver (23804 badge); answered by toast.
		[Service(3515)]
		void TranferXu(Session s, CommonVectorValue req)
		{
			if (s.Account == null) return;
			long xu = req.lstIntValue.Count > 0 ? req.lstIntValue[0] : 0;
			Account to = req.lstStringValue.Count > 0 ? FindPlayer(req.lstStringValue[0]) : null;
			string refusal = null;
			if (to == null) refusal = "Không tìm thấy người nhận";
			else if (to == s.Account) refusal = "Không thể chuyển Xu cho chính mình";
			else if (xu <= 0) refusal = "Số Xu chuyển không hợp lệ";
			else if (xu > s.Account.Balance) refusal = "Bạn không đủ Xu để chuyển";
			if (refusal != null)
			{
				Toast(s, refusal);
				return;
			}
			s.Account.Balance -= xu;
			Transfer t = new Transfer { Id = Transfers.Count + 1, From = s.Account.Username, To = to.Username, Xu = xu, Receive = xu * LobbySettings.TransferRate / 100, Description = req.lstStringValue.Count > 1 ? req.lstStringValue[1] : "", Date = Now() };
			Transfers.Add(t);
			Send(s, 25, new CommonVectorValue { lstIntValue = new List<long> { s.Account.Balance, s.Account.BalanceVip } });
			Toast(s, "Đã chuyển " + BemUtil.FormatCurrency(xu) + " Xu cho " + to.ScreenName + ", người nhận được " + BemUtil.FormatCurrency(t.Receive) + " Xu");
			Push(to.Username, 23804, null);
		}

		// 3517: [1] -> my transfers to take, [0] -> history of my transfers both ways. title = Xu, sender "from@@@screen".
		[Service(3517)]
		void ListTransferXu(Session s, CommonVectorValue req)
		{
			if (s.Account == null) return;
			int type = req.lstIntValue.Count > 0 ? (int)req.lstIntValue[0] : 0;
			string me = s.Account.Username;
			ListMessageResponse r = new ListMessageResponse { messageConfig = type };
			foreach (Transfer t in Transfers)
			{
				if (type == 1 ? (t.To != me || t.Taken) : (t.To != me && t.From != me)) continue;
				Account from = State.Find(t.From);
				r.lstMessage.Add(new Message { id = t.Id, title = (t.To == me ? t.Receive : t.Xu).ToString(), sender = from.Username + "@@@" + from.ScreenName, message = t.Description, date = t.Date, status = t.Taken ? 1 : 0 });
			}
			Send(s, 3517, r);
		}

		// 3516: [id, xu] -> credited to the receiver; empty reply (event 3516) and the new balance.
		[Service(3516)]
		void ReceiveXu(Session s, CommonVectorValue req)
		{
			if (s.Account == null || req.lstIntValue.Count == 0) return;
			Transfer t = Transfers.Find(x => x.Id == req.lstIntValue[0]);
			if (t == null || t.To != s.Account.Username || t.Taken)
			{
				Toast(s, "Giao dịch không còn");
				return;
			}
			t.Taken = true;
			s.Account.Balance += t.Receive;
			Send(s, 3516, null);
			Send(s, 25, new CommonVectorValue { lstIntValue = new List<long> { s.Account.Balance, s.Account.BalanceVip } });
			FallText(s, "Bạn đã nhận " + BemUtil.FormatCurrency(t.Receive) + " Xu", "+" + BemUtil.FormatCurrency(t.Receive));
		}

		// 3520 -> per merchant S [username, screen name, address, mobile, facebook, email].
		[Service(3520)]
		void ListMerchant(Session s)
		{
			EnsureMerchants();
			LstCommonVectorValue r = new LstCommonVectorValue();
			foreach (Account a in State.Accounts.Values)
			{
				if (a.Merchant == null) continue;
				CommonVectorValue v = new CommonVectorValue();
				v.lstStringValue.Add(a.Username);
				v.lstStringValue.Add(a.ScreenName);
				v.lstStringValue.AddRange(a.Merchant);
				r.lstCommonVector.Add(v);
			}
			Send(s, 3520, r);
		}
	}
}
