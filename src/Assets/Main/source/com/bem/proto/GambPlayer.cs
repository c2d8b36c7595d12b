/*
 * A protobuf-net message for one player at a table: name strings, seat, two long balances, several
 * int fields and per-game values. JoinTableResponse.lstPlayer carries a list of these, and each
 * tag must match the server's numbering.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class GambPlayer
	{
		[ProtoMember(1)] public string username;
		[ProtoMember(2)] public string screenName;
		[ProtoMember(3)] public int seatPosition;
		[ProtoMember(4)] public long balance;
		[ProtoMember(5)] public long balanceVip;
		[ProtoMember(6)] public int isPlaying;
		[ProtoMember(7)] public int isHost;
		[ProtoMember(8)] public string imgAvatar;
		[ProtoMember(9)] public int gender;
		[ProtoMember(10)] public int quiter;
		[ProtoMember(11)] public string desc;
		[ProtoMember(12)] public long blind;
		[ProtoMember(13)] public int tlNumCardLeft;
		/// <summary>
		/// The four card lists start empty and protobuf-net adds decoded items to them, so a player
		/// sent without cards still has non-null lists.
		/// </summary>
		[ProtoMember(14)] public List<int> bacayLstShowCard = new List<int>();
		[ProtoMember(15)] public List<int> phomLstPlayCard = new List<int>();
		[ProtoMember(16)] public List<int> phomLstStealCard = new List<int>();
		[ProtoMember(17)] public List<int> phomLstShowCard = new List<int>();
		[ProtoMember(18)] public long pokerMoney;
		[ProtoMember(19)] public long pokerPotMoney;
		[ProtoMember(20)] public int pokerStatus;
	}
}
