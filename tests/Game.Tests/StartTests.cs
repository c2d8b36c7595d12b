// The program's start (SceneSplash -> SceneLogin) and the K2 framing through K2Socket1's receive path and InputHandler.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using bem.proto;
using UnityEngine;
using Xunit;

[Collection("game")]
public class StartTests
{
	[Fact]
	public void SplashGetsTheInitConfigAndOpensLogin()
	{
		Play.StartGame();
		// The server must have received the client's request on service 150. That is the service
		// on which the framing test below sends the init config reply.
		Assert.NotNull(Play.Server.WaitFor(150, 1000));
		Assert.Equal(GameServer.Settings.RecoverPwdNumber, BemContext.GetInstance().mSyntaxRecoverPwd.serviceNumber);
		Assert.Equal("Phiên bản " + BemConstants.CLIENT_VERSION, Play.Label("AnchorBottomRight/LabelVersion"));
	}

	[Fact]
	public void SplashWithoutServerShowsTheConnectionError()
	{
		// Binding port 0 gets a free port, and stopping the listener leaves nothing on it. The
		// client's connection is then refused.
		var closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		Play.StartOn(port);
		Assert.True(Play.Until(() => Commands.Tree("").Contains("Lỗi kết nối!"), 15f));
		// After the connection error the player stays on the splash and does not go on to
		// SceneLogin.
		Assert.Equal("SceneSplash", Application.loadedLevelName);
	}

	[Fact]
	public void PacketsSplitAcrossReadsAndJoinedInOneReadAreEachHandled()
	{
		// A bare listener stands in for the server here, so the test can write raw bytes at any
		// split it wants.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Play.StartOn(((IPEndPoint)listener.LocalEndpoint).Port);
		Socket client = null;
		// The accepted socket is kept across frames by the ?? operator. It is accepted only once a
		// connection is pending.
		Assert.True(Play.Until(() => (client = client ?? (listener.Pending() ? listener.AcceptSocket() : null)) != null));
		// Ten bytes is one full header: 2 magic bytes, 4 for the service and 4 for the length. So
		// the client's first request has arrived.
		Assert.True(Play.Until(() => client.Available >= 10), "no init config request");

		// two packets in one read: two toasts
		byte[] first = Packet(64000, new CommonString { value = "first" });
		byte[] second = Packet(64000, new CommonString { value = "second" });
		byte[] both = new byte[first.Length + second.Length];
		first.CopyTo(both, 0);
		second.CopyTo(both, first.Length);
		// Both packets go out in a single Send, so the client's receive path has to cut one read
		// into two packets.
		client.Send(both);
		Assert.True(Play.Until(() => Commands.Tree("").Contains("text=\"first\"") && Commands.Tree("").Contains("text=\"second\"")));

		// one packet split across reads, the cut inside the header: the init config opens the login
		byte[] init = Packet(150, new InitInfoResponse { smsRecoverPwd = new SmsSyntax { serviceNumber = "8x85", serviceCode = "MK" } });
		// Only 5 of the 10 header bytes go first. Then 0.3 seconds of frames run, so the client
		// reads a partial header before the rest arrives.
		client.Send(init, 0, 5, SocketFlags.None);
		Play.Until(() => false, 0.3f);
		client.Send(init, 5, init.Length - 5, SocketFlags.None);
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneLogin"));
		Assert.Equal("8x85", BemContext.GetInstance().mSyntaxRecoverPwd.serviceNumber);
		client.Close();
		listener.Stop();
	}

	/// <summary>
	/// The packet is "K2", then the service and the body length as 4 big-endian bytes each, then
	/// the serialized body. For example, service 150 becomes 00 00 00 96.
	/// </summary>
	static byte[] Packet(int service, object message)
	{
		var body = new MemoryStream();
		new BmLibSerializer().Serialize(body, message);
		var packet = new MemoryStream();
		packet.Write(new byte[] { (byte)'K', (byte)'2' }, 0, 2);
		foreach (int value in new[] { service, (int)body.Length })
		{
			// The highest byte is written first. For a body length of 300 this gives 00 00 01 2C.
			packet.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
		}
		body.WriteTo(packet);
		return packet.ToArray();
	}
}
