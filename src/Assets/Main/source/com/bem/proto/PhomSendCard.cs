/*
 * A protobuf-net message that pairs a toUser name with a card id list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class PhomSendCard
	{
		[ProtoMember(1)] public string toUser;
		[ProtoMember(2)] public List<int> lstCardId = new List<int>();
	}
}
