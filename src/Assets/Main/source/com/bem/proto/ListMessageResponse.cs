/*
 * A protobuf-net message that holds a list of Message records and an int messageConfig.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class ListMessageResponse
	{
		[ProtoMember(1)] public List<Message> lstMessage = new List<Message>();
		[ProtoMember(2)] public int messageConfig;
	}
}
