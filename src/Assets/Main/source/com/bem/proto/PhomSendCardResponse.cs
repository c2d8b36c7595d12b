/*
 * A protobuf-net message of username and turn strings plus a list of PhomSendCard entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class PhomSendCardResponse
	{
		[ProtoMember(1)] public string username;
		[ProtoMember(2)] public string turn;
		[ProtoMember(3)] public List<PhomSendCard> lstSendCard = new List<PhomSendCard>();
	}
}
