// Stand-in for the game server: TCP on 127.0.0.1, K2 framing, the project's own bem.proto messages.
//
// Frame (both ways, as K2Socket1 writes and reads it): "K2", int32 big-endian service id,
// int32 big-endian body length (the body only, not the 10-byte header), protobuf body.
//
// HOW AN AREA FILE ADDS SERVICES: write another `partial class Server` (Login.cs, Lobby.cs, Tables.cs, ...)
// and mark each handler method with [Service(id)]. The constructor collects them by reflection.
// The handler's parameters say how the request body is read:
//     [Service(152)]  void GetBlinds(Session s)                          // body ignored
//     [Service(0)]    void Register(Session s, CommonVectorValue req)    // body decoded as that bem.proto type
//     [Service(3003)] void Upload(Session s, byte[] raw)                 // raw body
// One handler per service id. Negative ids are hooks, where every handler runs (in no set order):
//     [Service(Server.Closed)]   void Left(Session s)   // logout or connection end; s.Account is still set
//     [Service(Server.LoggedIn)] void Hello(Session s)  // after a login reply (Login.cs)
// Handlers run one at a time under the lock `Sync`, so the state needs no other locking; timers
// started with After(ms, action) take the same lock. `Session` is partial too: an area file adds the
// per-connection fields it needs (e.g. the table a player sits at); so are Account and State (State.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using bem.proto;

namespace GameServer
{
	[AttributeUsage(AttributeTargets.Method)]
	public class ServiceAttribute : Attribute
	{
		public readonly int Id;
		public ServiceAttribute(int id) { Id = id; }
	}

	// One connection.
	public partial class Session
	{
		public int Id;
		public Account Account;   // null until a login succeeds
		internal TcpClient Client;
		internal NetworkStream Stream;
	}

	// One request as the server received it (for tests): Body is the decoded message, or the raw bytes.
	public class Request
	{
		public int Service;
		public object Body;
		public int SessionId;
		public string Username;
		public override string ToString() { return Service + " from " + (Username ?? "#" + SessionId) + ": " + Body; }
	}

	public partial class Server
	{
		public const int Closed = -1;
		public readonly object Sync = new object();
		public readonly State State = new State();
		public int Port { get; private set; }

		readonly Dictionary<int, MethodInfo> handlers = new Dictionary<int, MethodInfo>();
		readonly Dictionary<int, List<MethodInfo>> hooks = new Dictionary<int, List<MethodInfo>>();
		readonly List<Session> sessions = new List<Session>();
		readonly List<Request> received = new List<Request>();
		readonly Random random = new Random();
		TcpListener listener;
		int nextSessionId;

		public Server(int port)
		{
			Port = port;
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				foreach (ServiceAttribute a in m.GetCustomAttributes(typeof(ServiceAttribute), false))
				{
					if (a.Id < 0)
					{
						if (!hooks.ContainsKey(a.Id)) hooks[a.Id] = new List<MethodInfo>();
						hooks[a.Id].Add(m);
					}
					else if (handlers.ContainsKey(a.Id)) throw new InvalidOperationException("two handlers for service " + a.Id);
					else handlers[a.Id] = m;
				}
			}
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
		}

		public void Stop()
		{
			listener.Stop();
			lock (Sync)
			{
				foreach (Session s in sessions.ToArray()) s.Client.Close();
			}
		}

		void AcceptLoop()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					Session s = new Session { Client = client, Stream = client.GetStream() };
					lock (Sync)
					{
						s.Id = ++nextSessionId;
						sessions.Add(s);
					}
					new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "GameServer session " + s.Id }.Start();
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}

		void ReadLoop(Session s)
		{
			byte[] header = new byte[10];
			try
			{
				while (ReadFull(s.Stream, header))
				{
					if (header[0] != 'K' || header[1] != '2') break;
					int service = ReadInt(header, 2);
					byte[] body = new byte[ReadInt(header, 6)];
					if (!ReadFull(s.Stream, body)) break;
					lock (Sync) Dispatch(s, service, body);
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			lock (Sync)
			{
				RunClosed(s);
				sessions.Remove(s);
			}
			s.Client.Close();
		}

		static bool ReadFull(Stream stream, byte[] buffer)
		{
			int got = 0;
			while (got < buffer.Length)
			{
				int n = stream.Read(buffer, got, buffer.Length - got);
				if (n <= 0) return false;
				got += n;
			}
			return true;
		}

		static int ReadInt(byte[] b, int at)
		{
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}

		void Dispatch(Session s, int service, byte[] body)
		{
			MethodInfo m;
			handlers.TryGetValue(service, out m);
			ParameterInfo[] ps = m == null ? new ParameterInfo[0] : m.GetParameters();
			object decoded = body;
			if (ps.Length == 2 && ps[1].ParameterType != typeof(byte[])) decoded = Decode(body, ps[1].ParameterType);
			lock (received)
			{
				received.Add(new Request { Service = service, Body = decoded, SessionId = s.Id, Username = s.Account == null ? null : s.Account.Username });
				Monitor.PulseAll(received);
			}
			if (m == null)
			{
				Console.WriteLine("GameServer: no handler for service " + service);
				return;
			}
			Invoke(m, s, decoded);
		}

		void Invoke(MethodInfo m, Session s, object body)
		{
			try
			{
				m.Invoke(this, m.GetParameters().Length == 2 ? new object[] { s, body } : new object[] { s });
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("GameServer: " + m.Name + " failed: " + e.InnerException);
			}
		}

		static object Decode(byte[] body, Type type)
		{
			using (MemoryStream ms = new MemoryStream(body))
			{
				return new BmLibSerializer().Deserialize(ms, null, type) ?? Activator.CreateInstance(type);
			}
		}

		void RunHooks(int hook, Session s)
		{
			if (hooks.ContainsKey(hook)) foreach (MethodInfo m in hooks[hook]) Invoke(m, s, null);
		}

		// Logs a session out: runs the Closed hooks, then forgets its account.
		void RunClosed(Session s)
		{
			if (s.Account == null) return;
			RunHooks(Closed, s);
			s.Account = null;
		}

		// ---- sending ----

		// Sends one frame; a null message sends an empty body.
		public void Send(Session s, int service, object message)
		{
			byte[] body = new byte[0];
			if (message != null)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					new BmLibSerializer().Serialize(ms, message);
					body = ms.ToArray();
				}
			}
			byte[] frame = new byte[10 + body.Length];
			frame[0] = (byte)'K';
			frame[1] = (byte)'2';
			WriteInt(frame, 2, service);
			WriteInt(frame, 6, body.Length);
			Buffer.BlockCopy(body, 0, frame, 10, body.Length);
			try
			{
				lock (s) s.Stream.Write(frame, 0, frame.Length);
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		// The session where this account is logged in, or null.
		public Session SessionOf(string username)
		{
			lock (Sync)
			{
				foreach (Session s in sessions)
				{
					if (s.Account != null && s.Account.Username == username) return s;
				}
				return null;
			}
		}

		// Sends to another account's session; false when that account is not online.
		public bool Push(string username, int service, object message)
		{
			Session s = SessionOf(username);
			if (s == null) return false;
			Send(s, service, message);
			return true;
		}

		// Service 64000: a toast on the client (event 901).
		public void Toast(Session s, string text)
		{
			Send(s, 64000, new CommonString { value = text });
		}

		// Service 3510: the server orders the client to move to another server (event 3510).
		public bool OrderSwitch(string username, string host, int port, string message)
		{
			CommonVectorValue v = new CommonVectorValue();
			v.lstStringValue.Add(host);
			v.lstStringValue.Add(message);
			v.lstIntValue.Add(port);
			v.lstIntValue.Add(0);
			return Push(username, 3510, v);
		}

		// Runs an action later, under the same lock as the handlers (bots, round timers).
		public void After(int milliseconds, Action action)
		{
			Task.Delay(milliseconds).ContinueWith(t =>
			{
				try { lock (Sync) action(); }
				catch (Exception e) { Console.WriteLine("GameServer: timer failed: " + e); }
			});
		}

		public int NextRandom(int min, int max)
		{
			lock (random) return random.Next(min, max);
		}

		// ---- for tests ----

		// A copy of every request received so far, oldest first.
		public List<Request> Received
		{
			get { lock (received) return new List<Request>(received); }
		}

		// Waits until a request for this service (or one that matches) has arrived, counting those already
		// received; returns the first such request, or null on timeout.
		public Request WaitFor(int service, int timeoutMilliseconds)
		{
			return WaitFor(r => r.Service == service, timeoutMilliseconds);
		}

		public Request WaitFor(Func<Request, bool> match, int timeoutMilliseconds)
		{
			DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
			lock (received)
			{
				while (true)
				{
					foreach (Request r in received)
					{
						if (match(r)) return r;
					}
					TimeSpan left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero) return null;
					Monitor.Wait(received, left);
				}
			}
		}
	}
}
