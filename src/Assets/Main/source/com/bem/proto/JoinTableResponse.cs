/*
 * A protobuf-net message about a joined table: its name, blind, several long and int settings, a
 * turn string, and the seated players as a GambPlayer list. That list starts empty when the server
 * sends none.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class JoinTableResponse
	{
		[ProtoMember(1)] public string tableName;
		[ProtoMember(2)] public long blind;
		[ProtoMember(3)] public int speedType;
		[ProtoMember(4)] public long maxTo;
		[ProtoMember(5)] public long chickenKoin;
		[ProtoMember(6)] public long olpTotalQuestion;
		[ProtoMember(7)] public long olpCurrentQuestionNumber;
		[ProtoMember(8)] public string turn;
		[ProtoMember(9)] public List<GambPlayer> lstPlayer = new List<GambPlayer>();
	}
}
