/*
 * A protobuf-net message of money lists, SmallPotProto entries, aShowDown and communityCard int
 * lists. Each list starts empty, so absent fields decode as empty lists.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class ListSmallPotProto
	{
		[ProtoMember(1)] public List<long> aPotMoney = new List<long>();
		[ProtoMember(2)] public List<long> aUserMoney = new List<long>();
		[ProtoMember(3)] public List<SmallPotProto> aPots = new List<SmallPotProto>();
		[ProtoMember(4)] public List<int> aShowDown = new List<int>();
		[ProtoMember(5)] public List<int> communityCard = new List<int>();
	}
}
