/*
 * Keeps one TCP connection to the server that ServerManager picks, frames outgoing requests and
 * splits incoming bytes into packets. Each frame is the two bytes of "K2", a 4-byte big-endian
 * service id, a 4-byte big-endian body length, and then the body. Connect opens the socket and
 * starts a receive loop. In that loop, ReceiveCallback joins bytes left over from the previous
 * read with the new ones, and ProcessReceiveData cuts out whole packets for InputHandler, keeping
 * an incomplete tail in mByteLeftPrev. The public request methods pack their arguments into
 * protobuf messages with a service id and pass them to SendProto, which serializes them into a
 * K2Packet for SendPacket. mConnected is the shared flag written by Connect, the receive loop and
 * the send path.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ProtoBuf;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using bem.proto;

/// <summary>
/// Owns the socket, the receive buffers and the reconnect counter; the public request methods
/// differ only in service id and in how they fill the message.
/// </summary>
public class K2Socket1
{
    private const int TIMEOUT_MILLISECONDS = 5000;
    private const int MAX_BUFFER_SIZE = 2048;

    [DllImport("__Internal", EntryPoint = "_ResolveIPv4Address")]
    static extern int _ResolveIPv4Address(string ixpv4, StringBuilder buffer, int bufferSize);

    private Socket mSocket;
    /// <summary>
    /// Every complete incoming packet goes to ProcessPacket from inside the receive callback, so it
    /// runs on the thread that completes the receive, not necessarily Unity's main thread.
    /// </summary>
    private InputHandler mHandler = new InputHandler();
    /// <summary>
    /// Set true only after a successful Connect; cleared by a failed connect, a failed receive on
    /// the current socket, or an exception while framing a send.
    /// </summary>
    public bool mConnected = false;
    /// <summary>
    /// Public and read by CheckToSwitchServer; in this class it is only ever reset, by
    /// InitToReConnect.
    /// </summary>
    public int countConnect;

    /// <summary>
    /// One receive reads at most this many bytes, so a larger packet arrives over several callbacks
    /// and is put back together through mByteLeftPrev.
    /// </summary>
    private byte[] _recieveBuffer = new byte[8142];
    /// <summary>
    /// Unconsumed bytes from the previous receive: a partial header, or a header plus part of its
    /// body. A null or empty array means nothing is pending.
    /// </summary>
    private byte[] mByteLeftPrev;

    public K2Socket1()
    {
    }

    /// <summary>
    /// Static, so one event is shared by every instance; ReceiveCallback sets it after each
    /// successful re-arm of the receive.
    /// </summary>
    private static ManualResetEvent _clientDone = new ManualResetEvent(false);
    #region Connect

    /// <summary>
    /// Synchronous: DNS lookup and the TCP connect block the caller. Only a SocketException is
    /// caught here, so other exceptions reach the caller.
    /// </summary>
    public void Connect()
    {
        ServerInfo server = ServerManager.GetInstance().GetServerInfo();

        Debug.Log("connect: " + server.mHost + "  " + server.mPort);
        Debug.Log("connect: " + server.mHost + "  " + server.mPort);

        try
        {
            // Only the first resolved address is tried; if that connect fails, no further address
            // is attempted.
            IPAddress[] hostAddresses = Dns.GetHostAddresses(server.mHost);
            IPAddress ip = hostAddresses[0];
            // Building the socket from the address's own family lets the same code work for an
            // IPv4 or an IPv6 result.
            mSocket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            mSocket.Connect(new IPEndPoint(ip, server.mPort));
            Debug.Log("connect socket success");
            mConnected = true;
            BemContext instance = BemContext.GetInstance();
            // Connect reports success to the current scene through this flag; the scene must
            // already be set on BemContext.
            instance.mCurrentScence.mReconnected = true;
            // The socket itself is passed as the async state, so each callback knows which
            // connection it belongs to even after Connect has replaced mSocket.
            mSocket.BeginReceive(_recieveBuffer, 0, _recieveBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), mSocket);

        }
        catch (SocketException se)
        {
            Debug.Log(se.Message);
            mConnected = false;
        }
    }

    /// <summary>
    /// Completes one receive, hands the bytes to ProcessReceiveData, then re-arms the receive on
    /// the same socket, forming a loop that lasts until a read returns zero bytes or throws.
    /// </summary>
    private void ReceiveCallback(IAsyncResult AR)
    {
        Socket socket = (Socket)AR.AsyncState; // the socket this receive belongs to, not a newer one
        try
        {
            int totalTransfered = socket.EndReceive(AR);

            //I have got some bytes, so i process them
            if (totalTransfered > 0)
            {
                Debug.Log("------ Receive data : " + totalTransfered);
                    // Without leftovers, only the new bytes are copied out of the shared receive
                    // buffer. The copy is needed because the buffer is reused by the next
                    // BeginReceive.
                    if (mByteLeftPrev == null || mByteLeftPrev.Length == 0)
                    {
                        Debug.Log("ReceiveCallback 1");
                        byte[] dataArray = new byte[totalTransfered];
                        Buffer.BlockCopy(_recieveBuffer, 0, dataArray, 0, totalTransfered);

                        ProcessReceiveData(dataArray, 0, 0, totalTransfered);
                    }
                    else
                    {
                        Debug.Log("ReceiveCallback 2");
                        // Leftovers go first, then the new bytes. For example, 4 saved header
                        // bytes and 300 new ones give a 304-byte array that starts at the saved
                        // header.
                        int lenData = totalTransfered + mByteLeftPrev.Length;
                        byte[] dataArray = new byte[lenData];
                        try
                        {
                            Buffer.BlockCopy(mByteLeftPrev, 0, dataArray, 0, mByteLeftPrev.Length);

                            Buffer.BlockCopy(_recieveBuffer, 0, dataArray, mByteLeftPrev.Length,
                                    totalTransfered);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        // Cleared before parsing so that ProcessReceiveData can store a new tail;
                        // if the joined data ends on a packet boundary, nothing is kept.
                        mByteLeftPrev = null;
                        ProcessReceiveData(dataArray, 0, 0, lenData);
                    }
            }
            // A zero-byte read means the peer closed the connection. Throwing sends control to the
            // catch below, so no further receive is started.
            if (totalTransfered == 0) throw new IOException("closed by the server");
            // The copy has already been made, so it is safe to let the next read overwrite
            // _recieveBuffer now.
            socket.BeginReceive(_recieveBuffer, 0, _recieveBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), socket);
            _clientDone.Set();
        }
        catch (Exception ex)
        {
            SuperLog("Log 3", ex.Message);
            Debug.Log(ex.StackTrace);
            // Only a failure on the current socket marks the client as disconnected; a late
            // callback from a socket that Connect has since replaced leaves the newer connection's
            // flag alone.
            if (socket == mSocket) mConnected = false;
        }
    }

    #endregion

    #region SendData

    /// <summary>
    /// Starts an asynchronous send of the whole array. No Completed handler is attached, so the
    /// outcome of the send is not reported back here.
    /// </summary>
    private void SendData(byte[] data)
    {
        // send to server data.Length bytes from data beginning at data[0], using Send
        SocketAsyncEventArgs sArgs = new SocketAsyncEventArgs();
        sArgs.SetBuffer(data, 0, data.Length);
        mSocket.SendAsync(sArgs);
    }

    // chua ket noi duoc server se la null
    private void SendPacket(K2Packet packet)
    {
        // Requests made before a connection exists, or after it has failed, are dropped with only
        // a log line.
        if (!IsSocketConnected())
        {
            Debug.Log("Socket not connected");
            return;
        }
        try
        {
            List<byte> sendPacket = new List<byte>();
            // The frame is built as a List<byte> in wire order: magic, service id, length, body.
            sendPacket.AddRange(Encoding.UTF8.GetBytes("K2"));
            int service = packet.serviceId;
            byte[] serviceByte = new byte[4];
            // Big-endian, most significant byte first. Service 351 (0x15F), for example, is
            // written as 00 00 01 5F.
            serviceByte[0] = (byte)((service >> 24) & 0xFF);
            serviceByte[1] = (byte)((service >> 16) & 0xFF);
            serviceByte[2] = (byte)((service >> 8) & 0xFF);
            serviceByte[3] = (byte)((service >> 0) & 0xFF);
            sendPacket.AddRange(serviceByte);
            if (packet.body != null)
            {
                // length
                int length = packet.body.Length;
                byte[] lengthByte = new byte[4];
                    lengthByte[0] = (byte)((length >> 24) & 0xFF);
                    lengthByte[1] = (byte)((length >> 16) & 0xFF);
                    lengthByte[2] = (byte)((length >> 8) & 0xFF);
                    lengthByte[3] = (byte)((length >> 0) & 0xFF);
                sendPacket.AddRange(lengthByte);
                sendPacket.AddRange(packet.body);
            }
            else
            {
                // A message with no body still carries a length field of four zero bytes, so every
                // header is exactly 10 bytes.
                byte[] lengthByte = new byte[4];
                sendPacket.AddRange(lengthByte);
            }

            byte[] data = sendPacket.ToArray();

            Debug.Log("================== SENT PACKAGE:" + packet.serviceId + " =================");

            string msgError = "Operation Timeout";
            if (mSocket != null)
            {
                SendData(data);
            }
            else
            {
                msgError = "Socket is not initialized";
                mConnected = false;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("-------- Error when send data: " + ex.Message);
            Debug.Log("-------- " + ex.StackTrace);
            // Any exception while framing or starting the send marks the connection as down, which
            // makes later SendPacket calls return early.
            mConnected = false;
        }
    }

    #endregion



    #region Reconnect method
    /// <summary>
    /// Starts a new reconnect cycle. Callers raise countConnect between attempts, and
    /// CheckToSwitchServer reads it.
    /// </summary>
    public void InitToReConnect()
    {
        countConnect = 0;
    }

    /// <summary>
    /// Picks the fallback server from the attempt count: 0 to 2 keep the current server, 3 or 4
    /// switch to default server 1, and 5 or more switch to default server 2.
    /// </summary>
    public void CheckToSwitchServer()
    {
        if (countConnect >= 5)
        {
            ServerManager.GetInstance().SwitchToDefaultServer_2();
        }
        else if (countConnect >= 3)
        {
            ServerManager.GetInstance().SwitchToDefaultServer_1();
        }
    }

    #endregion

    #region Handler Action Receive Data

    void SuperLog(string tag, string msg)
    {
        Debug.Log("=============================================================");
        Debug.Log("=============================================================");
        Debug.Log(tag + "-------- ERROR SOCKET: " + msg);
        Debug.Log("=============================================================");
        Debug.Log("=============================================================");
    }

    /// <summary>
    /// Parses frames starting at offset. countRead counts the bytes already consumed and
    /// totalTransfered is the valid length of buffer. Callers start both offset and countRead at 0,
    /// and the two advance together, one frame per recursive call.
    /// </summary>
    private void ProcessReceiveData(byte[] buffer, int offset, int countRead, int totalTransfered)
    {
        // Any exception, including one thrown by the packet handler, is swallowed here and ends
        // parsing of the rest of this buffer.
        try
        {
            // Header size is 10 bytes: 2 for the magic, 4 for the service id and 4 for the body
            // length.
            int k2LengthByte = 2 + 4 + 4; // 2 byte "k2" + 4 byte (int)param1 + 4 byte buffer length
            // With fewer than 10 bytes left, the header cannot be read. The remaining bytes are
            // kept so that the next receive can be prepended to them.
            if (totalTransfered - countRead < k2LengthByte)
            {
                Debug.Log("--------- Not enough header byte:" + (totalTransfered - countRead));
                mByteLeftPrev = new byte[totalTransfered - countRead];
                Buffer.BlockCopy(buffer, offset, mByteLeftPrev, 0, totalTransfered - countRead);
                return;
            }
            // header
            // Magic
            byte[] magicByte = new byte[2];
            Buffer.BlockCopy(buffer, offset, magicByte, 0, 2);
            offset += 2;
            string magicNumber = Encoding.UTF8.GetString(magicByte, 0, 2);
            // Service Id/ Packet Id / Message Id???
            byte[] serviceByte = new byte[4];
            Buffer.BlockCopy(buffer, offset, serviceByte, 0, 4);
            offset += 4;
            // Packet content length
            byte[] lengthByte = new byte[4];
            Buffer.BlockCopy(buffer, offset, lengthByte, 0, 4);
            offset += 4;

            // The wire order is big-endian, so on a little-endian host the bytes are reversed
            // before BitConverter reads them. For example, 00 00 00 05 becomes 05 00 00 00 and
            // reads as 5.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(serviceByte);
                Array.Reverse(lengthByte);
            }

            int serviceId = BitConverter.ToInt32(serviceByte, 0);
            int length = BitConverter.ToInt32(lengthByte, 0);


            Debug.Log("================== RECEIVED PACKAGE:" + serviceId + " =================");
            Debug.Log("[magic = " + magicNumber + "; service = " + serviceId + "; size = " + length + "]");

            // A header without the "K2" magic ends parsing of this buffer, and none of its bytes
            // are kept as leftovers.
            if (!magicNumber.Equals("K2"))
            {
                Debug.Log("=============================");
                Debug.Log("-------- Magic fail:" + magicNumber);
                return;
            }
            // A declared body length over 1000000 also ends parsing without keeping any bytes.
            if (length > 1000000)
            { return; }

            // Case of a partial body. With a 30-byte buffer and a declared length of 40, 30 - 10 =
            // 20 < 40, so all 30 bytes are kept, including the header (offset - 10 points back to
            // its start), and the frame is parsed again once more data arrives.
            if (totalTransfered - (countRead + k2LengthByte) < length)
            {
                mByteLeftPrev = new byte[totalTransfered - countRead];
                Buffer.BlockCopy(buffer, offset - k2LengthByte, mByteLeftPrev, 0,
                        totalTransfered - countRead);
                return;
            }
            // Message data byte array
            byte[] messageByte = new byte[length];
            Buffer.BlockCopy(buffer, offset, messageByte, 0, length);
            offset += length;
            // Process message
            K2Packet packet = new K2Packet(serviceId, messageByte);
            // Only a complete packet reaches the handler; a frame split across receives is
            // delivered after its last byte arrives.
            mHandler.ProcessPacket(packet);
            // Recursive read
            countRead += k2LengthByte + length;
            if (countRead < totalTransfered)
            {
                ProcessReceiveData(buffer, offset, countRead, totalTransfered);
            }
            else
            {
            }
        }
        catch (Exception)
        {
        }
    }

    #endregion
    #region IsSocketConnected

    /// <summary>
    /// Reports mConnected only when a socket object exists. It does not query the socket's own
    /// state.
    /// </summary>
    public bool IsSocketConnected()
    {
        if (mSocket == null)
        {
            return false;
        }
        return mConnected;
    }

    #endregion

    /// <summary>
    /// Closes the socket but leaves mSocket and mConnected as they are. A pending receive then
    /// completes in ReceiveCallback's catch, which clears mConnected for the current socket.
    /// </summary>
    public void DisconnectSocket()
    {
        if (mSocket != null)
        {
            mSocket.Close();
        }
    }   

    #region Send Method

    private void SendProto(int serviceId)
    {
        SendProto(serviceId, null);
    }

    /// <summary>
    /// Shared path for every request method: it turns an optional protobuf message into a K2Packet
    /// body and sends it.
    /// </summary>
    private void SendProto(int serviceId, object proto)
    {
        // A null message goes through the one-argument K2Packet constructor, giving a header-only
        // frame.
        if (proto == null)
        {
            this.SendPacket(new K2Packet(serviceId));
            return;
        }
        // The message is serialized with BmLibSerializer into a memory stream, whose bytes become
        // the packet body.
        using (MemoryStream memoryStream = new MemoryStream())
        {
            BmLibSerializer serializer = new BmLibSerializer();
            serializer.Serialize(memoryStream, proto);
            this.SendPacket(new K2Packet(serviceId, memoryStream.ToArray()));
        }
    }

    /// <summary>
    /// Sends the login under service 1. The stored password is first passed through
    /// BemUtil.EncryptNew with the seed code received from the server.
    /// </summary>
    public void TransmitAuth(int seedCode)
    {
        Debug.Log("Device Id Login " + BemContext.GetInstance().mInfo.deviceId);
        string encryptPassword = BemUtil.EncryptNew(BemContext.GetInstance().mInfo.password, seedCode);
        
        // The fields go out as an ordered string list, so their position is part of the message:
        // username, encrypted password, version, platform strings, CP code, an empty slot, device
        // id, another empty slot, then client IP.
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(BemContext.GetInstance().mInfo.username);
        common.lstStringValue.Add(encryptPassword);
        common.lstStringValue.Add("4.2.0");
        common.lstStringValue.Add("ANDROID");
        common.lstStringValue.Add("android");
        common.lstStringValue.Add(BemConstants.CP_CODE);
        common.lstStringValue.Add(string.Empty);
        common.lstStringValue.Add(BemContext.GetInstance().mInfo.deviceId);
        common.lstStringValue.Add(string.Empty);
        common.lstStringValue.Add(BemContext.GetInstance().clientIp);
        SendProto(1, common);
    }

    /// <summary>
    /// Facebook login, service 100. The order differs from TransmitAuth: the version comes after
    /// the platform strings, and md5 sits just before the client IP.
    /// </summary>
    public void LoginByFaceBook(string fbId, string accessToken, int gender, string md5)
    {
        CommonVectorValue cmn = new CommonVectorValue();
        cmn.lstStringValue.Add(fbId);
        cmn.lstStringValue.Add(accessToken);
        cmn.lstStringValue.Add(gender.ToString());
        cmn.lstStringValue.Add("ANDROID");
        cmn.lstStringValue.Add("android");
        cmn.lstStringValue.Add("4.2.0");
        cmn.lstStringValue.Add(BemConstants.CP_CODE);
        cmn.lstStringValue.Add(string.Empty);
        cmn.lstStringValue.Add(BemContext.GetInstance().mInfo.deviceId);
        cmn.lstStringValue.Add(string.Empty);
        cmn.lstStringValue.Add(md5);
        cmn.lstStringValue.Add(BemContext.GetInstance().clientIp);
        SendProto(100, cmn);
    }



    /// <summary>
    /// Stores the credentials in BemContext, where TransmitAuth later reads them, and sends service
    /// 1 with no body.
    /// </summary>
    public void LoginNormal(string usn, string pwd)
    {
        BemContext.GetInstance().mInfo.username = usn;
        BemContext.GetInstance().mInfo.password = pwd;
        this.SendProto(1, null);
    }

    /// <summary>
    /// Device login, service 357. It sends the deviceId argument first, and also the device id
    /// stored in BemContext further down the list.
    /// </summary>
    public void LoginQuick(string deviceId)
    {
        string deviceName = TakePictureWp8.TakePicture.GetDeviceName();
        // A null or empty device name is replaced with "WindowsPhone", so the second field is
        // never empty.
        if (deviceName == null || deviceName == string.Empty)
        {
            deviceName = "WindowsPhone";
        }
        CommonVectorValue cmn = new CommonVectorValue();
        cmn.lstStringValue.Add(deviceId);
        cmn.lstStringValue.Add(deviceName);
        cmn.lstStringValue.Add("0");
        cmn.lstStringValue.Add("ANDROID");
        cmn.lstStringValue.Add("android");
        cmn.lstStringValue.Add("4.2.0");
        cmn.lstStringValue.Add(BemConstants.CP_CODE);
        cmn.lstStringValue.Add(string.Empty);
        cmn.lstStringValue.Add(BemContext.GetInstance().mInfo.deviceId);
        cmn.lstStringValue.Add(BemContext.GetInstance().clientIp);
        SendProto(357, cmn);
    }
    public void SendFeedback(string feedback)
    {
        CommonString common = new CommonString();
        common.value = feedback;
        SendProto(0x97, common);
    }

  
    #endregion

    #region Request Method

    /// <summary>
    /// Registration, service 0. Any exception while building or sending the request is swallowed,
    /// so the caller gets no error.
    /// </summary>
    public void Register(string username, string password, string sessionId, string phone)
    {
        try
        {
            string acessToken = "";
            String fbId = "";
            String deviceId = BemUtil.GetDeviceId();

            String sig = "";
            {
                StringBuilder str = new StringBuilder();
                str.Append("<SIG_PREFIX>");
                str.Append(username);
                str.Append(deviceId);
                str.Append(acessToken);
                str.Append("<SIG_SUFFIX>");
                // The signature is an MD5 over the concatenated prefix, username, device id,
                // access token and suffix. The access token is always empty here.
                byte[] arrBytes = MD5.GetMd5Bytes(str.ToString());
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < arrBytes.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits (0x0A gives "0a"), so the string
                    // is twice as long as the hash.
                    sb.Append(arrBytes[i].ToString("x2"));
                }
                sig = sb.ToString();
            }

            CommonVectorValue cmn = new CommonVectorValue();
            cmn.lstStringValue.Add(username);
            cmn.lstStringValue.Add(password);
            cmn.lstStringValue.Add(sessionId);
            cmn.lstStringValue.Add(acessToken);
            cmn.lstStringValue.Add(phone);
            cmn.lstStringValue.Add("0");
            cmn.lstStringValue.Add("4.2.0");  // Client version
            cmn.lstStringValue.Add("android");
            cmn.lstStringValue.Add(BemConstants.CP_CODE);
            cmn.lstStringValue.Add(deviceId);
            cmn.lstStringValue.Add(fbId); //FbID(optinal)
            cmn.lstStringValue.Add(sig);
            cmn.lstStringValue.Add(BemContext.GetInstance().clientIp);
            SendProto(0, cmn);
        }
        catch (Exception)
        {
        }

    }

    /// <summary>
    /// The avatar bytes are sent as the raw body under service 3003, without protobuf
    /// serialization.
    /// </summary>
    public void UploadAvatarImage(byte[] arrByte)
    {
        SendPacket(new K2Packet(3003, arrByte));
    }

    /// <summary>
    /// The message carries a leading 0 in the int list alongside the avatar name.
    /// </summary>
    public void SetAvatar(string avatarName)
    {
        CommonVectorValue cmn = new CommonVectorValue();
        cmn.lstIntValue.Add(0L);
        cmn.lstStringValue.Add(avatarName);
        SendProto(251, cmn);
    }

    public void Logout()
    {
        SendProto(7);
    }

    // yeu cau khoi cau binh
    public void RequestInitConfig()
    {
        CommonVectorValue cmn = new CommonVectorValue();
        // The init request sends version, CP code and platform, in that order.
        cmn.lstStringValue.AddRange(new string[] { "4.2.0", BemConstants.CP_CODE, "android" });
        SendProto(150, cmn);
    }

    public void RequestTablePartByPart(string gameCode)
    {
        CommonString common = new CommonString();
        common.value = gameCode;
        SendProto(354, common);
    }

    public void SendPong()
    {
        SendProto(253);
    }

    public void LeaveRoom()
    {
        SendProto(4);
    }

    public void checkServerInfor(string ip, string port)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(ip);
        common.lstStringValue.Add(port);
        SendProto(3502, common);
    }

    /// <summary>
    /// Service 51 with an empty password, room id and table id.
    /// </summary>
    public void JoinTable(int roomId, int tableId)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(string.Empty);
        common.lstIntValue.Add((long)roomId);
        common.lstIntValue.Add((long)tableId);
        SendProto(51, common);
    }

    public void JoinTable(int roomId, int tableId, string pwd)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(pwd);
        common.lstIntValue.Add((long)roomId);
        common.lstIntValue.Add((long)tableId);
        SendProto(51, common);
    }

    public void JoinTable(int tableId)
    {
        // Overload resolution picks JoinTable(int, string), not JoinTable(int, int), so this sends
        // only the table id with an empty password.
        JoinTable(tableId, string.Empty);
    }

    public void JoinRandomTable()
    {
        CommonString common = new CommonString();
        common.value = BemContext.GetInstance().mInfo.currentGameCode;
        SendProto(351, common);
    }

    public void CreateGambTable(int numPlayer, long blind, string gameCode, string tblPwd, bool quick)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.Add((long)numPlayer);
        common.lstIntValue.Add(blind);
        common.lstIntValue.Add((long)(quick ? 1 : 0));
        common.lstStringValue.Add(gameCode);
        common.lstStringValue.Add(tblPwd);
        SendProto(350, common);
    }

    public void PokerStandUp()
    {
        SendProto(501);
    }

    public void PokerPingToStart()
    {
        SendProto(517);
    }

    public void PokerCheck()
    {
        SendProto(506);
    }

    public void PokerCall()
    {
        SendProto(507);
    }

    public void PokerFold()
    {
        SendProto(510);
    }

    public void PokerBet(long bet)
    {
        CommonVectorValue common = new CommonVectorValue();
        // The amount is narrowed to int before widening back to long, so values outside the int
        // range wrap. For example, 3000000000 becomes -1294967296. The same applies in PokerRaise.
        common.lstIntValue.Add((long)((int)bet));
        SendProto(508, common);
    }

    public void PokerRaise(long raise)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.Add((long)((int)raise));
        SendProto(509, common);
    }

    public void PokerBuyIn(long buyin, int pos, int auto)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.Add(buyin);
        common.lstIntValue.Add((long)pos);
        common.lstIntValue.Add((long)auto);
        SendProto(500, common);
    }

    /// <summary>
    /// Service 51 again, but with a single int (the table id) instead of room and table ids.
    /// </summary>
    public void JoinTable(int tableId, string password)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(password);
        common.lstIntValue.Add((long)tableId);
        SendProto(51, common);
    }

    public void LeaveTable()
    {
        SendProto(52);
    }

    public void ToggleReady()
    {
        SendProto(53);
    }

    public void StartGame()
    {
        SendProto(54);
    }

    public void SetBlind(long blind)
    {
        CommonInt common = new CommonInt();
        common.value = blind;
        SendProto(70, common);
    }

    public void RequestListInvite()
    {
        CommonInt common = new CommonInt();
        common.value = 0;
        SendProto(87, common);
    }

    public void InvitePlayer(string username)
    {
        CommonString common = new CommonString();
        common.value = username;
        SendProto(67, common);
    }

    public void SetNumPlayer(int numPlayer)
    {
        CommonInt common = new CommonInt();
        common.value = (long)numPlayer;
        SendProto(74, common);
    }

    public void SendChatMessage(string message)
    {
        CommonString common = new CommonString();
        common.value = message;
        SendProto(50, common);
    }

    public void KickPlayer(string username)
    {
        CommonString common = new CommonString();
        common.value = username;
        SendProto(60, common);
    }

    public void SetQuickPlayMode(bool quikPlay)
    {
        CommonInt common = new CommonInt();
        // true is sent as 1 and false as 0.
        common.value = (long)((!quikPlay) ? 0 : 1);
        SendProto(91, common);
    }

    public void SetTablePwd(string password)
    {
        CommonString common = new CommonString();
        common.value = password;
        SendProto(73, common);
    }

    public void ResumeGame()
    {
        SendProto(222);
    }

    // thong bao cho no biet la ban da vao lai
    public void RequestResumeInfo()
    {
        // yeu cau phuc hoi cau binh
        SendProto(3007);
    }

    public void TLSkipTurn()
    {
        SendProto(72);
    }

    public void TLDropCard(List<int> arrCardId)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.AddRange(BemUtil.ConvertListIntToLong(arrCardId));
        SendProto(57, common);
    }

    /// <summary>
    /// SamBaoSam and SamBoSam share service 85 and differ only in value: 2 here, 1 in SamBoSam.
    /// </summary>
    public void SamBaoSam()
    {
        CommonInt common = new CommonInt();
        common.value = (long)2;
        SendProto(85, common);
    }

    public void SamBoSam()
    {
        CommonInt common = new CommonInt();
        common.value = (long)1;
        SendProto(85, common);
    }

    public void BacayFlipCard(int cardId)
    {
        // Wraps the single card in a list so that both overloads send the same service 200
        // message.
        this.BacayFlipCard(new List<int>
        {
            cardId
        });
    }

    public void BacayFlipCard(List<int> lstCardId)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.AddRange(BemUtil.ConvertListIntToLong(lstCardId));
        SendProto(200, common);
    }

    public void ChuongPrivateBet(int pos, long deposit)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.Add((long)pos);
        common.lstIntValue.Add(deposit);
        SendProto(86, common);
    }

    public void ChuongConfirmPrivateBet(int pos)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.Add((long)pos);
        SendProto(89, common);
    }


    public void LiengUpBo()
    {
        SendProto(78);
    }

    public void LiengTo(long koin)
    {
        CommonInt common = new CommonInt();
        common.value = koin;
        SendProto(76, common);
    }

    /// <summary>
    /// Shares service 57 with TLDropCard, but sends one CommonInt instead of a vector of card ids.
    /// </summary>
    public void PhomDropCard(int cardId)
    {
        CommonInt common = new CommonInt();
        common.value = cardId;
        SendProto(57, common);
    }

    public void PhomDrawCard()
    {
        SendProto(55);
    }

    /// <summary>
    /// Shares service 61 with PhomGui: a CommonInt of 0 here, a card-id vector there.
    /// </summary>
    public void PhomDenyGui()
    {
        CommonInt common = new CommonInt();
        common.value = 0L;
        SendProto(61, common);
    }

    /// <summary>
    /// Each inner card list becomes its own CommonVectorValue inside PhomListBo. PhomHa builds the
    /// same message, but uses service 58 instead of 63.
    /// </summary>
    public void PhomU(List<List<int>> arrPhom)
    {
        PhomListBo phoms = new PhomListBo();
        foreach (List<int> list in arrPhom)
        {
            CommonVectorValue vec = new CommonVectorValue();
            vec.lstIntValue.AddRange(BemUtil.ConvertListIntToLong(list));
            phoms.listPhom.Add(vec);
        }
        SendProto(63, phoms);
    }

    public void PhomGui(List<int> arrCardId)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.AddRange(BemUtil.ConvertListIntToLong(arrCardId));
        SendProto(61, common);
    }

    public void PhomCatchCard(List<int> arrCardId)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.AddRange(BemUtil.ConvertListIntToLong(arrCardId));
        SendProto(56, common);
    }

    public void PhomHa(List<List<int>> arrPhom)
    {
        PhomListBo phom = new PhomListBo();
        foreach(List<int> list in arrPhom)
        {
            CommonVectorValue vec = new CommonVectorValue();
            vec.lstIntValue.AddRange(BemUtil.ConvertListIntToLong(list));
            phom.listPhom.Add(vec);
        }
        SendProto(58, phom);
    }

    public void BinhArrangeCardDone(List<int> arrCardId)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.AddRange(BemUtil.ConvertListIntToLong(arrCardId));
        SendProto(98, common);
    }

    /// <summary>
    /// The three top-list requests share service 45 and differ only in the string: "rich", "vip",
    /// or a game code.
    /// </summary>
    public void RequestTopRich()
    {
        CommonString common = new CommonString();
        common.value = "rich";
        SendProto(45, common);
    }

    public void RequestTopLevel(string gameCode)
    {
        CommonString common = new CommonString();
        common.value = gameCode;
        SendProto(45, common);
    }

    public void RequestTopVip()
    {
        CommonString common = new CommonString();
        common.value = "vip";
        SendProto(45, common);
    }

    public void NapTheCao(string issuer, string cardCode, string cardSerial, int type)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(issuer);
        // The serial is added before the code, the reverse of the parameter order.
        common.lstStringValue.Add(cardSerial);
        common.lstStringValue.Add(cardCode);
        common.lstIntValue.Add((long)type);
        SendProto(38, common);
    }

    public void RequestUserInfo(string username)
    {
        CommonString common = new CommonString();
        common.value = username;
        SendProto(10, common);

    }

    public void ChangePassword(string newPwd)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(newPwd);
        SendProto(33, common);
    }

	public void readMessage(int id)
	{
		CommonInt common = new CommonInt();
		common.value = (long)id;
		SendProto(21, common);
	}

	public void RequestListMessage()
	{
		// The page and message type are fixed at 0 and 1, so only that first page and type are
		// requested.
		int page = 0;
		int msgType = 1;
		CommonVectorValue common = new CommonVectorValue();
		common.lstIntValue.Add((long)page);
		common.lstIntValue.Add((long)msgType);
		SendProto(12, common);
	}

    public void RequestListFriend2(string username)
    {
        CommonString common = new CommonString();
        common.value = username;
        SendProto(30, common);
    }

    public void RequestHelp(string gamecode)
    {
        BemContext.GetInstance().lastHelp = gamecode;
        CommonString common = new CommonString();
        common.value = gamecode;
        SendProto(332, common);
    }

    public void UpdateGender(int gender)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.Add((long)gender);
        SendProto(41, common);
    }

    public void RequestMissionStatus()
    {
        SendProto(3500);
    }

    public void GetMissonNewStyle()
    {
        SendProto(3505);
    }

    public void SendMessage(string toUserName, string title, string message)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(message);
        common.lstStringValue.Add(toUserName);
        common.lstStringValue.Add(title);
        SendProto(11, common);
    }

    public void DeleteMessage(int msgId)
    {
        CommonInt common = new CommonInt();
        common.value = (long)msgId;
        SendProto(13, common);
    }

    public void DeleteFriend(string username)
    {
        CommonString common = new CommonString();
        common.value = username;
        SendProto(17, common);
    }

    public void MakeFriend(string username)
    {
        CommonString common = new CommonString();
        common.value = username;
        SendProto(15, common);
    }

    /// <summary>
    /// AcceptFriend and DenyFriend share service 16 and differ only in the int flag: 1 to accept, 0
    /// to deny.
    /// </summary>
    public void AcceptFriend(string username)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(username);
        common.lstIntValue.Add(1L);
        SendProto(16, common);
    }

    public void DenyFriend(string username)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(username);
        common.lstIntValue.Add(0L);
        SendProto(16, common);
    }

    public void UpdateBalance()
    {
        SendProto(25);
    }

    public void RequestKmMessage()
    {
        SendProto(3006);
    }

    public void CheckTopUpType()
    {
        SendProto(3005);
    }

    public void GetLstBlind()
    {
        SendProto(152);
    }

    public void FreeKoinWithFacebook1(string fbid)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(fbid);
        SendProto(3605, common);
    }

    public void MissionCompleted(int id, string fbid)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstIntValue.Add((long)id);
        common.lstStringValue.Add(fbid);
        SendProto(3504, common);
    }

    /// <summary>
    /// Every id in toIds is sent, in list order, as a string entry under service 40000.
    /// </summary>
    public void MissionFbInviteCompleted(List<string> toIds)
    {
        CommonVectorValue common = new CommonVectorValue();
        foreach (string item in toIds)
        {
            common.lstStringValue.Add(item);
        }
        SendProto(40000, common);
    }

// xoc dia
	public void setXocdiaDeposit(int chanle, long deposit)
	{
		CommonVectorValue common = new CommonVectorValue();
		common.lstIntValue.Add((long)chanle);
		common.lstIntValue.Add(deposit);
		SendProto(202, common);
	}
	
	public void lamcai()
	{
		this.SendProto(208, null);
	}
	
	public void getKetqua()
	{
		this.SendProto(209, null);
	}
	
	public void huycuoc()
	{
		this.SendProto(199, null);
	}
	
	public void gapdoi()
	{
		this.SendProto(197, null);
	}
	
	public void datlai()
	{
		this.SendProto(198, null);
	}
	
	/// <summary>
	/// Same layout as setXocdiaDeposit, but sent under service 204 instead of 202.
	/// </summary>
	public void setXocdiaDeposit2(int chanle, long deposit)
	{
		CommonVectorValue common = new CommonVectorValue();
		common.lstIntValue.Add((long)chanle);
		common.lstIntValue.Add(deposit);
		SendProto(204, common);
	}

	public void setCaiHo(int type)
	{
		this.SendProto(206, this.genIntProto(type));
	}

	
	/// <summary>
	/// Wraps an int, widened to long, in a CommonInt for single-value requests.
	/// </summary>
	protected CommonInt genIntProto(int value)
	{
		return new CommonInt
		{
			value = (long)value
		};
	}


    // ----------------------------------- xi to

    public void xitoChooseCard(int cardId)
    {
        CommonInt common = new CommonInt();
        common.value = (long)cardId;
        // The message actually sent is built by genIntProto and carries the same card id.
        SendProto(518, this.genIntProto(cardId));
    }
//------------
	
	public void GetQuay()
	{
		SendProto(3512);
	}
	
	public void GetQuayInfo()
	{
		SendProto(3511);
	}
	
	public void GetMoreConfig()
	{
		SendProto(20006);
	}
	
	public void GetEvent()
	{
		SendProto(3521);
	}
	
	public void GetNotifyContent()
	{
		SendProto(3507);
	}
	
	public void GetTopEvent(int id)
	{
		CommonInt common=new CommonInt();
		common.value=id;
		SendProto(3522,common);
	}
	
	public void GetGift(string code)
	{
		CommonString common=new CommonString();
		common.value=code;
		SendProto(3531,common);
	}
	
	public void GetNapQuayInfo()
	{
		SendProto(3541);
	}
	
	public void GetNapQuayResult()
	{
		SendProto(3542);
	}
	
	public void GetMyEventInfo(int id)
	{
		CommonVectorValue common=new CommonVectorValue();
		common.lstIntValue.Add(id);
		SendProto(3523,common);
	}
	
	public void GetHomeMessage()
	{
		SendProto(3550);
	}
	
	public void TranferXu(long xu,string username,string description)
	{
			CommonVectorValue common = new CommonVectorValue();			
			common.lstIntValue.Add(xu);
			common.lstStringValue.Add(username);
			common.lstStringValue.Add(description);
			SendProto(3515, common);
	}
	
	public void ReceiveXu(long id,long xu)
	{
			CommonVectorValue common = new CommonVectorValue();
			common.lstIntValue.Add(id);
			common.lstIntValue.Add(xu);
			SendProto(3516, common);
	}
	
	public void ListTransferXu(long type)
	{
			CommonVectorValue common = new CommonVectorValue();
			common.lstIntValue.Add(type);
			SendProto(3517, common);
	}
	
	public void ListUser(string screenname)
	{
			CommonString common = new CommonString();
			common.value = screenname;
			SendProto(3519, common);
	}
	
	public void ListMerchant()
	{
			SendProto(3520);
	}
	
    /*------------------------*/
	public void TaixiuState()
	{
		SendProto(248);
	}

	public void TaixiuMyHistory()
	{
		SendProto(23802);
	}
	
	public void TaixiuMatchHistory()
	{
		SendProto(323);
	}
	
	public void TaixiuJoin()
	{
		SendProto(322);
	}

	public void TaixiuHistory()
	{
		SendProto(319);
	}
	
	public void TaixiuLeave()
	{
		SendProto(321);
	}

	/// <summary>
	/// Service 323 both with an id here and with no body in the other overload.
	/// </summary>
	public void TaixiuMatchHistory(long id)
	{
		CommonInt common = new CommonInt ();
		common.value = id;
		SendProto (323, common);
	}

	/// <summary>
	/// The three values are sent in order: type, money, money type.
	/// </summary>
	public void TaixiuBet(long type,long money,long moneytype)
	{
		CommonVectorValue common = new CommonVectorValue ();
		common.lstIntValue.Add (type);
		common.lstIntValue.Add (money);
		common.lstIntValue.Add (moneytype);
		SendProto (246, common);
	}

	public void TaixiuTop()
	{
		SendProto(3524);
	}

	public void TaixiuThongke()
	{
		SendProto(325);
	}

	public void PutXu(long money , long type)
	{
		CommonVectorValue common = new CommonVectorValue ();		
		common.lstIntValue.Add (money);
		common.lstIntValue.Add (type);
		SendProto (3551, common);
	}

	public void PutXuVip(long money , long type)
	{
		CommonVectorValue common = new CommonVectorValue ();		
		common.lstIntValue.Add (money);
		common.lstIntValue.Add (type);
		SendProto (3552, common);
	}

    // iap
    public void IapIosVerify(string receipt)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(receipt);
        SendProto(3008, common);
    }
    /// <summary>
    /// Shares service 3008 with the iOS receipt check. The list order is token, sku id, package
    /// name, the reverse of the parameter order.
    /// </summary>
    public void IapAndroidVerify(string pkn, string skuid, string token)
    {
        CommonVectorValue common = new CommonVectorValue();
        common.lstStringValue.Add(token);
        common.lstStringValue.Add(skuid);
        common.lstStringValue.Add(pkn);
        SendProto(3008, common);
    }

	public void CashoutHistory()
	{
		SendProto(3022);
	}

	/// <summary>
	/// The issuer goes in the string list; card value and total go in the int list, in that order.
	/// </summary>
	public void Cashout(string issuer, long cardValue, long total)
	{
		CommonVectorValue common = new CommonVectorValue ();		
		common.lstStringValue.Add (issuer);
		common.lstIntValue.Add (cardValue);
		common.lstIntValue.Add(total);
		SendProto (3021, common);
	}

	public void UpdatePhone(string phone)
	{
		CommonString common = new CommonString ();
		common.value = phone;
		SendProto(30003, common);
	}
	# region classHolder

/// <summary>
/// Nested holder with public fields only and no behaviour.
/// </summary>
public class AndroidPayment
{
    public string clientId;
    public string clientSecret;
    public string packageName;
    public string productId;
    public string purchaseToken;
}
#endregion

#endregion
}
