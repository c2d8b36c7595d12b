/*
 * A protobuf-net message that pairs a long list with a string list, at tags 1 and 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class CommonVectorValue
	{
		[ProtoMember(1)] public List<long> lstIntValue = new List<long>();
		[ProtoMember(2)] public List<string> lstStringValue = new List<string>();
	}
}
