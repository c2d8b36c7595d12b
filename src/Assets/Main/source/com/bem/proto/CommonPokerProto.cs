/*
 * A protobuf-net message that carries an int list at tag 1 and a long list at tag 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class CommonPokerProto
	{
		[ProtoMember(1)] public List<int> aCard = new List<int>();
		[ProtoMember(2)] public List<long> aMoney = new List<long>();
	}
}
