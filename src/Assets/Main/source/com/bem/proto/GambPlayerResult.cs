/*
 * A protobuf-net result row: username, point, balance, money, a card id list and further ints.
 * GambResultResponse.lstResult holds these rows.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class GambPlayerResult
	{
		[ProtoMember(1)] public string username;
		[ProtoMember(2)] public int point;
		[ProtoMember(3)] public long balance;
		[ProtoMember(4)] public long money;
		[ProtoMember(5)] public List<int> lstCardId = new List<int>();
		[ProtoMember(6)] public int bigWinner;
		[ProtoMember(7)] public long position;
		[ProtoMember(8)] public int tlThoi;
	}
}
