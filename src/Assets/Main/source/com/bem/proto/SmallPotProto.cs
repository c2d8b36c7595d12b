/*
 * A protobuf-net message that holds an int index and an aWinnerPosition int list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class SmallPotProto
	{
		[ProtoMember(1)] public int index;
		[ProtoMember(2)] public List<int> aWinnerPosition = new List<int>();
	}
}
