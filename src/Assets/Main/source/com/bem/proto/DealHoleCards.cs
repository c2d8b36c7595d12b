/*
 * A protobuf-net message of blind amounts, dealer and blind positions, and several int and long
 * lists. The ProtoMember numbers are the wire tags, so renumbering one breaks decoding of what the
 * server sends.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace bem.proto
{
	[ProtoContract]
	public class DealHoleCards
	{
		[ProtoMember(1)] public long smallBlind;
		[ProtoMember(2)] public long bigBlind;
		[ProtoMember(3)] public int dealerPosition;
		[ProtoMember(4)] public long smallBlindPos;
		[ProtoMember(5)] public List<long> bigBlindPos = new List<long>();
		[ProtoMember(6)] public List<long> turn = new List<long>();
		[ProtoMember(7)] public List<int> cards = new List<int>();
		[ProtoMember(8)] public List<int> listUser = new List<int>();
	}
}
